/*
 * A special event for the Memorial that holds its role assignments, a theme, a speaker and a
 * closing prayer. It builds the body text through EventWeek.AddToEventItemBody, the same helper
 * the other meeting types use. Week is excluded from XML and must be linked after deserialization,
 * because GetEventLocation reads the location from it. The class answers special and not all-day
 * with constants. Compared with the visiting speaker talk, it adds a Zoom attendant line and a
 * closing prayer after the talk.
 */
using System;
using System.Xml.Serialization;
using MSATools.XMLData.Settings;
using MSATools.XMLData.Event;

namespace MSATools.XMLData.MWB.SpecialEvent
{
    public class MemorialInfo : EventBase
    {
        private string _EventTitle;
        private string _Chairman;
        private string _PrayerOpen;
        private string _PrayerClose;
        private string _VideoConferenceHost;
        private string _VideoConferenceCohost;
        private string _ZoomAttendant;
        private string _Speaker;
        private string _Theme;
        private EventWeek _Week;

        public string EventTitle
        {
            get
            {
                return _EventTitle;
            }
            set
            {
                _EventTitle = value;
            }
        }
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
        public string Speaker
        {
            get
            {
                return _Speaker;
            }
            set
            {
                _Speaker = value;
            }
        }
        public string Theme
        {
            get
            {
                return _Theme;
            }
            set
            {
                _Theme = value;
            }
        }

        /// <summary>
        /// Back-reference to the owning week. It is not serialized, so it is null after loading
        /// until the caller assigns it.
        /// </summary>
        [XmlIgnore]
        public EventWeek Week
        {
            get
            {
                return _Week;
            }
            set
            {
                _Week = value;
            }
        }
        /// <summary>
        /// All names start as empty strings, not null, and EventTitle defaults to "Memorial".
        /// </summary>
        public MemorialInfo()
        {
            _EventTitle = "Memorial";
            _Chairman = "";
            _PrayerOpen = "";
            _PrayerClose = "";
            _VideoConferenceHost = "";
            _VideoConferenceCohost = "";
            _ZoomAttendant = "";
            _Speaker = "";
            _Theme = "";
        }
		/// <summary>
		/// The cast throws InvalidCastException for any settings object that is not a SettingsMWB.
		/// Passing the SettingsMWB-typed value resolves to the private overload, not back to this
		/// method.
		/// </summary>
		public override string GetBodyString(SettingsBase oSettings)
	    {
			  return GetBodyString((SettingsMWB)oSettings);
	    }
        public override bool IsSpecialEvent()
        {
            return true;
        }
        public override bool IsAllDayEvent()
        {
            return false;
        }
        /// <summary>
        /// Depends on Week being set. A null Week throws here.
        /// </summary>
        public override string GetEventLocation()
        {
            return Week.GetEventLocation();
        }


        /// <summary>
        /// Lines are appended in this order through the ref string: five role lines, a blank line,
        /// the theme and the speaker, another blank line, and then the closing prayer.
        /// </summary>
        private string GetBodyString(SettingsMWB oSettings)
        {
            string strReturn = string.Empty;

            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_CHAIRMAN", oSettings, Chairman);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_PRAYER", oSettings, PrayerOpen);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_HOST", oSettings, VideoConferenceHost);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_COHOST", oSettings, VideoConferenceCohost);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_ZOOM_ATTENDANT", oSettings, ZoomAttendant);

            strReturn += Environment.NewLine;

            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_THEME", oSettings, Theme);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_SPEAKER", oSettings, Speaker);

            strReturn += Environment.NewLine;
            // The closing prayer reuses the opening prayer's resource key, so both prayer lines
            // carry the same template label and differ only in the name.
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_PRAYER", oSettings, PrayerClose);

            return strReturn;
        }
    }
}
