/*
 * The role assignments for a weekend meeting, each stored as a person's name in its own child
 * element. EventWeekendMeeting.GetBodyString reads all nine. It writes PrayerOpen, the host and
 * cohost, the Zoom attendant, the chairman, the interpreter, hospitality and the misc entry in the
 * opening block, and PrayerClose near the end of the body. Every field starts as an empty string,
 * so the body builder never receives null from a fresh instance.
 */
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB.WeekendMeeting
{
    public class Assignments
    {
        private string _Chairman;
        private string _VideoConferenceHost;
        private string _VideoConferenceCohost;
        private string _ZoomAttendant;
        private string _PrayerOpen;
        private string _PrayerClose;
        private string _Hospitality;
        private string _Interpreter;
        private string _Misc;
        /// <summary>
        /// A bare XmlElement gives the same element name as the property, which is XmlSerializer's
        /// default for a public property.
        /// </summary>
        [XmlElement]
        public string Chairman
        {
            get
            {
                return _Chairman;
            }
            set
            {
                _Chairman = value;
            }
        }
        [XmlElement]
        public string VideoConferenceHost
        {
            get
            {
                return _VideoConferenceHost;
            }
            set
            {
                _VideoConferenceHost = value;
            }
        }
        [XmlElement]
        public string VideoConferenceCohost
        {
            get
            {
                return _VideoConferenceCohost;
            }
            set
            {
                _VideoConferenceCohost = value;
            }
        }
        [XmlElement]
        public string ZoomAttendant
        {
            get
            {
                return _ZoomAttendant;
            }
            set
            {
                _ZoomAttendant = value;
            }
        }
        [XmlElement]
        public string PrayerOpen
        {
            get
            {
                return _PrayerOpen;
            }
            set
            {
                _PrayerOpen = value;
            }
        }
        [XmlElement]
        public string PrayerClose
        {
            get
            {
                return _PrayerClose;
            }
            set
            {
                _PrayerClose = value;
            }
        }
        [XmlElement]
        public string Hospitality
        {
            get
            {
                return _Hospitality;
            }
            set
            {
                _Hospitality = value;
            }
        }
        [XmlElement]
        public string Interpreter
        {
            get
            {
                return _Interpreter;
            }
            set
            {
                _Interpreter = value;
            }
        }
        /// <summary>
        /// A free-text slot. It appears in the body under its own template label, after
        /// hospitality.
        /// </summary>
        [XmlElement]
        public string Misc
        {
            get
            {
                return _Misc;
            }
            set
            {
                _Misc = value;
            }
        }
        /// <summary>
        /// Empty strings rather than null keep every element present in the serialized XML. They
        /// also give GetBodyString a value for every role.
        /// </summary>
        public Assignments()
        {
            _Chairman = "";
            _VideoConferenceHost = "";
            _VideoConferenceCohost = "";
            _ZoomAttendant = "";
            _PrayerOpen = "";
            _PrayerClose = "";
            _Hospitality = "";
            _Interpreter = "";
            _Misc = "";
        }
    }
}
