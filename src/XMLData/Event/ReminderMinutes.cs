/*
 * Reminder lead times in minutes: one hour is 60 and one day is 1440.
 */
namespace MSATools.XMLData.Event
{
    internal enum ReminderMinutes
    {
        Hour1 = 60,
        Day1 = 1440,
        Days2 = 2880,
        Week1 = 10080,
        Weeks2 = 20160
    }
}
