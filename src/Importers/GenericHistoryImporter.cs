/*
 * Defines the data model for one week's meeting schedule, and a row type that CsvHelper fills from
 * one line of a schedule history file. MSAHistoryWeek holds the midweek data in fixed-size lists
 * and arrays, plus an MSAWeekendMeeting for the weekend. GenericHistory owns one MSAHistoryWeek,
 * and each column-bound property forwards its get and set to a field or a fixed slot inside it.
 * CsvHelper first runs the parameterless constructor, which creates the week and all its slots,
 * and then assigns the column values, so every indexed write lands in a slot that already exists.
 * The parsed values are then read through HistoryWeek.
 */
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using MSATools.Importers.Generic;
using System.Collections.Generic;
using System.Linq;

namespace MSATools.Importers
{
    /// <summary>
    /// One talk slot of the midweek meeting. It has no constructor, so all three strings stay null
    /// until they are assigned.
    /// </summary>
    public class MSAHistoryItemTalk
    {
        public string Name { get; set; }
        public string Theme { get; set; }
        public string Method { get; set; }
    }

    /// <summary>
    /// One student assignment within one class. Unlike a talk slot, its fields are never null after
    /// construction.
    /// </summary>
    public class MSAHistoryItemStudent
    {
        public string Name { get; set; }
        public string Assistant { get; set; }
        public string Type { get; set; }
        public string Study { get; set; }

        /// <summary>
        /// Defaults are empty strings, so reading a slot that no column filled gives "" rather than
        /// null.
        /// </summary>
        public MSAHistoryItemStudent()
        {
            Name = string.Empty;
            Assistant = string.Empty;
            Type = string.Empty;
            // The study is kept as text, and its default is the string "0" rather than an empty
            // string.
            Study = "0";
        }
    }

    /// <summary>
    /// Holds all data attached to the meetings of a particular week.
    /// </summary>
    public class MSAHistoryWeek
    {
        /// <summary>
        /// The date that identifies the week. ToString prints it, and GenericHistory.Date reads and
        /// writes it directly.
        /// </summary>
        public System.DateTime Week { get; set; }
        public bool Meeting { get; set; }
        /// <summary>
        /// A plain count. StudentItems always holds three class lists, whatever value this has.
        /// </summary>
        public int NumClasses { get; set; }        
        //FirstTalkArea
        public string Host { get; set; }
        public string Cohost { get; set; }
        public string ZoomAttendant { get; set; }
        public string Chairman { get; set; }
        public string AuxCounsellor1 { get; set; }
        public string AuxCounsellor2 { get; set; }
        public string PrayerOpen { get; set; }        
        /// <summary>
        /// Six talk slots, created by the constructor. GenericHistory fills slot 0 (Treasures), the
        /// name of slot 1 (Gems), and slots 3 to 5 (Living items 1 to 3).
        /// </summary>
        public List<MSAHistoryItemTalk> TalkItems { get; set; }
        public bool HasTeachingItem { get; set; }
        /// <summary>
        /// One entry per class, so index 0 is class 1 and index 2 is class 3.
        /// </summary>
        public List<string> Teaching { get; set; }
        /// <summary>
        /// Five entries. Index 0 is the Bible reading and indexes 1 to 4 are student items 1 to 4.
        /// </summary>
        public List<string> StudentItemStudyNumbers { get; set; }
        /// <summary>
        /// Five entries laid out like StudentItemStudyNumbers. GenericHistory writes only indexes 1
        /// to 4, so index 0 keeps its empty default.
        /// </summary>
        public List<string> StudentItemDescriptions { get; set; }//empty by default
        /// <summary>
        /// Indexed as StudentItems[class][item], with class 0 to 2. Item 0 is the Bible reading and
        /// items 1 to 4 are the student items, so StudentItems[1][3] is student item 3 in class 2.
        /// </summary>
        public List<MSAHistoryItemStudent>[] StudentItems { get; set; }
        //LivingStonesArea
        public string CBSConductor { get; set; }
        public string CBSReader { get; set; }
        public string PrayerClose { get; set; }
        //WEEKEND
        public MSAWeekendMeeting WeekendMeeting { get; set; }

