/*
 * The weekend meeting as a calendar event. It extends EventBase with flags, a location,
 * videoconference text and nested parts: the role assignments, the home talk, the away talks, the
 * Watchtower study and the service talk. GetBodyString turns these parts into the event body by
 * appending template lines through EventWeek.AddToEventItemBody, with sections switched on or off
 * by the flags and by the linked week. Week is excluded from XML, so it must be linked after
 * deserialization and before IsAllDayEvent or GetBodyString runs. The constructor creates every
 * nested part so that the body builder can dereference them on a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MSATools.XMLData.Event;
using MSATools.XMLData.Settings;

namespace MSATools.XMLData.MWB.WeekendMeeting
{
    public class EventWeekendMeeting : EventBase
    {
        private bool _Included;
        private bool _AwayTalksAssigned;
        private bool _CircuitVisit;
        private bool _VideoconferenceEvent;
        private string _Location;
        private string _VideoconferenceTitle;
        private string _VideoconferenceTextBefore;
        private string _VideoconferenceTextAfter;

        private Assignments _Assignments;
        private Discourse _HomeTalk;
        private List<Discourse> _AwayTalks;
        private WatchtowerStudy _WatchtowerStudy;
        private Discourse _ServiceTalk;
        /// <summary>
        /// Back-reference to the owning week. The all-day check and the early exit in GetBodyString
        /// both read it.
        /// </summary>
        private EventWeek _Week;

        /// <summary>
        /// Returns the meeting's own Location field, whereas the special events ask their linked
        /// week.
        /// </summary>
        public override string GetEventLocation()
        {
            return _Location;
        }
        public override bool IsSpecialEvent()
        {
            return false;
        }
        /// <summary>
        /// Delegates to the linked week, so a null Week throws NullReferenceException.
        /// </summary>
        public override bool IsAllDayEvent()
        {
            return Week.EventAllDay;    
        }
        /// <summary>
        /// After the cast, the SettingsMWB-typed argument binds to the public overload below rather
        /// than back to this method. A settings object of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override string GetBodyString(SettingsBase oSettings)
        {
            return GetBodyString((SettingsMWB)oSettings);
        }
        /// <summary>
        /// Public, so a caller that already holds SettingsMWB can skip the cast. The ref string
        /// collects lines in call order, so the order of the statements below is the order of the
        /// lines in the body.
        /// </summary>
        public string GetBodyString(SettingsMWB oSettings)
        {
            string strReturn = string.Empty;

            // No body for an all-day week, or for a Memorial week whose MidweekEvent is false. For
            // example, Memorial true with MidweekEvent false returns "", while Memorial true with
            // MidweekEvent true carries on and builds the full body.
            if (Week.EventAllDay || (Week.Memorial && !Week.MidweekEvent)) {return string.Empty;}

            // The role block comes first. The chairman uses a PTS template key while the prayer,
            // host, cohost and attendant lines use MWB keys, so a change to their labels has to be
            // made in the matching resource family.
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_CHAIRMAN", oSettings, Assignments.Chairman);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_PRAYER", oSettings, Assignments.PrayerOpen);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_HOST", oSettings, Assignments.VideoConferenceHost);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_COHOST", oSettings, Assignments.VideoConferenceCohost);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_ZOOM_ATTENDANT", oSettings, Assignments.ZoomAttendant);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_INTERPRETER", oSettings, Assignments.Interpreter);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_HOSPITALITY", oSettings, Assignments.Hospitality);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_MISC", oSettings, Assignments.Misc);

            strReturn += Environment.NewLine;

            // The home talk block appears only when a speaker is named, and is skipped when
            // Speaker equals string.Empty. The blank line after this block is appended either way.
            if (_HomeTalk.Speaker != string.Empty) {
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_TALK", oSettings);
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_THEME", oSettings, _HomeTalk.Theme);
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_SPEAKER", oSettings, _HomeTalk.Speaker);
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_CONGREGATION", oSettings, _HomeTalk.Congregation);
            }
            
            strReturn += Environment.NewLine;

            // This section is controlled by the AwayTalksAssigned flag, not by the list's count.
            // If the flag is true and the list is empty, only the heading is written. Each talk
            // gets a speaker line, then a congregation line, then a blank line. The speaker line
            // carries the theme number when ThemeNumber is not "".
            if (_AwayTalksAssigned)
            {
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_AWAY_TALKS", oSettings);
                
                foreach (Discourse oDiscourse in _AwayTalks)
                {
                    if (oDiscourse.ThemeNumber != "")
                    {
                        EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_SPEAKER_EX", oSettings, oDiscourse.Speaker, oDiscourse.ThemeNumber);
                    } 
                    else
                        EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_SPEAKER", oSettings, oDiscourse.Speaker);
                    EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_CONGREGATION", oSettings, oDiscourse.Congregation);
                    strReturn += Environment.NewLine;
                }
            }

            // The Watchtower study lines are always written, in the order heading, theme,
            // conductor and reader, even when those strings are empty.
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_WATCHTOWER", oSettings);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_THEME", oSettings, _WatchtowerStudy.Theme);
            
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_CONDUCTOR", oSettings, _WatchtowerStudy.Conductor);
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_READER", oSettings, _WatchtowerStudy.Reader);

            // The service talk block, preceded by a blank line, is written only for a circuit
            // visit. Otherwise the ServiceTalk data is ignored here.
            if (CircuitVisit)
            {
                strReturn += Environment.NewLine;

                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_SERVICE_TALK", oSettings);
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_THEME", oSettings, _ServiceTalk.Theme);
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_SPEAKER", oSettings, _ServiceTalk.Speaker);
                EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_PTS_OUTLOOK_CONGREGATION", oSettings, _ServiceTalk.Congregation);
            }

            // The closing prayer always comes last among the role lines, after a blank line, with
            // the same template key as the opening prayer.
            strReturn += Environment.NewLine;
            EventWeek.AddToEventItemBody(ref strReturn, "IDS_TPL_MWB_GOOGLE_PRAYER", oSettings, Assignments.PrayerClose);

            // The videoconference block appends its three stored strings verbatim, each followed
            // by a newline, with no template formatting. Only the heading goes through the
            // resource helper.
            if (VideoconferenceEvent)
            {
                strReturn += Environment.NewLine;

                EventWeek.AddToEventItemBody(ref strReturn, "IDS_STR_VIDEOCONFERENCE", oSettings);
                strReturn += _VideoconferenceTextBefore;
                strReturn += Environment.NewLine;
                strReturn += _VideoconferenceTitle;
                strReturn += Environment.NewLine;
                strReturn += _VideoconferenceTextAfter;
                strReturn += Environment.NewLine;
            }

            return strReturn;
        }


        [XmlAttribute]
        public bool Included
        {
            get
            {
                return _Included;
            }
            set
            {
                _Included = value;
            }
        }
        [XmlAttribute]
        public bool AwayTalksAssigned
        {
            get
            {
                return _AwayTalksAssigned;
            }
            set
            {
                _AwayTalksAssigned = value;
            }
        }
        [XmlAttribute]
        public bool CircuitVisit
        {
            get
            {
                return _CircuitVisit;
            }
            set
            {
                _CircuitVisit = value;
            }
        }
        [XmlAttribute]
        public bool VideoconferenceEvent
        {
            get
            {
                return _VideoconferenceEvent;
            }
            set
            {
                _VideoconferenceEvent = value;
            }
        }
        [XmlElement]
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }
        [XmlElement]
        public string VideoconferenceTitle
        {
            get
            {
                return _VideoconferenceTitle;
            }
            set
            {
                _VideoconferenceTitle = value;
            }
        }
        [XmlElement]
        public string VideoconferenceTextBefore
        {
            get
            {
                return _VideoconferenceTextBefore;
            }
            set
            {
                _VideoconferenceTextBefore = value;
            }
        }
        [XmlElement]
        public string VideoconferenceTextAfter
        {
            get
            {
                return _VideoconferenceTextAfter;
            }
            set
            {
                _VideoconferenceTextAfter = value;
            }
        }
        [XmlElement]
        public Assignments Assignments
        {
            get
            {
                return _Assignments;
            }
            set
            {
                _Assignments = value;
            }
        }
        [XmlElement]
        public Discourse HomeTalk
        {
            get
            {
                return _HomeTalk;
            }
            set
            {
                _HomeTalk = value;
            }
        }
        /// <summary>
        /// XmlElement on a list writes each Discourse as its own AwayTalk element directly inside
        /// the meeting element, with no wrapper element around the group.
        /// </summary>
        [XmlElement(ElementName = "AwayTalk")]
        public List<Discourse> AwayTalks
        {
            get
            {
                return _AwayTalks;    
            }
            set
            {
                _AwayTalks = value;
            }
        }
        [XmlElement]
        public WatchtowerStudy WatchtowerStudy
        {
            get
            {
                return _WatchtowerStudy;
            }
            set
            {
                _WatchtowerStudy = value;
            }
        }
        [XmlElement]
        public Discourse ServiceTalk
        {
            get
            {
                return _ServiceTalk;
            }
            set
            {
                _ServiceTalk = value;
            }
        }
        /// <summary>
        /// Not serialized. It is null after deserialization until the owning code links the week.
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
        /// Nested parts are created here because GetBodyString dereferences Assignments, _HomeTalk,
        /// _AwayTalks, _WatchtowerStudy and _ServiceTalk without null checks. Replacing any of them
        /// with null through its setter makes the body builder throw.
        /// </summary>
        public EventWeekendMeeting()
        {
            _Included = false;
			_AwayTalksAssigned = false;
            _CircuitVisit = false;
            _VideoconferenceEvent = false;
            _VideoconferenceTitle = "";
            _VideoconferenceTextBefore = "";
            _VideoconferenceTextAfter = "";
            _Location = "";
            _Assignments = new Assignments();
            _HomeTalk = new Discourse();
            _AwayTalks = new List<Discourse>();
            _WatchtowerStudy = new WatchtowerStudy();
            _ServiceTalk = new Discourse();
        }
    }
}
