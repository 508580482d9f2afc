/*
 * Abstract base for calendar events that are stored as XML and later turned into calendar items.
 * It holds the shared fields: date, start time, title, duration, reminder settings and a special
 * flag. Each subclass supplies the body text, the location and the all-day and special answers
 * through the abstract methods. GetExtendedProperties tags every event with a Microsoft Graph
 * single-value legacy extended property whose value comes from the settings.
 */
using Microsoft.Graph.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MSATools.XMLData.Settings;

namespace MSATools.XMLData.Event
{
    public abstract class EventBase
    {
        private DateTime _Date;
        private string _StartTime;
        private string _Title;
        private int _EventDuration;
        private bool _SetReminder;
        private int _ReminderMinutes;
        private bool _SpecialEvent;

        /// <summary>
        /// Subclasses must implement these four. The derived classes shown answer IsSpecialEvent
        /// with a constant and do not read the SpecialEvent property.
        /// </summary>
        public abstract string GetBodyString(SettingsBase oSettings);
        public abstract bool IsSpecialEvent();
        public abstract bool IsAllDayEvent();
        public abstract string GetEventLocation();
        /// <summary>
        /// Get the event duration in minutes
        /// </summary>
        public virtual int GetEventDuration()
        {
            return _EventDuration;
        }

        /// <summary>
        /// Virtual, so a subclass can build a subject that differs from the stored Title. The base
        /// returns Title as it is.
        /// </summary>
        public virtual string GetSubject()
        {
            return _Title;
        }

        public virtual string GetStartTime()
        {
            return _StartTime;
        }

        /// <summary>
        /// Builds a new list on each call with exactly one entry: the id
        /// SettingsBase.Property_GarriRia1 with the value oSettings.CalendarEntryType. An override
        /// can call this and append further properties. oSettings is dereferenced, so it must not
        /// be null.
        /// </summary>
        public virtual List<SingleValueLegacyExtendedProperty> GetExtendedProperties(SettingsBase oSettings)
        {
            List<SingleValueLegacyExtendedProperty> oelRetVal = new List<SingleValueLegacyExtendedProperty>();

            oelRetVal.Add(new SingleValueLegacyExtendedProperty() { Id = SettingsBase.Property_GarriRia1, Value = oSettings.CalendarEntryType });

            return oelRetVal;
        }

        /// <summary>
        /// DataType "date" makes XmlSerializer write only the calendar date, for example
        /// 2024-03-10, so any time of day in this DateTime is dropped. The time of day lives in the
        /// separate StartTime string.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
            }
        }
        /// <summary>
        /// Stored as text, not parsed here. The default "19:00" shows the expected hours:minutes
        /// form.
        /// </summary>
        [XmlAttribute]
        public string StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }
        [XmlAttribute]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }
        [XmlAttribute]
        public int EventDuration
        {
            get
            {
                return _EventDuration;
            }
            set
            {
                _EventDuration = value;
            }
        }
        [XmlAttribute]
        public bool SetReminder
        {
            get
            {
                return _SetReminder;
            }
            set
            {
                _SetReminder = value;
            }
        }
        [XmlAttribute]
        public int ReminderMinutes
        {
            get
            {
                return _ReminderMinutes;
            }
            set
            {
                _ReminderMinutes = value;
            }
        }
        /// <summary>
        /// Has no XmlAttribute, so it is written as a child element rather than as an attribute
        /// like the fields above.
        /// </summary>
        public bool SpecialEvent
        {
            get
            {
                return _SpecialEvent;
            }
            set
            {
                _SpecialEvent = value;
            }
        }

        /// <summary>
        /// Default event: today at 19:00, lasting 105 minutes, with no reminder and an empty title.
        /// DateTime.Now also carries the current time of day, but the "date" serialization drops
        /// it.
        /// </summary>
        public EventBase()
        {
            _SetReminder = false;
            _ReminderMinutes = 0;
            _Title = "";
            _Date = DateTime.Now;
            _StartTime = "19:00";
            _EventDuration = 105;
            _SpecialEvent = false;
        }
    }
}