        /// <summary>
        /// Pre-sizes every collection. GenericHistory writes by fixed index into these lists, so a
        /// shorter list would make its setters throw ArgumentOutOfRangeException.
        /// </summary>
        public MSAHistoryWeek()
        {
            TalkItems = Enumerable.Range(1, 6).Select(x => new MSAHistoryItemTalk()).ToList();
            Teaching = Enumerable.Range(1, 3).Select(x => string.Empty).ToList();
            StudentItemStudyNumbers = Enumerable.Range(1, 5).Select(x => string.Empty).ToList();
            StudentItemDescriptions = Enumerable.Range(1, 5).Select(x => string.Empty).ToList();
            // Each Select builds new MSAHistoryItemStudent objects. The three classes and their
            // five slots are therefore fifteen separate instances, and filling one slot never
            // changes another.
            StudentItems = new List<MSAHistoryItemStudent>[]{ Enumerable.Range(1, 5).Select(x => new MSAHistoryItemStudent()).ToList(),
                                                                Enumerable.Range(1, 5).Select(x => new MSAHistoryItemStudent()).ToList(),
                                                                Enumerable.Range(1, 5).Select(x => new MSAHistoryItemStudent()).ToList() };
            // Created here so that the weekend columns in GenericHistory can write through it
            // without a null reference.
            WeekendMeeting = new MSAWeekendMeeting();
        }

        /// <summary>
        /// ToShortDateString follows the current culture, so the same week can print differently on
        /// different machines.
        /// </summary>
        public override string ToString()
        {
            return Week.ToShortDateString();
        }
    }

    /// <summary>
    /// A set of text properties with no logic of its own. Every value is null until it is assigned.
    /// </summary>
    internal class MSATranslations
    {
        public string BibleReading { get; set; }
        public string BibleReadingMain { get; set; }
        public string BibleReadingAux { get; set; }
        public string InitialCall { get; set; }
        public string InitialCallMain { get; set; }
        public string InitialCallAux { get; set; }
        public string ReturnVisit { get; set; }
        public string ReturnVisitMain { get; set; }
        public string ReturnVisitAux { get; set; }
        public string BibleStudy { get; set; }
        public string BibleStudyMain { get; set; }
        public string BibleStudyAux { get; set; }
        public string Talk { get; set; }
        public string TalkMain { get; set; }
        public string TalkAux { get; set; }
        public string Assistant { get; set; }
        public string SampleConversation { get; set; }
        public string InitialCallVideo { get; set; }
        public string ReturnVisitVideo { get; set; }
        public string Video { get; set; }
        public string Presentations { get; set; }
        public string SpiritualGems { get; set; }
        public string Discuss { get; set; }
        public string DiscussDemos { get; set; }
        public string DiscussDemosInterviews { get; set; }
        public string DiscussInterviews { get; set; }
        public string DiscussVideo { get; set; }
        public string DiscussVideos { get; set; }
        public string QuestionAnswer { get; set; }
        public string QuestionAnswerDemos { get; set; }
        public string QuestionAnswerDemosInterviews { get; set; }
        public string QuestionAnswerInterviews { get; set; }
        public string TalkDemos { get; set; }
        public string TalkDemosInterviews { get; set; }
        public string TalkInterviews { get; set; }
        public string TalkVideo { get; set; }
        public string TalkVideos { get; set; }
    }

