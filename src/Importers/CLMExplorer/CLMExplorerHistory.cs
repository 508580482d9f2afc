using System;
using CsvHelper.Configuration.Attributes;

namespace MSATools.Importers.CLMExplorer
{
    /// <summary>
    /// Helper to read CLMExplorer history week values
    /// </summary>
    public class CLMExplorerHistory
    {
        // Columns:                                          
        // 0 - Date                                 
        // 1 - Meeting?                                      
        // 2 - # Classes                                     
        // 3 - Chairman

        [Ignore]
        public MSAHistoryWeek HistoryWeek; // CLMEHistory


        /// <summary>
        /// HistoryWeek.Week 
        /// </summary>
        [Name("Date")]
        [Format(["dd/MM/yyyy", "d/MM/yyyy"])]
        public DateTime Date
        {
            // Every property reads and writes through HistoryWeek, so the constructor must create
            // it before CsvHelper sets any column; a null HistoryWeek would throw on the first
            // assignment.
            get => HistoryWeek.Week;
            set => HistoryWeek.Week = value;
        }

        /// <summary>
        /// HistoryWeek.Meeting 
        /// </summary>
        [Name("Meeting?")]
        [BooleanTrueValues("Y", "y")]
        [BooleanFalseValues("N", "n")]
        public bool Meeting
        {
            // CsvHelper accepts only "Y", "y", "N" and "n" for this column; any other text,
            // including an empty cell, fails conversion for the row.
            get => HistoryWeek.Meeting;
            set => HistoryWeek.Meeting = value;
        }

        /// <summary>
        /// HistoryWeek.NumClasses 
        /// </summary>
        [Name("# Classes")]
        public int Classes
        {
            // An empty or non-numeric "# Classes" cell cannot convert to int, so the record is
            // rejected instead of defaulting to zero.
            get => HistoryWeek.NumClasses;
            set => HistoryWeek.NumClasses = value;
        }
        /// <summary>
        /// HistoryWeek.Chairman 
        /// </summary>
        [Name("Chairman")]
        public string Chairman
        {
            // The header name "Chairman" must match the file exactly, because CsvHelper binds
            // columns by the Name attribute and not by position, so the column order in the
            // comment above is informational only.
            get => HistoryWeek.Chairman;
            set => HistoryWeek.Chairman = value;
        }

        /// <summary>
        /// HistoryWeek.AuxCounsellor1 
        /// </summary>
        [Name("AuxCounselor B")]
        public string AuxCounsellor1
        {
            // The column header is spelled "AuxCounselor B" while the property uses "Counsellor";
            // the attribute string is what must match the file, so keep the file's spelling there.
            get => HistoryWeek.AuxCounsellor1;
            set => HistoryWeek.AuxCounsellor1 = value;
        }

        /// <summary>
        /// HistoryWeek.AuxCounsellor2 
        /// </summary>
        [Name("AuxCounselor C")]
        public string AuxCounsellor2
        {
            // The letter suffix maps to a class: B feeds the first auxiliary counsellor and C the
            // second, since the main class A has no auxiliary counsellor column.
            get => HistoryWeek.AuxCounsellor2;
            set => HistoryWeek.AuxCounsellor2 = value;
        }

        /// <summary>
        /// HistoryWeek.PrayerOpen 
        /// </summary>
        [Name("PrayerOpen")]
        public string PrayerOpen
        {
            get => HistoryWeek.PrayerOpen;
            set => HistoryWeek.PrayerOpen = value;
        }
        /// <summary>
        /// HistoryWeek.PrayerClose 
        /// </summary>
        [Name("PrayerClose")]
        public string PrayerClose
        {
            get => HistoryWeek.PrayerClose;
            set => HistoryWeek.PrayerClose = value;
        }

        /// <summary>
        /// HistoryWeek.CBSConductor 
        /// </summary>
        [Name("CBS")]
        public string CBSConductor
        {
            // The file header "CBS" differs from the property name, so renaming the property does
            // not affect binding while changing the attribute does.
            get => HistoryWeek.CBSConductor;
            set => HistoryWeek.CBSConductor = value;
        }

