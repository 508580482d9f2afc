/*
 * A special event for a visiting speaker's talk that adds role assignments, a theme and a speaker
 * to the EventBase fields. The role strings are serialized as child elements. Week is excluded
 * from XML, so it must be linked after deserialization and before GetEventLocation runs, because
 * that method reads the location from the week. The body text is built through the shared
 * EventWeek.AddToEventItemBody helper using resource keys, which keeps its labels consistent with
 * the other meeting types. The class reports itself as special and never all-day.
 */
using System;
using System.Xml.Serialization;
using MSATools.XMLData.Settings;
using MSATools.XMLData.Event;

namespace MSATools.XMLData.MWB.SpecialEvent
{
    public class BethelSpeakerServiceTalk : EventBase
    {
        private string _EventTitle;
        private string _Chairman;
        private string _PrayerOpen;
        private string _VideoConferenceHost;
        private string _VideoConferenceCohost;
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
        /// Back-reference to the containing week. XmlIgnore keeps it out of the XML, so it is null
        /// after deserialization until the caller sets it.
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
        /// Every role and talk string starts empty rather than null, so the body builder always
        /// receives a string. EventTitle gets a fixed default label.
        /// </summary>
        public BethelSpeakerServiceTalk()
        {
            _EventTitle = "Bethel Speaker Service Talk";
            _Chairman = "";
            _PrayerOpen = "";	
            _VideoConferenceHost = "";
            _VideoConferenceCohost = "";
            _Speaker = "";
            _Theme = "";
        }
		
        /// <summary>
        /// The settings must be a SettingsMWB, or the cast throws InvalidCastException. After the
        /// cast, the argument's static type selects the private SettingsMWB overload below, so this
        /// call does not recurse.
        /// </summary>
        public override string GetBodyString(SettingsBase oSettings)
        {
			  return GetBodyString((SettingsMWB)oSettings);
        }

        /// <summary>
        /// Returns true no matter what the inherited SpecialEvent property holds.
        /// </summary>
        public override bool IsSpecialEvent()
        {
            return true;
        }
        public override bool IsAllDayEvent()
        {
            return false;
        }
        /// <summary>
        /// Takes its location from the linked week, so Week must be set or this throws
        /// NullReferenceException.
        /// </summary>
        public override string GetEventLocation()
        {
            return Week.GetEventLocation();
        }

        /// <summary>
        /// Each AddToEventItemBody call appends to strReturn through the ref parameter, so the call
        /// order is the line order. Four role lines come first, then one blank line, then the theme
        /// and the speaker. EventTitle is not part of the body.
        /// </summary>
        private string GetBodyString(SettingsMWB oSettings)
        {
            string strReturn = string.Empty;

            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_CHAIRMAN", oSettings, Chairman); 
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_PRAYER", oSettings, PrayerOpen);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_HOST", oSettings, VideoConferenceHost);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_COHOST", oSettings, VideoConferenceCohost);

            strReturn += Environment.NewLine;

            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_THEME", oSettings, Theme); 
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_SPEAKER", oSettings, Speaker); 
                        
            return strReturn;
        }
    }
}