    /// <summary>
    /// The weekend meeting's roles and talk details, all as strings. There is no constructor, so
    /// each field is null unless a column or caller sets it.
    /// </summary>
    public class MSAWeekendMeeting
    {
        public string Chairman { get; set; }        
        public string PrayerOpen { get; set; }
        public string PrayerClose { get; set; }
        //Live online attenders
        public string Host { get; set; }
        public string Cohost { get; set; }
        public string ZoomAttendant { get; set; }
        //Public Talk
        public string PublicTalkSpeaker { get; set; }        
        public string PublicTalkTheme { get; set; }
        public string PublicTalkNumber { get; set; }
        public string PublicTalkHospitality { get; set; }
        //WT Study
        public string WTConductor { get; set; }
        public string WTReader { get; set; }
        public string WTBibleVersesReader { get; set; }
        public string Interpreter { get; set; }
        public string AwaySpeaker1 { get; set; }
        public string AwaySpeaker2 { get; set; }        
        //MISC
        public string Miscellaneous { get; set; }
    }
}

namespace MSATools.Importers.Generic
{
    /// <summary>
    /// One row of a generic schedule history file, mapped onto a week's data.
    /// </summary>
    public class GenericHistory
    {
        /// <summary>
        /// Keeps the wrapped week out of CsvHelper's column mapping. Every bound property below
        /// reads and writes through this field.
        /// </summary>
        [Ignore]
        public MSAHistoryWeek HistoryWeek;

        /// <summary>
        /// The first column, headed Week. Both patterns are tried, so "05/03/2021" matches the
        /// first and "5/03/2021" matches the second. The month must always have two digits and the
        /// year four.
        /// </summary>
        [Index(0)]
        [Name("Week")]
        [Format("dd/MM/yyyy", "d/MM/yyyy")]
        public System.DateTime Date
        {
            // Goes through HistoryWeek, so this only works once the constructor has created it.
            get { return HistoryWeek.Week; }
            set { HistoryWeek.Week = value; }
        }

        /// <summary>
        /// Accepts Y or N in either case. Unlike most columns, this flag is stored on the row
        /// object itself and not copied into HistoryWeek.
        /// </summary>
        [Index(1)]
        [BooleanTrueValues("Y", "y")]
        [BooleanFalseValues("N", "n")]
        public bool MidweekMeeting {get; set;}

        /// <summary>
        /// Also kept only on this row. HistoryWeek.WeekendMeeting is an object, not this flag, and
        /// this flag does not set HistoryWeek.Meeting.
        /// </summary>
        [Index(2)]
        [BooleanTrueValues("Y", "y")]
        [BooleanFalseValues("N", "n")]
        public bool WeekendMeeting {get; set;}

        /// <summary>
        /// CsvHelper converts this column's text to an int before the setter stores it on the week.
        /// </summary>
        [Index(3)]
        public int NumClasses
        {
            get { return HistoryWeek.NumClasses; }
            set { HistoryWeek.NumClasses = value; }
        }

        /// <summary>
        /// Columns 4 to 10 are copied one to one onto the midweek role fields of the week.
        /// </summary>
        [Index(4)]
        public string Host
        {
            get { return HistoryWeek.Host; }
            set { HistoryWeek.Host = value; }
        }

        [Index(5)]
        public string Cohost
        {
            get { return HistoryWeek.Cohost; }
            set { HistoryWeek.Cohost = value; }
        }

        [Index(6)]
        public string ZoomAttendant
        {
            get { return HistoryWeek.ZoomAttendant; }
            set { HistoryWeek.ZoomAttendant = value; }
        }

        [Index(7)]
        public string Chairman
        {
            get { return HistoryWeek.Chairman; }
            set { HistoryWeek.Chairman = value; }
        }

        [Index(8)]
        public string AuxCounsellor1
        {
            get { return HistoryWeek.AuxCounsellor1; }
            set { HistoryWeek.AuxCounsellor1 = value; }
        }

        [Index(9)]
        public string AuxCounsellor2
        {
            get { return HistoryWeek.AuxCounsellor2; }
            set { HistoryWeek.AuxCounsellor2 = value; }
        }