        /// <summary>
        /// HistoryWeek.CBSReader 
        /// </summary>
        [Name("CBS_Read")]
        public string CBSReader
        {
            get => HistoryWeek.CBSReader;
            set => HistoryWeek.CBSReader = value;
        }


        /// <summary>
        /// First talk (item) name
        /// </summary>
        [Name("TreasuresTalk")]
        public string TreasuresTalkName 
        { 
            // TalkItems is indexed by the ITimeColIndex enum cast to int, so the array in
            // MSAHistoryWeek must already hold an element at each enum position; otherwise this
            // setter throws before Name can be assigned.
            get => HistoryWeek.TalkItems[(int)ITimeColIndex.TreasuresTalk].Name;
            set => HistoryWeek.TalkItems[(int)ITimeColIndex.TreasuresTalk].Name = value;
        }

        /// <summary>
        /// First talk (item) theme
        /// </summary>
        [Name("TreasuresTalk_Theme")]
        public string TreasuresTalkTheme { 
            // Name and Theme share one talk item, so the name and theme columns of the same talk
            // write to the same element.
            get => HistoryWeek.TalkItems[(int)ITimeColIndex.TreasuresTalk].Theme;
            set => HistoryWeek.TalkItems[(int)ITimeColIndex.TreasuresTalk].Theme = value;
        }
        /// <summary>
        /// Second talk (item) name
        /// </summary>
        [Name("TreasuresDigging")]
        public string SpiritualGemsName 
        { 
            // The file's "TreasuresDigging" column fills the SpiritualGems talk slot; only its
            // name is read, as no theme column is bound for it.
            get => HistoryWeek.TalkItems[(int)ITimeColIndex.SpiritualGems].Name;
            set => HistoryWeek.TalkItems[(int)ITimeColIndex.SpiritualGems].Name = value;
        }

