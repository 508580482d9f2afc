/*
 * Holds one week of a midweek meeting schedule that is read from and written to XML, and turns it
 * into a plain-text event body. GetBodyString first decides whether the week gets a body at all.
 * It then asks GetMeetingSectionsToInclude which of the three programme sections have content, and
 * builds the text through repeated calls to the AddToEventItemBody overloads. Each overload looks
 * up a label by ID in the settings and formats values into it. The constructor fills every string
 * with "" and every part object with a new instance, because the builder compares against
 * string.Empty rather than checking for null. Item, ItemCBS and ItemLAC are the part records the
 * week uses.
 */
using MSATools.XMLData.Event;
using MSATools.XMLData.MWB.SpecialEvent;
using MSATools.XMLData.MWB.WeekendMeeting;
using MSATools.XMLData.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    /// <summary>
    /// One calendar week of the schedule; the base class supplies the subject and the SpecialEvent
    /// flag used below.
    /// </summary>
    public class EventWeek : EventBase
    {
        private bool _EventAllDay;
        private bool _Memorial;
        private bool _MidweekEvent;
        private bool _RegionalConventionConference;
        private bool _CircuitAssemblyConference;
        private bool _BethelSpeakerServiceTalk;
        private string _Note;
        private bool _FirstWeekOfMonth;
        private bool _NoMeeting;
        private bool _CircuitVisit;
        private bool _CircuitVisitGroup;
        private string _SpecialEventLocation;
        private string _PrayerOpen;
        private string _PrayerClose;
        private string _Chairman;
        private string _AuxCounsellor;
        private string _AuxCounsellor1;
        private string _AuxCounsellor2;
        private string _VideoConferenceHost;
        private string _VideoConferenceCohost;
        private string _ZoomAttendant;
        private string _WeeklyBibleReading;
        private Teaching _Teaching;
        private Teaching _Teaching2;
        private List<Item> _Treasures;
        private Item _Presentations;
        /// <summary>
        /// XmlSerializer treats a public bool named PresentationsSpecified as the switch for
        /// writing the Presentations element. XmlIgnore keeps the flag itself out of the XML. The
        /// constructor sets it to false, so Presentations is omitted on write until something sets
        /// the flag to true.
        /// </summary>
        [XmlIgnore]
        public bool PresentationsSpecified;
        private Classes _Classes;
        private List<ItemLAC> _LACItems;
        private ItemCBS _ItemCBS;
        private BethelSpeakerServiceTalk _BethelSpeakerServiceTalkInfo;
        private MemorialInfo _MemorialInfo;
        private EventWeekendMeeting _WeekendMeeting;

        /// <summary>
        /// Used only by the catch block in GetBodyString.
        /// </summary>
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These flags are serialized as XML attributes rather than as child elements.
        /// </summary>
        [XmlAttribute]
        public bool EventAllDay
        {
            get { return _EventAllDay; }
            set { _EventAllDay = value; }
        }
        [XmlAttribute]
        public bool Memorial
        {
            get { return _Memorial; }
            set { _Memorial = value; }
        }

        [XmlAttribute]
        public bool MidweekEvent
        {
            get { return _MidweekEvent; }
            set { _MidweekEvent = value; }
        }
        [XmlAttribute]
        public bool RegionalConventionConference
        {
            get { return _RegionalConventionConference; }
            set { _RegionalConventionConference = value; }
        }
        [XmlAttribute]
        public bool CircuitAssemblyConference
        {
            get { return _CircuitAssemblyConference; }
            set { _CircuitAssemblyConference = value; }
        }
        [XmlAttribute]
        public bool BethelSpeakerServiceTalk
        {
            get { return _BethelSpeakerServiceTalk; }
            set { _BethelSpeakerServiceTalk = value; }
        }
        public string Note
        {
            get { return _Note; }
            set { _Note = value; }
        }

        public bool FirstWeekOfMonth
        {
            get { return _FirstWeekOfMonth; }
            set { _FirstWeekOfMonth = value; }
        }

        public bool NoMeeting
        {
            get { return _NoMeeting; }
            set { _NoMeeting = value; }
        }
        public bool CircuitVisit
        {
            get { return _CircuitVisit; }
            set { _CircuitVisit = value; }
        }

        public bool CircuitVisitGroup
        {
            get { return _CircuitVisitGroup; }
            set { _CircuitVisitGroup = value; }
        }
        public string SpecialEventLocation
        {
            get { return _SpecialEventLocation; }
            set { _SpecialEventLocation = value; }
        }
        public string PrayerOpen
        {
            get { return _PrayerOpen; }
            set { _PrayerOpen = value; }
        }
        public string PrayerClose
        {
            get { return _PrayerClose; }
            set { _PrayerClose = value; }
        }
        public string Chairman
        {
            get { return _Chairman; }
            set { _Chairman = value; }
        }
        public string AuxCounsellor
        {
            get { return _AuxCounsellor; }
            set { _AuxCounsellor = value; }
        }
        public string AuxCounsellor1
        {
            get { return _AuxCounsellor1; }
            set { _AuxCounsellor1 = value; }
        }
        public string AuxCounsellor2
        {
            get { return _AuxCounsellor2; }
            set { _AuxCounsellor2 = value; }
        }

        public string VideoConferenceHost
        {
            get { return _VideoConferenceHost; }
            set { _VideoConferenceHost = value; }
        }

        public string VideoConferenceCohost
        {
            get { return _VideoConferenceCohost; }
            set { _VideoConferenceCohost = value; }
        }
        public string ZoomAttendant
        {
            get { return _ZoomAttendant; }
            set { _ZoomAttendant = value; }
        }
        public string WeeklyBibleReading
        {
            get { return _WeeklyBibleReading; }
            set { _WeeklyBibleReading = value; }
        }
        public Teaching Teaching
        {
            get { return _Teaching; }
            set { _Teaching = value; }
        }
        public Teaching Teaching2
        {
            get { return _Teaching2; }
            set { _Teaching2 = value; }
        }
        /// <summary>
        /// The list is written inside a wrapper element with this name, and each entry keeps the
        /// default element name taken from its type.
        /// </summary>
        [XmlArray("TreasuresFromGodsWord")]
        public List<Item> Treasures
        {
            get { return _Treasures; }
            set { _Treasures = value; }
        }
        public Item Presentations
        {
            get { return _Presentations; }
            set { _Presentations = value; }
        }
        public Classes Classes
        {
            get { return _Classes; }
            set { _Classes = value; }
        }
        /// <summary>
        /// Each entry is written as "Item" instead of the type name ItemLAC, inside a
        /// "LivingAsChristians" wrapper.
        /// </summary>
        [XmlArray(ElementName = "LivingAsChristians")]
        [XmlArrayItem(ElementName = "Item")]
        public List<ItemLAC> LACItems
        {
            get { return _LACItems; }
            set { _LACItems = value; }
        }
        [XmlElement(ElementName = "CongregationBibleStudy")]
        public ItemCBS ItemCBS
        {
            get
            {
                return _ItemCBS;
            }
            set
            {
                _ItemCBS = value;
            }
        }
        public BethelSpeakerServiceTalk BethelSpeakerServiceTalkInfo
        {
            get
            {
                return _BethelSpeakerServiceTalkInfo;
            }
            set
            {
                _BethelSpeakerServiceTalkInfo = value;
            }
        }
        public MemorialInfo MemorialInfo
        {
            get
            {
                return _MemorialInfo;
            }
            set
            {
                _MemorialInfo = value;
            }
        }
        public EventWeekendMeeting WeekendMeeting
        {
            get
            {
                return _WeekendMeeting;
            }
            set
            {
                _WeekendMeeting = value;
            }
        }

        /// <summary>
        /// Fields that are not assigned here, such as _Memorial, _MidweekEvent and
        /// _CircuitVisitGroup, keep the default false.
        /// </summary>
        public EventWeek() : base()
        {

            _EventAllDay = false;
            _Note = "";
            _WeeklyBibleReading = "";
            _NoMeeting = false;
            _CircuitVisit = false;
            _RegionalConventionConference = false;
            _CircuitAssemblyConference = false;
            _BethelSpeakerServiceTalk = false;
            _FirstWeekOfMonth = false;

            _SpecialEventLocation = "";
            _PrayerOpen = "";
            _PrayerClose = "";
            _Chairman = "";
            _AuxCounsellor = "";
            _AuxCounsellor1 = "";
            _AuxCounsellor2 = "";
            _VideoConferenceHost = "";
            _VideoConferenceCohost = "";
            _ZoomAttendant = "";
            _Treasures = new List<Item>();
            _Presentations = new Item();
            _Classes = new Classes();
            _LACItems = new List<ItemLAC>();
            _ItemCBS = new ItemCBS();
            _WeekendMeeting = new EventWeekendMeeting();
            _Teaching = new Teaching();
            _Teaching2 = new Teaching();
            _BethelSpeakerServiceTalkInfo = new BethelSpeakerServiceTalk();
            _MemorialInfo = new MemorialInfo();
            PresentationsSpecified = false;
        }

        /// <summary>
        /// The cast requires SettingsMWB. Any other settings type throws here, outside the try
        /// block of the private overload, so that exception reaches the caller instead of producing
        /// an empty body.
        /// </summary>
        public override string GetBodyString(MSATools.XMLData.Settings.SettingsBase oSettings)
        {
            return GetBodyString((SettingsMWB)oSettings);
        }

        /// <summary>
        /// A Memorial that is not a midweek event counts as normal on its own. Otherwise the week
        /// is normal only when the base SpecialEvent flag and all six event flags are false. For
        /// example, CircuitVisit = true with Memorial = false returns false.
        /// </summary>
        public bool IsNormalMeeting()
        {
            if (Memorial && MidweekEvent == false)
                return true;
            if(this.SpecialEvent == false &&
                CircuitVisit == false &&
                CircuitVisitGroup == false &&
                RegionalConventionConference == false &&
                CircuitAssemblyConference == false &&
                BethelSpeakerServiceTalk == false &&
                Memorial == false)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds the body in a fixed order: header lines, Treasures, Apply Yourself, Living as
        /// Christians, then the closing prayer. On any exception it returns "" instead of a partial
        /// body.
        /// </summary>
        private string GetBodyString(SettingsMWB oSettings)
        {
            string strItemBody = string.Empty;
            try
            {
                var bAdd = false;
                // && binds tighter than ||, so the last term is Memorial && !MidweekEvent. Weeks
                // that are only a circuit assembly, only CircuitVisitGroup, or a midweek Memorial
                // get no body.
                if (IsNormalMeeting() || BethelSpeakerServiceTalk || 
                    CircuitVisit || RegionalConventionConference || 
                    Memorial && MidweekEvent == false )
                {
                    bAdd = true;
                }
                if (bAdd == false)
                    return string.Empty;
                bool bTFGW, bAYFM, bLAC;
                bTFGW = false;
                bAYFM = false;
                bLAC = false;
                // The three flags start false here but are all overwritten by the call, which sets
                // each one from the week's content.
                GetMeetingSectionsToInclude(ref bTFGW, ref bAYFM, ref bLAC);
                // Each one-value call drops its line when the value is "", so unassigned roles add
                // nothing. Opening and closing prayer share the same label ID.
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_NOTE", oSettings, _Note);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_PRAYER", oSettings, _PrayerOpen);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_CHAIRMAN", oSettings, _Chairman);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_AUX_CLASS_COUNSELLOR", oSettings, _AuxCounsellor);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_AUX_CLASS1_COUNSELLOR", oSettings, _AuxCounsellor1);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_AUX_CLASS2_COUNSELLOR", oSettings, _AuxCounsellor2);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_HOST", oSettings, _VideoConferenceHost);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_COHOST", oSettings, _VideoConferenceCohost);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_ZOOM_ATTENDANT", oSettings, _ZoomAttendant);
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_WEEKLY_BIBLE_READING", oSettings, _WeeklyBibleReading);
                if (bTFGW)
                {
                    // A blank line precedes each section heading.
                    strItemBody += Environment.NewLine;
                    AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_TFGW", oSettings);
                    var i = 0;
                    foreach (var treasureItem in _Treasures)
                    {
                        i++;
                        if (treasureItem.Name != string.Empty)
                        {
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_ITEM", oSettings, i.ToString(), treasureItem.Time.ToString(), treasureItem.Name, treasureItem.Theme);
                        }
                    }

                    if(_Classes.Main.BibleReading != string.Empty)
                    {
                        // A study point above 0 selects the "_2019" label, which takes the reading
                        // and the point as two values. Otherwise the one-value label is used.
                        if(_Classes.Main.BibleReadingStudyPoint > 0)
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_BIBLE_READING_MAIN_2019", oSettings, _Classes.Main.BibleReading, _Classes.Main.BibleReadingStudyPoint.ToString());
                        else
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_BIBLE_READING_MAIN", oSettings, _Classes.Main.BibleReading);
                    }
                    // Auxiliary class readings are printed only when NumClasses counts that class,
                    // even if a reading is stored for it.
                    if(_Classes.NumClasses >= 2 && _Classes.Aux1.BibleReading != string.Empty)
                    {
                        if (_Classes.Aux1.BibleReadingStudyPoint > 0)
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_BIBLE_READING_AUX1_2019", oSettings, _Classes.Aux1.BibleReading, _Classes.Aux1.BibleReadingStudyPoint.ToString());
                        else
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_BIBLE_READING_AUX1", oSettings, _Classes.Aux1.BibleReading);
                    }
                    if (_Classes.NumClasses >= 3 && _Classes.Aux2.BibleReading != string.Empty)
                    {
                        if (_Classes.Aux2.BibleReadingStudyPoint > 0)
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_BIBLE_READING_AUX2_2019", oSettings, _Classes.Aux2.BibleReading, _Classes.Aux2.BibleReadingStudyPoint.ToString());
                        else
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_BIBLE_READING_AUX2", oSettings, _Classes.Aux2.BibleReading);
                    }
                }
                if (bAYFM)
                {
                    strItemBody += Environment.NewLine;
                    AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_AYTFM", oSettings);
                    // In the first week of the month only the Presentations part is printed,
                    // numbered "1". Class headings and student talks are skipped for that week.
                    if (_FirstWeekOfMonth)
                    {
                        AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_ITEM", oSettings, "1", _Presentations.Time.ToString(), _Presentations.Name, _Presentations.Theme);
                    }
                    else
                    {
                        // The label array and lstClasses are parallel and indexed by class
                        // position 0–2. The loop below therefore relies on NumClasses being at
                        // most 3.
                        var strLabelArray = new string[] { "IDS_TPL_MWB_GOOGLE_MAIN", 
                        "IDS_TPL_MWB_GOOGLE_AUX1",  "IDS_TPL_MWB_GOOGLE_AUX2", };

                        List<Class> lstClasses = new List<Class>(3) { _Classes.Main, _Classes.Aux1, _Classes.Aux2 };
                        // Set once the first class heading is written, so later headings get a
                        // separating blank line.
                        var bNL = false;
                        for (int i = 1; i <= _Classes.NumClasses; i++)
                        {
                            // A class heading is printed only when the class has a student talk
                            // or a teaching name. A line break goes between classes but not before
                            // the first one.
                            if (lstClasses[i - 1].StudentTalks.All(s => s.Student == string.Empty) == false
                                || !string.IsNullOrEmpty(_Teaching?.Names?[i - 1]) || !string.IsNullOrEmpty(_Teaching2?.Names?[i - 1]))
                            {
                                if (bNL)
                                    strItemBody += Environment.NewLine;
                                bNL = true;
                                AddToEventItemBody(ref strItemBody, strLabelArray[i - 1], oSettings);
                                // Teaching.Names is indexed by class; a teaching part without
                                // names has no name for any class and adds no line.
                                if (_Teaching != null && !string.IsNullOrEmpty(_Teaching.Names?[i - 1]))
                                {
                                    AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_DISCUSSION", oSettings, _Teaching.Theme, _Teaching.Time.ToString(), _Teaching.Names[i - 1], _Teaching.SourceMaterial);
                                }
                                if (_Teaching2 != null && !string.IsNullOrEmpty(_Teaching2.Names?[i - 1]))
                                {
                                    AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_DISCUSSION", oSettings, _Teaching2.Theme, _Teaching2.Time.ToString(), _Teaching2.Names[i - 1], _Teaching2.SourceMaterial);
                                }
                                // Talks with no student are skipped. A non-empty LessonReference
                                // selects the "_2023" labels, and an empty Householder selects the
                                // talk-only variant. For example, student "A", householder "B" and
                                // lesson "L" use STUDENT_2023 with five values.
                                foreach (var talk in lstClasses[i - 1].StudentTalks)
                                {
                                    if (talk.Student == string.Empty)
                                        continue;
                                    if(talk.LessonReference != "")
                                    {
                                        if (talk.Householder == "")
                                        {
                                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_STUDENT_TALK_2023", oSettings, talk.Type, talk.Time.ToString(), talk.Student, talk.LessonReference);
                                        }
                                        else
                                        {
                                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_STUDENT_2023", oSettings, talk.Type, talk.Time.ToString(), talk.Student, talk.Householder, talk.LessonReference);
                                        }
                                    }
                                    else if (talk.Householder == "")
                                    {
                                        AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_STUDENT_TALK", oSettings, talk.Type, talk.Time.ToString(), talk.Student);
                                    }
                                    else
                                    {
                                        AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_STUDENT", oSettings, talk.Type, talk.Time.ToString(), talk.Student, talk.Householder);
                                    }
                                }
                            }
                        }
                    }
                }
                // Items are numbered the same way as the treasures, with skipped unnamed items
                // still taking a number.
                if (bLAC)
                {
                    strItemBody += Environment.NewLine;
                    AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_LAC", oSettings);
                    var iLAC = 0;
                    foreach (var lacItem in _LACItems)
                    {
                        iLAC++;
                        if (lacItem.Name != string.Empty)
                        {
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_ITEM", oSettings, iLAC.ToString(), lacItem.Time.ToString(), lacItem.Name, lacItem.Theme);
                        }
                    }
                    // On a circuit visit week the study is left out, unless CircuitVisitGroup is
                    // also set. In every case it needs a conductor. The reader and material lines
                    // then drop out on their own when they are empty.
                    if (!_CircuitVisit || _CircuitVisitGroup)
                    {
                        if (_ItemCBS.Conductor != string.Empty)
                        {
                            // ItemCBS.Time is already a string, unlike the int Time of Item.
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_CBS", oSettings, _ItemCBS.Time, _ItemCBS.Conductor);
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_CBS_READER", oSettings, _ItemCBS.Reader);
                            AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_CBS_MATERIAL", oSettings, _ItemCBS.SourceMaterial);
                        }
                    }
                }
                // The closing prayer follows a blank line even when all three sections are off.
                strItemBody += Environment.NewLine;
                AddToEventItemBody(ref strItemBody, "IDS_TPL_MWB_GOOGLE_PRAYER", oSettings, _PrayerClose);
            }
            catch (Exception ex)
            {
                // For example, a label text with more placeholders than supplied values makes
                // string.Format throw a FormatException. The whole body then becomes "".
                _logger.Error(ex);
                strItemBody = string.Empty;
            }
            return strItemBody;
        }
        /// <summary>
        /// Heading form: appends the label text and a newline only when the ID is found and its
        /// text is non-empty. An unknown ID adds nothing. With duplicate IDs, FirstOrDefault takes
        /// the first one.
        /// </summary>
        public static void AddToEventItemBody(ref string strItemBody, string strLabelID, SettingsMWB oSettings)
        {
            var oLabel = oSettings.Labels.FirstOrDefault(o => o.ID == strLabelID);
            if (oLabel != null)
            {
                if (oLabel.Text != string.Empty)
                {
                    strItemBody += oLabel.Text;
                    strItemBody += Environment.NewLine;
                }
            }
        }
        /// <summary>
        /// Here the value, not the formatted result, decides: an empty value drops the line even if
        /// the label has fixed text. The label text is a format string that uses {0}.
        /// </summary>
        public static void AddToEventItemBody(ref string strItemBody, string strLabelID, SettingsMWB oSettings, string strValue)
        {
            var oLabel = oSettings.Labels.FirstOrDefault(o => o.ID == strLabelID);
            if (oLabel != null)
            {
                var strText = oLabel.Text;
                if (strValue != string.Empty)
                {
                    strItemBody += string.Format(strText, strValue);
                    strItemBody += Environment.NewLine;
                }
            }
        }
        /// <summary>
        /// Unlike the one-value form, this form checks the formatted result. Empty values still
        /// give a line whenever the label has literal text; for example, "{0} - {1}" with two empty
        /// values appends " - ".
        /// </summary>
        public static void AddToEventItemBody(ref string strItemBody, string strLabelID, SettingsMWB oSettings, string strValue1, string strValue2)
        {
            var oLabel = oSettings.Labels.FirstOrDefault(o => o.ID == strLabelID);
            if (oLabel != null)
            {
                var strText = string.Format(oLabel.Text, strValue1, strValue2);
                if (strText != string.Empty)
                {
                    strItemBody += strText;
                    strItemBody += Environment.NewLine;
                }
            }
        }
        /// <summary>
        /// Same rule as the two-value form: the line is dropped only when the whole formatted text
        /// is empty.
        /// </summary>
        public static void AddToEventItemBody(ref string strItemBody, string strLabelID, SettingsMWB oSettings, string strValue1, string strValue2, string strValue3)
        {
            var oLabel = oSettings.Labels.FirstOrDefault(o => o.ID == strLabelID);
            if (oLabel != null)
            {
                var strText = string.Format(oLabel.Text, strValue1, strValue2, strValue3);

                if (strText != string.Empty)
                {
                    strItemBody += strText;
                    strItemBody += Environment.NewLine;
                }
            }
        }

        /// <summary>
        /// Same as the three-value form, with placeholders {0} to {3}.
        /// </summary>
        public static void AddToEventItemBody(ref string strItemBody, string strLabelID, SettingsMWB oSettings, string strValue1, string strValue2, string strValue3, string strValue4)
        {
            var oLabel = oSettings.Labels.FirstOrDefault(o => o.ID == strLabelID);
            if (oLabel != null)
            {
                var strText = string.Format(oLabel.Text, strValue1, strValue2, strValue3, strValue4);

                if (strText != string.Empty)
                {
                    strItemBody += strText;
                    strItemBody += Environment.NewLine;
                }
            }
        }
        /// <summary>
        /// Same as the three-value form, with placeholders {0} to {4}; the student-with-householder
        /// label for 2023 uses all five.
        /// </summary>
        public static void AddToEventItemBody(ref string strItemBody, string strLabelID, SettingsMWB oSettings, string strValue1, string strValue2, string strValue3, string strValue4, string strValue5)
        {
            var oLabel = oSettings.Labels.FirstOrDefault(o => o.ID == strLabelID);
            if (oLabel != null)
            {
                var strText = string.Format(oLabel.Text, strValue1, strValue2, strValue3, strValue4, strValue5);

                if (strText != string.Empty)
                {
                    strItemBody += strText;
                    strItemBody += Environment.NewLine;
                }
            }
        }
        /// <summary>
        /// Returns the all-day flag, the same value as IsAllDayEvent. IsNormalMeeting reads the
        /// base SpecialEvent property rather than this method.
        /// </summary>
        public override bool IsSpecialEvent()
        {
            return _EventAllDay;
        }
        public override bool IsAllDayEvent()
        {
            return _EventAllDay;
        }
        public override string GetEventLocation()
        {
            return _SpecialEventLocation;
        }
        /// <summary>
        /// Special or all-day weeks and midweek Memorials use the Note as the event subject. All
        /// other weeks take the subject from the base class.
        /// </summary>
        public override string GetSubject()
        {
            if (IsSpecialEvent() || Memorial && MidweekEvent)
                return _Note;
            return base.GetSubject();
        }
        /// <summary>
        /// Starts with all three sections on and turns off each one whose parts are all empty. All
        /// three classes are checked whatever NumClasses says. All() is true on an empty list, so a
        /// week with no treasure items and no readings turns Treasures off.
        /// </summary>
        public void GetMeetingSectionsToInclude(ref bool bTFGW, ref bool bAYFM, ref bool bLAC)
        {
            bTFGW = true;
            bAYFM = true;
            bLAC = true;
            List<Class> lstClasses = new List<Class>(3) { _Classes.Main, _Classes.Aux1, _Classes.Aux2 };
            // The non-short-circuit & evaluates both checks; the section is dropped only when both
            // are empty.
            if (_Treasures.All(t => t.Name == string.Empty) & lstClasses.All(t => t.BibleReading == string.Empty))
            {
                bTFGW = false;
            }
            // With no students assigned, the section is kept only if Teaching or Teaching2 has at
            // least one name.
            if (lstClasses.All(t => t.StudentTalks.All(s => s.Student == string.Empty)) == true )
            {
                if(_Teaching == null || _Teaching.Names == null)
                    bAYFM = false;
                else if(_Teaching.Names.All(t => t == string.Empty))
                    bAYFM = false;
                // This runs after the Teaching check, so a name in Teaching2 turns the section
                // back on. A null Teaching2 or null Names leaves the earlier result.
                if (_Teaching2?.Names?.Any(t => !string.IsNullOrEmpty(t)) == true)
                    bAYFM = true;
            }
            if (_LACItems.All(t => t.Name == string.Empty) && _ItemCBS.Conductor == string.Empty)
            {
                bLAC = false;
            }
        }
    }
    /// <summary>
    /// One numbered programme part. An empty Name marks the part as unused: the body builder skips
    /// it and the section check treats it as empty.
    /// </summary>
    public class Item
    {
        private string _Name;
        private string _Theme;
        private string _Method;
        private int _Time;

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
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

        public string Method
        {
            get
            {
                return _Method;
            }
            set
            {
                _Method = value;
            }
        }

        public int Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
            }
        }

        public Item()
        {
            _Name = "";
            _Theme = "";
            _Method = "";
            _Time = 0;
        }
    }
    /// <summary>
    /// The conductor decides whether the study is shown at all. The XmlElement names below rename
    /// the elements in the XML.
    /// </summary>
    public class ItemCBS
    {
        private string _Conductor;
        private string _Reader;
        private string _Time;
        private string _SourceMaterial;

        [XmlElement(ElementName = "CBSConductor")]
        public string Conductor
        {
            get { return _Conductor; }
            set { _Conductor = value; }
        }
        [XmlElement(ElementName = "CBSReader")]
        public string Reader
        {
            get { return _Reader; }
            set { _Reader = value; }
        }
        public string Time
        {
            get { return _Time; }
            set { _Time = value; }
        }

        [XmlElement(ElementName = "CongregationBibleStudySourceMaterial")]
        public string SourceMaterial
        {
            get { return _SourceMaterial; }
            set { _SourceMaterial = value; }
        }
        public ItemCBS()
        {
            _Conductor = "";
            _Reader = "";
            _Time = "";
            _SourceMaterial = "";
        }
    }
    /// <summary>
    /// A Living as Christians part: an Item plus its DemoItems, which the constructor makes
    /// non-null.
    /// </summary>
    public class ItemLAC : Item
    {
        private DemoItems _DemoItems;
        public DemoItems DemoItems
        {
            get { return _DemoItems; }
            set { _DemoItems = value; }
        }
        public ItemLAC() : base()
        {
            _DemoItems = new DemoItems();
        }
    }
}