        [Index(10)]
        public string PrayerOpen
        {
            get { return HistoryWeek.PrayerOpen; }
            set { HistoryWeek.PrayerOpen = value; }
        }

        /// <summary>
        /// Columns 11 to 13 fill name, theme and method of talk slot 0.
        /// </summary>
        [Index(11)]
        public string Treasures_Name
        {
            get { return HistoryWeek.TalkItems[0].Name; }
            set { HistoryWeek.TalkItems[0].Name = value; }
        }

        [Index(12)]
        public string Treasures_Theme
        {
            get { return HistoryWeek.TalkItems[0].Theme; }
            set { HistoryWeek.TalkItems[0].Theme = value; }
        }

        [Index(13)]
        public string Treasures_Method
        {
            get { return HistoryWeek.TalkItems[0].Method; }
            set { HistoryWeek.TalkItems[0].Method = value; }
        }

        /// <summary>
        /// Only the name is mapped for slot 1, so that slot's Theme and Method stay null.
        /// </summary>
        [Index(14)]
        public string Gems_Name
        {
            get { return HistoryWeek.TalkItems[1].Name; }
            set { HistoryWeek.TalkItems[1].Name = value; }
        }

        /// <summary>
        /// Accepts Y or N in either case, like the meeting flags, but this one is stored on the
        /// week as HasTeachingItem.
        /// </summary>
        [Index(15)]
        [BooleanTrueValues("Y", "y")]
        [BooleanFalseValues("N", "n")]
        public bool Teaching
        {
            get { return HistoryWeek.HasTeachingItem; }
            set { HistoryWeek.HasTeachingItem = value; }
        }

        /// <summary>
        /// Columns 16 to 18 fill Teaching[0] to Teaching[2], one per class.
        /// </summary>
        [Index(16)]
        public string Teaching_Class1_Name
        {
            get { return HistoryWeek.Teaching[0]; }
            set { HistoryWeek.Teaching[0] = value; }
        }

        [Index(17)]
        public string Teaching_Class2_Name
        {
            get { return HistoryWeek.Teaching[1]; }
            set { HistoryWeek.Teaching[1] = value; }
        }

        [Index(18)]
        public string Teaching_Class3_Name
        {
            get { return HistoryWeek.Teaching[2]; }
            set { HistoryWeek.Teaching[2] = value; }
        }

        /// <summary>
        /// Columns 19 to 23 fill StudentItemStudyNumbers[0] to [4]: the Bible reading first, then
        /// student items 1 to 4.
        /// </summary>
        [Index(19)]
        public string BibleReading_Study
        {
            get { return HistoryWeek.StudentItemStudyNumbers[0]; }
            set { HistoryWeek.StudentItemStudyNumbers[0] = value; }
        }

        [Index(20)]
        public string StudentItem1_Study
        {
            get { return HistoryWeek.StudentItemStudyNumbers[1]; }
            set { HistoryWeek.StudentItemStudyNumbers[1] = value; }
        }

        [Index(21)]
        public string StudentItem2_Study
        {
            get { return HistoryWeek.StudentItemStudyNumbers[2]; }
            set { HistoryWeek.StudentItemStudyNumbers[2] = value; }
        }

        [Index(22)]
        public string StudentItem3_Study
        {
            get { return HistoryWeek.StudentItemStudyNumbers[3]; }
            set { HistoryWeek.StudentItemStudyNumbers[3] = value; }
        }

        [Index(23)]
        public string StudentItem4_Study
        {
            get { return HistoryWeek.StudentItemStudyNumbers[4]; }
            set { HistoryWeek.StudentItemStudyNumbers[4] = value; }
        }

        /// <summary>
        /// Descriptions start at student item 1, so column 24 maps to index 1 and column 27 to
        /// index 4. Index 0 is left as it was.
        /// </summary>
        [Index(24)]
        public string StudentItem1_Description
        {
            get { return HistoryWeek.StudentItemDescriptions[1]; }
            set { HistoryWeek.StudentItemDescriptions[1] = value; }
        }

