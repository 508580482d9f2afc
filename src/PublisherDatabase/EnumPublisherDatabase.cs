/*
 * Enumerations for publisher records. Gender, Serving and Appointed hold one value each.
 * AssignmentType, WeekendAssignmentType and DefaultExcludeMode are flag sets in which each member
 * is one bit, so several combine into one value.
 */
using System;

using MSATools.PublisherDatabase.DefaultExclusions;

namespace MSATools.PublisherDatabase
{
    /// <summary>
    /// Explicit numbers keep each value fixed if members are reordered.
    /// </summary>
    public enum Gender
    {
        Male = 0,
        Female = 1
    }

    public enum Serving
    {
        UnbaptisedPublisher = 0,
        Publisher = 1,
        RegularPioneer = 2,
        Other = 3
    }

    public enum Appointed
    {
        NotAppointed = 0,
        MinisterialServant = 1,
        Elder = 2
    }

    /// <summary>
    /// Each member is a distinct bit from 1 up to 1 &lt;&lt; 22, so values fit in an int. For
    /// example, Chairman | Prayer is 8 + 64 = 72.
    /// </summary>
    [Flags]
    public enum AssignmentType
    {
        None = 0,
        Attendant = 1 << 0,
        ConductorCBS = 1 << 1,
        ReaderCBS = 1 << 2,
        Chairman = 1 << 3,
        Mike = 1 << 4,
        PlatformAttendant = 1 << 5,
        Prayer = 1 << 6,
        OCLM = 1 << 7,
        Sound = 1 << 8,
        Student = 1 << 9,
        Custom = 1 << 10,
        Demonstration = 1 << 11,
        Assistant = 1 << 12,
        Host = 1 << 13,
        CoHost = 1 << 14,
        OCLMTreasures = 1 << 15,
        OCLMGems = 1 << 16,
        OCLMLiving = 1 << 17,
        StudentBibleReading = 1 << 18,
        StudentDiscussion = 1 << 19,
        StudentTalk = 1 << 20,
        ZoomAttendant = 1 << 21,
        AuxClassCounsellor = 1 << 22
    }

    /// <summary>
    /// Bits are numbered separately from AssignmentType: Host is bit 0 here but bit 13 there, so
    /// values cannot be cast between the two.
    /// </summary>
    [Flags]
    public enum WeekendAssignmentType
    {
        None = 0,
        Host = 1 << 0,
        CoHost = 1 << 1,
        ZoomAttendant = 1 << 2,
        Chairman = 1 << 3,
        Prayer = 1 << 4,
        Conductor = 1 << 5,
        Reader = 1 << 6,
        BibleVersesReader = 1 << 7,
        Interpretor = 1 << 8,
        Hospitality = 1 << 9,
        HomeSpeaker = 1 << 10,
        AwaySpeaker = 1 << 11,
        Misc = 1 << 12
    }

    namespace DefaultExclusions
    {
        [Flags]
        public enum DefaultExcludeMode
        {
            None = 0,
            All = 1 << 0,
            Midweek = 1 << 1,
            Weekend = 1 << 2
        }
    }
}
