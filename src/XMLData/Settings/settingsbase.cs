/*
 * Shared settings for both schedule types: date range, target calendar, entry type, privacy,
 * special-event exclusion and reminder. GetFilterString builds a Microsoft Graph OData filter from
 * them. The filter selects events that start and end within the whole days of the range and carry
 * the entry type in the first extended property. Subclasses append further clauses through
 * FormatFilterProperty.
 */
using System;
using System.Xml.Serialization;

using MSATools.XMLData.MWB;

namespace MSATools.XMLData.Settings
{
    public abstract class SettingsBase
    {
        /// <summary>
        /// Id of the extended property holding the entry type, in the type, GUID and name form used
        /// by Graph single-value extended properties.
        /// </summary>
        [XmlIgnore]
        public static readonly string Property_GarriRia1 = "String {686AF6C0-6843-49A9-B09D-BDFB45F535EA} Name GarriRia1";

        [XmlIgnore]
        public static readonly string Property_GarriRia2 = "String {D55398FA-9B32-4418-93E6-90E24353A71A} Name GarriRia2";

        private DateTime _StartDate, _EndDate;
        private string _CalendarID, _CalendarEntryType;
        private bool _SetCalendarPrivate, _ExcludeSpecialEvents;
        private Reminder _Reminder;

        public SettingsBase()
        {
            // Both dates default to the current moment; only the date part is written, since the
            // attributes use the xsd date type.
            _StartDate = DateTime.Now;
            _EndDate = DateTime.Now;
            _CalendarID = "";
            _CalendarEntryType = "";
            _SetCalendarPrivate = false;
            _ExcludeSpecialEvents = false;
            _Reminder = new Reminder();
        }

        [XmlAttribute(DataType = "date")]
        public DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }

        [XmlAttribute(DataType = "date")]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        public string CalendarID
        {
            get { return _CalendarID; }
            set { _CalendarID = value; }
        }

        public string CalendarEntryType
        {
            get { return _CalendarEntryType; }
            set { _CalendarEntryType = value; }
        }

        public bool SetCalendarPrivate
        {
            get { return _SetCalendarPrivate; }
            set { _SetCalendarPrivate = value; }
        }

        public bool ExcludeSpecialEvents
        {
            get { return _ExcludeSpecialEvents; }
            set { _ExcludeSpecialEvents = value; }
        }

        [XmlElement(ElementName = "SetReminder")]
        public Reminder Reminder
        {
            get { return _Reminder; }
            set { _Reminder = value; }
        }

        /// <summary>
        /// Both clauses are always present, so an empty entry type still adds a test for an empty
        /// property value.
        /// </summary>
        public virtual string GetFilterString()
        {
            string strFilter1 = GetFilterDateRange(), strFilter2 = GetFilterProperty1();

            return strFilter1 + " and " + strFilter2;
        }
        
        private string GetFilterDateRange()
        {
            // Start is compared from midnight of StartDate and end up to 23:59 of EndDate. Every
            // event inside those days passes, and any time of day on the two dates is ignored when
            // formatting.
            return String.Format("start/dateTime ge '{0}T00:00' and end/dateTime le '{1}T23:59'", 
                        _StartDate.ToString("yyyy-MM-dd"), _EndDate.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Filter property 1:- Meeting Type.
        /// </summary>
        private string GetFilterProperty1()
        {
            return FormatFilterProperty(Property_GarriRia1, _CalendarEntryType);
        }

        protected string FormatFilterProperty(string propertyID, string value)
        {
            // Single quotes are doubled as OData string literals require, so it's becomes it''s. A
            // null value formats as an empty literal.
            string strEscapedValue = value?.Replace("'", "''");
            return String.Format("singleValueExtendedProperties/Any(ep: ep/id eq '{0}' and ep/value eq '{1}')", propertyID, strEscapedValue);
        }
    }
}