        [Index(25)]
        public string StudentItem2_Description
        {
            get { return HistoryWeek.StudentItemDescriptions[2]; }
            set { HistoryWeek.StudentItemDescriptions[2] = value; }
        }

        [Index(26)]
        public string StudentItem3_Description
        {
            get { return HistoryWeek.StudentItemDescriptions[3]; }
            set { HistoryWeek.StudentItemDescriptions[3] = value; }
        }

        [Index(27)]
        public string StudentItem4_Description
        {
            get { return HistoryWeek.StudentItemDescriptions[4]; }
            set { HistoryWeek.StudentItemDescriptions[4] = value; }
        }

        /// <summary>
        /// Columns 28 to 30 give the Bible reader of classes 1 to 3. Each goes into item 0 of that
        /// class's list, and Assistant stays empty for these.
        /// </summary>
        [Index(28)]
        public string BibleReading_Class1_Name
        {
            get { return HistoryWeek.StudentItems[0][0].Name; }
            set { HistoryWeek.StudentItems[0][0].Name = value; }
        }

        [Index(29)]
        public string BibleReading_Class2_Name
        {
            get { return HistoryWeek.StudentItems[1][0].Name; }
            set { HistoryWeek.StudentItems[1][0].Name = value; }
        }

        [Index(30)]
        public string BibleReading_Class3_Name
        {
            get { return HistoryWeek.StudentItems[2][0].Name; }
            set { HistoryWeek.StudentItems[2][0].Name = value; }
        }

        /// <summary>
        /// Columns 31 to 54 run through classes 1 to 3, giving student items 1 to 4 in each as a
        /// name and assistant pair. Column = 31 + 8*(class-1) + 2*(item-1), plus 1 for the
        /// assistant. For example, class 2, item 3, assistant gives 31+8+4+1 = 44, which is
        /// StudentItems[1][3].Assistant.
        /// </summary>
        [Index(31)]
        public string StudentItem1_Class1_Name
        {
            get { return HistoryWeek.StudentItems[0][1].Name; }
            set { HistoryWeek.StudentItems[0][1].Name = value; }
        }

        [Index(32)]
        public string StudentItem1_Class1_Assistant
        {
            get { return HistoryWeek.StudentItems[0][1].Assistant; }
            set { HistoryWeek.StudentItems[0][1].Assistant = value; }
        }

        [Index(33)]
        public string StudentItem2_Class1_Name
        {
            get { return HistoryWeek.StudentItems[0][2].Name; }
            set { HistoryWeek.StudentItems[0][2].Name = value; }
        }

        [Index(34)]
        public string StudentItem2_Class1_Assistant
        {
            get { return HistoryWeek.StudentItems[0][2].Assistant; }
            set { HistoryWeek.StudentItems[0][2].Assistant = value; }
        }

        [Index(35)]
        public string StudentItem3_Class1_Name
        {
            get { return HistoryWeek.StudentItems[0][3].Name; }
            set { HistoryWeek.StudentItems[0][3].Name = value; }
        }

        [Index(36)]
        public string StudentItem3_Class1_Assistant
        {
            get { return HistoryWeek.StudentItems[0][3].Assistant; }
            set { HistoryWeek.StudentItems[0][3].Assistant = value; }
        }

        [Index(37)]
        public string StudentItem4_Class1_Name
        {
            get { return HistoryWeek.StudentItems[0][4].Name; }
            set { HistoryWeek.StudentItems[0][4].Name = value; }
        }

        [Index(38)]
        public string StudentItem4_Class1_Assistant
        {
            get { return HistoryWeek.StudentItems[0][4].Assistant; }
            set { HistoryWeek.StudentItems[0][4].Assistant = value; }
        }

