namespace MSATools.Importers.CLMExplorer
{
    /// <summary>
    /// Positions of the talk items in MSAHistoryWeek.TalkItems. Slot 2 holds the Presentations
    /// item, which has no CLMExplorer column.
    /// </summary>
    public enum ITimeColIndex
    {
        TreasuresTalk = 0,
        SpiritualGems = 1,
        LivingAsChristiansPart1 = 3,
        LivingAsChristiansPart2 = 4
    }

    /// <summary>
    /// Classes, as the first index of MSAHistoryWeek.StudentItems.
    /// </summary>
    public enum IClassCount
    {
        ClassI = 0,
        ClassII = 1,
        ClassIII = 2
    }

    /// <summary>
    /// Student items of a class, as the second index of MSAHistoryWeek.StudentItems and the index
    /// of its description and study-number lists.
    /// </summary>
    public enum IStudentItems
    {
        BibleReading = 0,
        StudentPart1 = 1,
        StudentPart2 = 2,
        StudentPart3 = 3,
        StudentPart4 = 4
    }
}
