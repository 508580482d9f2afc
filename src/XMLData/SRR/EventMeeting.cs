/*
 * Represents one SRR meeting and supplies what the calendar event base class asks for through its
 * overrides: body text, duration, location, start time, all-day status and extended properties.
 * Special events get no assignment lines and may take their start time from EventStartTime.
 * Ordinary meetings use the inherited StartTime. The schedule type from SettingsSRR is attached
 * under the same property id that SettingsSRR.GetFilterString filters on, so events written here
 * can be matched by that filter.
 */
using Microsoft.Graph.Models;
using MSATools.XMLData.Event;
using MSATools.XMLData.Settings;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.XMLData.SRR
{
    public class EventMeeting : EventBase
    {
        private string _Location;
        private int _MeetingDuration;
        private string _EventStartTime;
        private string _EventFinishTime;
        private List<Assignment> _Assignments;

        /// <summary>
        /// Defaults are 105 minutes, 19:00 to 21:00, no location and no assignments; deserialized
        /// values replace them when present.
        /// </summary>
        public EventMeeting() : base()
        {
            _Location = "";
            _MeetingDuration = 105;
            _EventStartTime = "19:00";
            _EventFinishTime = "21:00";
            _Assignments = new List<Assignment>();
        }

        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        public int MeetingDuration
        {
            get { return _MeetingDuration; }
            set { _MeetingDuration = value; }
        }

        public string EventStartTime
        {
            get { return _EventStartTime; }
            set { _EventStartTime = value; }
        }

        public string EventFinishTime
        {
            get { return _EventFinishTime; }
            set { _EventFinishTime = value; }
        }

        public List<Assignment> Assignments
        {
            get { return _Assignments; }
            set { _Assignments = value; }
        }

        /// <summary>
        /// Builds one line per assignment from Assignment.ToString, each ending in a newline. A
        /// special event, or a meeting with no assignments, gives an empty string.
        /// </summary>
        public override string GetBodyString(SettingsBase oSettings)
        {
            string strBodyString = string.Empty;

            // If this is not a special event then add the assignment data.
            if (IsSpecialEvent() == false)
            {
                // Add each assignment to the meeting.
                foreach (Assignment oAssignment in _Assignments)
                {
                    strBodyString += oAssignment.ToString() + Environment.NewLine;

                }
            }

            return strBodyString;
        }

        public override bool IsSpecialEvent()
        {
            return this.SpecialEvent;
        }

        /// <summary>
        /// All-day means a special event whose duration is the -1 marker; a -1 duration on an
        /// ordinary meeting does not count.
        /// </summary>
        public override bool IsAllDayEvent()
        {
            return ((this._MeetingDuration == -1) && (this.SpecialEvent == true));
        }

        /// <summary>
        /// Returns the stored minutes unchanged, including -1 for all-day special events.
        /// </summary>
        public override int GetEventDuration()
        {
            return _MeetingDuration;
        }

        public override string GetEventLocation()
        {
            return _Location;
        }

        /// <summary>
        /// Starts from the base class list and appends the schedule-type property only when it is
        /// non-empty. The cast throws InvalidCastException if the settings object is not a
        /// SettingsSRR.
        /// </summary>
        public override List<SingleValueLegacyExtendedProperty> GetExtendedProperties(SettingsBase oSettings)
        {
            List<SingleValueLegacyExtendedProperty> oProperties = base.GetExtendedProperties(oSettings);

            // Add the schedule type, if set.
            string strOutgoing = ((SettingsSRR)oSettings).ScheduleType;
            if (string.IsNullOrEmpty(strOutgoing) == false)
            {
                oProperties.Add(new SingleValueLegacyExtendedProperty
                {
                    Id = SettingsSRR.Property_GarriRia2,
                    Value = strOutgoing
                });
            }

            return oProperties;
        }

        /// <summary>
        /// A special event lasting 60 minutes returns EventStartTime. A special event with duration
        /// -1, or any ordinary meeting, returns the inherited StartTime.
        /// </summary>
        public override string GetStartTime()
        {
            if (IsSpecialEvent() && (IsAllDayEvent() == false)) return _EventStartTime;

            return this.StartTime;
        }
    }
}