        [Index(39)]
        public string StudentItem1_Class2_Name
        {
            get { return HistoryWeek.StudentItems[1][1].Name; }
            set { HistoryWeek.StudentItems[1][1].Name = value; }
        }

        [Index(40)]
        public string StudentItem1_Class2_Assistant
        {
            get { return HistoryWeek.StudentItems[1][1].Assistant; }
            set { HistoryWeek.StudentItems[1][1].Assistant = value; }
        }

        [Index(41)]
        public string StudentItem2_Class2_Name
        {
            get { return HistoryWeek.StudentItems[1][2].Name; }
            set { HistoryWeek.StudentItems[1][2].Name = value; }
        }

        [Index(42)]
        public string StudentItem2_Class2_Assistant
        {
            get { return HistoryWeek.StudentItems[1][2].Assistant; }
            set { HistoryWeek.StudentItems[1][2].Assistant = value; }
        }

        [Index(43)]
        public string StudentItem3_Class2_Name
        {
            get { return HistoryWeek.StudentItems[1][3].Name; }
            set { HistoryWeek.StudentItems[1][3].Name = value; }
        }

        [Index(44)]
        public string StudentItem3_Class2_Assistant
        {
            get { return HistoryWeek.StudentItems[1][3].Assistant; }
            set { HistoryWeek.StudentItems[1][3].Assistant = value; }
        }

        [Index(45)]
        public string StudentItem4_Class2_Name
        {
            get { return HistoryWeek.StudentItems[1][4].Name; }
            set { HistoryWeek.StudentItems[1][4].Name = value; }
        }

        [Index(46)]
        public string StudentItem4_Class2_Assistant
        {
            get { return HistoryWeek.StudentItems[1][4].Assistant; }
            set { HistoryWeek.StudentItems[1][4].Assistant = value; }
        }

        [Index(47)]
        public string StudentItem1_Class3_Name
        {
            get { return HistoryWeek.StudentItems[2][1].Name; }
            set { HistoryWeek.StudentItems[2][1].Name = value; }
        }

        [Index(48)]
        public string StudentItem1_Class3_Assistant
        {
            get { return HistoryWeek.StudentItems[2][1].Assistant; }
            set { HistoryWeek.StudentItems[2][1].Assistant = value; }
        }

        [Index(49)]
        public string StudentItem2_Class3_Name
        {
            get { return HistoryWeek.StudentItems[2][2].Name; }
            set { HistoryWeek.StudentItems[2][2].Name = value; }
        }

        [Index(50)]
        public string StudentItem2_Class3_Assistant
        {
            get { return HistoryWeek.StudentItems[2][2].Assistant; }
            set { HistoryWeek.StudentItems[2][2].Assistant = value; }
        }

        [Index(51)]
        public string StudentItem3_Class3_Name
        {
            get { return HistoryWeek.StudentItems[2][3].Name; }
            set { HistoryWeek.StudentItems[2][3].Name = value; }
        }

        [Index(52)]
        public string StudentItem3_Class3_Assistant
        {
            get { return HistoryWeek.StudentItems[2][3].Assistant; }
            set { HistoryWeek.StudentItems[2][3].Assistant = value; }
        }

        [Index(53)]
        public string StudentItem4_Class3_Name
        {
            get { return HistoryWeek.StudentItems[2][4].Name; }
            set { HistoryWeek.StudentItems[2][4].Name = value; }
        }

        [Index(54)]
        public string StudentItem4_Class3_Assistant
        {
            get { return HistoryWeek.StudentItems[2][4].Assistant; }
            set { HistoryWeek.StudentItems[2][4].Assistant = value; }
        }

        /// <summary>
        /// Columns 55 to 63 fill Living items 1 to 3 into talk slots 3 to 5, in name, theme, method
        /// order. Column = 55 + 3*(n-1) + field, so Living3_Method is 55+6+2 = 63, held in
        /// TalkItems[5].
        /// </summary>
        [Index(55)]
        public string Living1_Name
        {
            get { return HistoryWeek.TalkItems[3].Name; }
            set { HistoryWeek.TalkItems[3].Name = value; }
        }