        /// <summary>
        /// First Living As Christian talk name
        /// </summary>
        [Name("LivingPart1")]
        public string LivingPart1Name
        {
            // The two Living parts use separate enum positions, so each needs its own name and
            // theme columns bound here.
            get => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart1].Name;
            set => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart1].Name= value;
        }
        /// <summary>
        /// First Living As Christian talk theme
        /// </summary>
        [Name("LivingPart1_Theme")]
        public string LivingPart1Theme  
        { 
            get => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart1].Theme;
            set => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart1].Theme = value;
        }

        /// <summary>
        /// Second Living As Christian talk name
        /// </summary>
        [Name("LivingPart2")]
        public string LivingPart2Name 
        {
            get => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart2].Name;
            set => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart2].Name = value;
        }

        /// <summary>
        /// Second Living As Christian talk theme
        /// </summary>
        [Name("LivingPart2_Theme")]
        public string LivingPart2Theme 
        {
            get => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart2].Theme;
            set => HistoryWeek.TalkItems[(int)ITimeColIndex.LivingAsChristiansPart2].Theme = value;
        }

        /// <summary>
        /// First Bible Reading student name
        /// </summary>
        [Name("BibleReading_A")]
        public string BibleReadingClass1Name 
        {
            // StudentItems is indexed first by class, then by item, so suffix A means ClassI, B
            // ClassII and C ClassIII; both inner arrays must exist for each class before reading.
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.BibleReading].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.BibleReading].Name = value;
        }

        /// <summary>
        /// Second Bible Reading student name
        /// </summary>
        [Name("BibleReading_B")]
        public string BibleReadingClass2Name 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.BibleReading].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.BibleReading].Name = value;
        }

        /// <summary>
        /// Third Bible Reading student name
        /// </summary>
        [Name("BibleReading_C")]
        public string BibleReadingClass3Name 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.BibleReading].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.BibleReading].Name = value;
        }

        /// <summary>
        /// _Study_A: string   Bible Reading study number
        /// </summary>
        [Name("BibleReading_Study_A")]
        public string BibleReadingStudy 
        { 
            // Only the class A study number is read for each item and stored per item, not per
            // class, so classes B and C share the same value.
            get => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.BibleReading];
            set => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.BibleReading] = value;
        }

        /// <summary>
        /// First student item description
        /// </summary>
        [Name("Apply1_Description")]
        public string StudentItem1Description 
        {
            // Descriptions are stored once per student item and apply to every class, unlike
            // student and assistant names, which are per class.
            get => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart1];
            set => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart1] = value;
        }

        /// <summary>
        /// Second student item description
        /// </summary>
        [Name("Apply2_Description")]
        public string StudentItem2Description 
        { 
            get => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart2];
            set => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart2] = value;
        }

        /// <summary>
        /// Third student item description
        /// </summary>
        [Name("Apply3_Description")]
        public string StudentItem3Description 
        { 
            get => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart3];
            set => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart3] = value;
        }

        /// <summary>
        /// Fourth student item description
        /// </summary>
        [Name("Apply4_Description")]
        public string StudentItem4Description 
        {
            get => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart4];
            set => HistoryWeek.StudentItemDescriptions[(int)IStudentItems.StudentPart4] = value;
        }

        /// <summary>
        /// First student item Class I student name
        /// </summary>
        [Name("Apply1_A")]
        public string StudentItem1Class1StudentName 
        {
            // For the fourth student item the same pattern holds: suffix selects the class index,
            // the item number selects the IStudentItems index.
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart1].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart1].Name = value;
        }

        /// <summary>
        /// First student item Class II student name
        /// </summary>
        [Name("Apply1_B")]
        public string StudentItem1Class2StudentName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart1].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart1].Name = value;
        }

        /// <summary>
        /// First student item Class III student name
        /// </summary>
        [Name("Apply1_C")]
        public string StudentItem1Class3StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart1].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart1].Name = value;
        }

        /// <summary>
        /// First student item Class I assistant name
        /// </summary>
        [Name("Apply1_Asst_A")]
        public string StudentItem1Class1AssistantName 
        {
            // Assistant shares the element with Name, so the student and assistant of one part in
            // one class always land in the same object.
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart1].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart1].Assistant = value;
        }

        /// <summary>
        /// First student item Class II assistant name
        /// </summary>
        [Name("Apply1_Asst_B")]
        public string StudentItem1Class2AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart1].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart1].Assistant = value;
        }

        /// <summary>
        /// First student item Class III assistant name
        /// </summary>
        [Name("Apply1_Asst_C")]
        public string StudentItem1Class3AssistantName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart1].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart1].Assistant = value;
        }

        /// <summary>
        /// Second student item Class I student name
        /// </summary>
        [Name("Apply2_A")]
        public string StudentItem2Class1StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart2].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart2].Name = value;
        }

        /// <summary>
        /// Second student item Class II student name
        /// </summary>
        [Name("Apply2_B")]
        public string StudentItem2Class2StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart2].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart2].Name = value;
        }


        /// <summary>
        /// Second student item Class III student name
        /// </summary>
        [Name("Apply2_C")]
        public string StudentItem2Class3StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart2].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart2].Name = value;
        }


        /// <summary>
        /// Second student item Class I assistant name
        /// </summary>
        [Name("Apply2_Asst_A")]
        public string StudentItem2Class1AssistantName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart2].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart2].Assistant = value;
        }

        /// <summary>
        /// Second student item Class II assistant name
        /// </summary>
        [Name("Apply2_Asst_B")]
        public string StudentItem2Class2AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart2].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart2].Assistant = value;
        }

        /// <summary>
        /// Second student item Class III assistant name
        /// </summary>
        [Name("Apply2_Asst_C")]
        public string StudentItem2Class3AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart2].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart2].Assistant = value;
        }

        /// <summary>
        /// Third student item Class I student name
        /// </summary>
        [Name("Apply3_A")]
        public string StudentItem3Class1StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart3].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart3].Name = value;
        }

        /// <summary>
        /// Third student item Class II student name
        /// </summary>
        [Name("Apply3_B")]
        public string StudentItem3Class2StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart3].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart3].Name = value;
        }

        /// <summary>
        /// Third student item Class III student name
        /// </summary>
        [Name("Apply3_C")]
        public string StudentItem3Class3StudentName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart3].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart3].Name = value;
        }

        /// <summary>
        /// Third student item Class I assistant name
        /// </summary>
        [Name("Apply3_Asst_A")]  
        public string StudentItem3Class1AssistantName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart3].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart3].Assistant = value;
        }

        /// <summary>
        /// Third student item Class II assistant name
        /// </summary>
        [Name("Apply3_Asst_B")]
        public string StudentItem3Class2AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart3].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart3].Assistant = value;
        }

        /// <summary>
        /// Third student item Class III assistant name
        /// </summary>
        [Name("Apply3_Asst_C")]
        public string StudentItem3Class3AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart3].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart3].Assistant = value;
        }

        /// <summary>
        /// Fourth student item Class I student name
        /// </summary>
        [Name("Apply4_A")]
        public string StudentItem4Class1StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart4].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart4].Name = value;
        }

        /// <summary>
        /// Fourth student item Class II student name
        /// </summary>
        [Name("Apply4_B")]
        public string StudentItem4Class2StudentName 
        { 
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart4].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart4].Name = value;
        }

        /// <summary>
        /// Fourth student item Class III student name
        /// </summary>
        [Name("Apply4_C")]
        public string StudentItem4Class3StudentName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart4].Name;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart4].Name = value;
        }

        /// <summary>
        /// Fourth student item Class I assistant name
        /// </summary>
        [Name("Apply4_Asst_A")]
        public string StudentItem4Class1AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart4].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassI][(int)IStudentItems.StudentPart4].Assistant = value;
        }

        /// <summary>
        /// Fourth student item Class II assistant name
        /// </summary>
        [Name("Apply4_Asst_B")]
        public string StudentItem4Class2AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart4].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassII][(int)IStudentItems.StudentPart4].Assistant = value;
        }

        /// <summary>
        /// Fourth student item Class III assistant name
        /// </summary>
        [Name("Apply4_Asst_C")]
        public string StudentItem4Class3AssistantName 
        {
            get => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart4].Assistant;
            set => HistoryWeek.StudentItems[(int)IClassCount.ClassIII][(int)IStudentItems.StudentPart4].Assistant = value;
        }

        /// <summary>
        /// First student item study number
        /// </summary>
        [Name("Apply1_Study_A")]
        public string StudentItem1Study 
        {
            // Study numbers are kept as strings, so a blank cell stays empty instead of failing an
            // integer conversion.
            get => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart1];
            set => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart1] = value;
        }

        /// <summary>
        /// Second student item study number
        /// </summary>
        [Name("Apply2_Study_A")]
        public string StudentItem2Study 
        { 
            get => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart2];
            set => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart2] = value;
        }


        /// <summary>
        /// Third student item study number
        /// </summary>
        [Name("Apply3_Study_A")]
        public string StudentItem3Study 
        {
            get => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart3];
            set => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart3] = value;
        }

        /// <summary>
        /// Fourth student item study number
        /// </summary>
        [Name("Apply4_Study_A")]
        public string StudentItem4Study 
        { 
            get => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart4];
            set => HistoryWeek.StudentItemStudyNumbers[(int)IStudentItems.StudentPart4] = value;
        }

        /// <summary>
        /// CsvHelper calls this parameterless constructor for every row, giving each record its own
        /// MSAHistoryWeek so rows never share state.
        /// </summary>
        public CLMExplorerHistory() : base() 
        { 
            // This must run before any property setter, because every mapped property dereferences
            // HistoryWeek.
            HistoryWeek = new MSAHistoryWeek();
        }
    }
}