        [Index(56)]
        public string Living1_Theme
        {
            get { return HistoryWeek.TalkItems[3].Theme; }
            set { HistoryWeek.TalkItems[3].Theme = value; }
        }

        [Index(57)]
        public string Living1_Method
        {
            get { return HistoryWeek.TalkItems[3].Method; }
            set { HistoryWeek.TalkItems[3].Method = value; }
        }

        [Index(58)]
        public string Living2_Name
        {
            get { return HistoryWeek.TalkItems[4].Name; }
            set { HistoryWeek.TalkItems[4].Name = value; }
        }

        [Index(59)]
        public string Living2_Theme
        {
            get { return HistoryWeek.TalkItems[4].Theme; }
            set { HistoryWeek.TalkItems[4].Theme = value; }
        }

        [Index(60)]
        public string Living2_Method
        {
            get { return HistoryWeek.TalkItems[4].Method; }
            set { HistoryWeek.TalkItems[4].Method = value; }
        }

        [Index(61)]
        public string Living3_Name
        {
            get { return HistoryWeek.TalkItems[5].Name; }
            set { HistoryWeek.TalkItems[5].Name = value; }
        }

        [Index(62)]
        public string Living3_Theme
        {
            get { return HistoryWeek.TalkItems[5].Theme; }
            set { HistoryWeek.TalkItems[5].Theme = value; }
        }

        [Index(63)]
        public string Living3_Method
        {
            get { return HistoryWeek.TalkItems[5].Method; }
            set { HistoryWeek.TalkItems[5].Method = value; }
        }

        /// <summary>
        /// Columns 64 to 66 close the midweek part and store straight onto the week.
        /// </summary>
        [Index(64)]
        public string CBS_Conductor
        {
            get { return HistoryWeek.CBSConductor; }
            set { HistoryWeek.CBSConductor = value; }
        }

        [Index(65)]
        public string CBS_Reader
        {
            get { return HistoryWeek.CBSReader; }
            set { HistoryWeek.CBSReader = value; }
        }

        [Index(66)]
        public string PrayerClose
        {
            get { return HistoryWeek.PrayerClose; }
            set { HistoryWeek.PrayerClose = value; }
        }

        //WEEKEND
        [Index(67)]
        public string Weekend_Host
        {
            // Columns 67 to 83 write into HistoryWeek.WeekendMeeting. They follow file order, not
            // the order the fields are declared in MSAWeekendMeeting.
            get { return HistoryWeek.WeekendMeeting.Host; }
            set { HistoryWeek.WeekendMeeting.Host = value; }
        }

        [Index(68)]
        public string Weekend_Cohost
        {
            get { return HistoryWeek.WeekendMeeting.Cohost; }
            set { HistoryWeek.WeekendMeeting.Cohost = value; }
        }

        [Index(69)]
        public string Weekend_ZoomAttendant
        {
            get { return HistoryWeek.WeekendMeeting.ZoomAttendant; }
            set { HistoryWeek.WeekendMeeting.ZoomAttendant = value; }
        }

        [Index(70)]
        public string Weekend_Chairman
        {
            get { return HistoryWeek.WeekendMeeting.Chairman; }
            set { HistoryWeek.WeekendMeeting.Chairman = value; }
        }

        [Index(71)]
        public string Weekend_PrayerOpen
        {
            get { return HistoryWeek.WeekendMeeting.PrayerOpen; }
            set { HistoryWeek.WeekendMeeting.PrayerOpen = value; }
        }

        [Index(72)]
        public string Weekend_PT_Speaker
        {
            get { return HistoryWeek.WeekendMeeting.PublicTalkSpeaker; }
            set { HistoryWeek.WeekendMeeting.PublicTalkSpeaker = value; }
        }

        [Index(73)]
        public string Weekend_PT_Theme
        {
            get { return HistoryWeek.WeekendMeeting.PublicTalkTheme; }
            set { HistoryWeek.WeekendMeeting.PublicTalkTheme = value; }
        }

        [Index(74)]
        public string Weekend_PT_Number
        {
            get { return HistoryWeek.WeekendMeeting.PublicTalkNumber; }
            set { HistoryWeek.WeekendMeeting.PublicTalkNumber = value; }
        }

        [Index(75)]
        public string Weekend_PT_Hospitality
        {
            get { return HistoryWeek.WeekendMeeting.PublicTalkHospitality; }
            set { HistoryWeek.WeekendMeeting.PublicTalkHospitality = value; }
        }

        /// <summary>
        /// Column 76 sits among the public talk columns, but it stores into the Interpreter field
        /// of MSAWeekendMeeting.
        /// </summary>
        [Index(76)]
        public string Weekend_PT_Interpreter
        {
            get { return HistoryWeek.WeekendMeeting.Interpreter; }
            set { HistoryWeek.WeekendMeeting.Interpreter = value; }
        }

        /// <summary>
        /// Columns 77 and 78 fill the two away speaker fields.
        /// </summary>
        [Index(77)]
        public string Weekend_AT1_Name
        {
            get { return HistoryWeek.WeekendMeeting.AwaySpeaker1; }
            set { HistoryWeek.WeekendMeeting.AwaySpeaker1 = value; }
        }

        [Index(78)]
        public string Weekend_AT2_Name
        {
            get { return HistoryWeek.WeekendMeeting.AwaySpeaker2; }
            set { HistoryWeek.WeekendMeeting.AwaySpeaker2 = value; }
        }

        /// <summary>
        /// Columns 79 to 81 give the study's conductor, reader and Bible verses reader.
        /// </summary>
        [Index(79)]
        public string Weekend_WT_Conductor
        {
            get { return HistoryWeek.WeekendMeeting.WTConductor; }
            set { HistoryWeek.WeekendMeeting.WTConductor = value; }
        }

        [Index(80)]
        public string Weekend_WT_Reader
        {
            get { return HistoryWeek.WeekendMeeting.WTReader; }
            set { HistoryWeek.WeekendMeeting.WTReader = value; }
        }

        [Index(81)]
        public string Weekend_WT_BibleVersesReader
        {
            get { return HistoryWeek.WeekendMeeting.WTBibleVersesReader; }
            set { HistoryWeek.WeekendMeeting.WTBibleVersesReader = value; }
        }

        [Index(82)]
        public string Weekend_PrayerClose
        {
            get { return HistoryWeek.WeekendMeeting.PrayerClose; }
            set { HistoryWeek.WeekendMeeting.PrayerClose = value; }
        }

        /// <summary>
        /// Column 83 is the last bound column and takes free text as it stands.
        /// </summary>
        [Index(83)]
        public string Weekend_Misc
        {
            get { return HistoryWeek.WeekendMeeting.Miscellaneous; }
            set { HistoryWeek.WeekendMeeting.Miscellaneous = value; }
        }

        /// <summary>
        /// A derived value with no setter. Ignore stops CsvHelper from looking for a column for it.
        /// </summary>
        [Ignore]
        public bool Meeting
        {
            // True if either flag from columns 1 and 2 is set. For example, N for midweek and Y
            // for weekend gives true, and only N and N gives false.
            get { return MidweekMeeting || WeekendMeeting; }
        }

        /// <summary>
        /// CsvHelper calls this before it assigns any column. Creating the week here is what lets
        /// the first setter, Date, run without a NullReferenceException.
        /// </summary>
        public GenericHistory() : base()
        {
            // Each row gets its own MSAHistoryWeek, so records parsed from different lines never
            // share lists or slot objects.
            HistoryWeek = new MSAHistoryWeek();
        }       
    }
}
