/*
 * Writes meeting data into a Microsoft Graph calendar through GraphHelper. InitializeGraph must
 * run first to sign the user in. BuildUserCalenderListAsync reads the user's calendars into
 * CalendarInfo and saves them as XML at the configured path. The two AddEventsToCalendarAsync
 * overloads walk midweek weeks or assignment meetings and decide which items become events. They
 * pass each item to an AddEventToCalendarAsync overload, which turns it into a Graph Event with
 * local-time start and end, reminder, location and privacy. The first failed event stops the walk
 * and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

using Azure.Identity;

using NLog;

using Microsoft.Graph.Models;

using MSATools.Graph;
using MSATools.XMLData.CalendarData;
using MSATools.XMLData.Event;
using MSATools.XMLData.MWB;
using MSATools.XMLData.MWB.SpecialEvent;
using MSATools.XMLData.Settings;
using MSATools.XMLData.SRR;

namespace MSATools.Graph;

using Event = Microsoft.Graph.Models.Event;

class Outlook
{
    /// <summary>
    /// Filled by BuildUserCalenderListAsync and written out whole by SaveCalendarInfo; nothing here
    /// clears it between calls on the same instance.
    /// </summary>
    private readonly CalendarInfo _CalendarInfo = new();

    private static readonly Logger _Logger = LogManager.GetCurrentClassLogger();

    #region Constructors
    public Outlook()
	{
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Throws ArgumentNullException on null settings. The callback handles the sign-in prompt: it
    /// copies the user code to the clipboard and opens the verification page so the code can be
    /// pasted there. It then returns a completed task so sign-in can go on waiting for the user.
    /// </summary>
    public static async Task InitializeGraph(GraphSettings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException(nameof(settings));
        }

        await Graph.GraphHelper.InitializeGraphForUserAuth(settings, (info, cancel) =>
        {
            WindowsClipboard.SetText(info.UserCode);
            Program.OpenUrl(info.VerificationUri.ToString());
            return Task.FromResult(0);
        });
    }

    /// <summary>
    /// Starts from BuildingCalendarList and moves to NoError only once the list is saved. A null
    /// response or a failed save returns BuildingCalendarList, and a thrown exception returns
    /// Exception. Calendars with a null name or id are skipped.
    /// </summary>
    public async Task<ErrorCode> BuildUserCalenderListAsync()
    {
        ErrorCode error = ErrorCode.BuildingCalendarList;

        try
        {
            // Get user's calendars
            CalendarCollectionResponse? calendars = await Graph.GraphHelper.BuildCalendarsList();

            if (calendars == null)
            {
                _Logger.Error("Calendars list variable is null");
                Console.WriteLine("BuildCalendarsList: See error log.");
                return error;
            }

            if (calendars.Value != null)
            {
                foreach (Calendar calendar in calendars.Value)
                {
                    if (calendar != null)
                    {
                        if (calendar.Name != null && calendar.Id != null)
                        {
                            _CalendarInfo.AddCalendarEntry(calendar.Name, calendar.Id);
                        }
                    }
                }
            }
            
            if (SaveCalendarInfo())
            {
                error = ErrorCode.NoError;
            }
        }
        catch (Exception e)
        {
            _Logger.Error(e);
            Console.WriteLine("BuildCalendarsList: See error log.");
            error = ErrorCode.Exception;
        }

        return error;
    }

    public static async Task<bool> DeleteCalendarEventsAsync(SettingsBase oSettings)
    {
        return await Graph.GraphHelper.DeleteCalendarEvents(oSettings);
    }

    /// <summary>
    /// Refuses settings whose CalendarEntryType is not CLM_MidweekMeeting. For each week it adds up
    /// to three events in order: a midweek item (a midweek memorial, or the week itself), then the
    /// Bethel talk, then a weekend memorial or the weekend meeting. The first failure returns
    /// false, and events already added stay in the calendar.
    /// </summary>
    public static async Task<bool> AddEventsToCalendarAsync(MWBCalendarData oData)
    {
        if (oData.SettingsMWB.CalendarEntryType != "CLM_MidweekMeeting")
        {
            _Logger.Error("AddEventsToCalendar: CalendarEntryType is not set to CLM_MidweekMeeting.");
            Console.WriteLine("AddEventsToCalendar: See error log.");
            return false;
        }

        try
        {
            foreach (EventWeek oWeek in oData.Weeks)
            {
                // Cleared only for a midweek all-day event when special events are excluded; it
                // then also suppresses the weekend meeting for that week.
                bool bProcessWeekendEvent = true;
                
                // A midweek memorial replaces the week's own midweek event. When special events
                // are excluded, nothing is added for the midweek, because the else branch is not
                // reached.
                if (oWeek.Memorial && oWeek.MidweekEvent)
                {
                    if (!oData.SettingsMWB.ExcludeSpecialEvents)
                    {
                        // Each sub-event gets its Week set just before it is added, here and
                        // below.
                        oWeek.MemorialInfo.Week = oWeek;
                        if (!await AddEventToCalendarAsync(oWeek.MemorialInfo, oData.SettingsMWB))
                        {
                            Console.WriteLine("AddEventsToCalendar: See error log.");
                            return false;
                        }
                    }
                }                
                else if (oWeek.IsNormalMeeting() || oWeek.BethelSpeakerServiceTalk || oWeek.CircuitVisit
                    || oWeek.RegionalConventionConference || oWeek.EventAllDay)
                {
                    bool bInclude = true;

                    // A midweek all-day event is dropped when special events are excluded. An
                    // all-day event that is not midweek is left for the weekend section below.
                    if (oWeek.EventAllDay && oWeek.MidweekEvent && oData.SettingsMWB.ExcludeSpecialEvents)
                    {
                        bInclude = false;
                        bProcessWeekendEvent = false;
                    }
                    else if (oWeek.EventAllDay && !oWeek.MidweekEvent)
                    {
                        bInclude = false;
                    }

                    if (bInclude)
                    {
                        if (!await AddEventToCalendarAsync(oWeek, oData.SettingsMWB))
                        {
                            Console.WriteLine("AddEventsToCalendar: See error log.");
                            return false;
                        }
                    }
                }

                // Added whenever the flag is set, regardless of ExcludeSpecialEvents and of the
                // midweek branch above.
                if (oWeek.BethelSpeakerServiceTalk)
                {
                    oWeek.BethelSpeakerServiceTalkInfo.Week = oWeek;
                    if (!await AddEventToCalendarAsync(oWeek.BethelSpeakerServiceTalkInfo, oData.SettingsMWB))
                    {
                        Console.WriteLine("AddEventsToCalendar: See error log.");
                        return false;
                    }
                }

                // Example: SpecialEvent and EventAllDay are true, MidweekEvent is false, there is
                // no memorial, videoconference or circuit visit, and ExcludeSpecialEvents is
                // false. The midweek branch skips the week, and the chain below reaches the
                // all-day test, so only the weekend meeting is added. With ExcludeSpecialEvents
                // true, every test fails and nothing is added for that week.
                if (bProcessWeekendEvent)
                {
                    bool bCreateWeekendEvent = false;

                    // In a special week the first matching test wins. The videoconference and
                    // circuit visit cases add the weekend meeting even when
                    // WeekendMeeting.Included is false.
                    if (oWeek.SpecialEvent)
                    {
                        if (oWeek.Memorial && !oWeek.MidweekEvent && !oData.SettingsMWB.ExcludeSpecialEvents)
                        {
                            oWeek.MemorialInfo.Week = oWeek;
                            if (!await AddEventToCalendarAsync(oWeek.MemorialInfo, oData.SettingsMWB))
                            {
                                Console.WriteLine("AddEventsToCalendar: See error log.");
                                return false;
                            }
                        }
                        else if (oWeek.WeekendMeeting.VideoconferenceEvent)
                        {
                            bCreateWeekendEvent = true;
                        }
                        else if (oWeek.CircuitVisit)
                        {
                            bCreateWeekendEvent = true;
                        }
                        else if (oWeek.EventAllDay && !oWeek.MidweekEvent && !oData.SettingsMWB.ExcludeSpecialEvents)
                        {
                            bCreateWeekendEvent = true;
                        }
                        else if (oWeek.MidweekEvent && oWeek.WeekendMeeting.Included)
                        {
                            bCreateWeekendEvent = true;
                        }
                        else if (oWeek.BethelSpeakerServiceTalk && oWeek.WeekendMeeting.Included)
                        {
                            bCreateWeekendEvent = true;
                        }
                    }
                    else if (oWeek.WeekendMeeting.Included)
                    {
                        bCreateWeekendEvent = true;
                    }

                    if (bCreateWeekendEvent)
                    {
                        oWeek.WeekendMeeting.Week = oWeek;
                        if (!await AddEventToCalendarAsync(oWeek.WeekendMeeting, oData.SettingsMWB))
                        {
                            Console.WriteLine("AddEventsToCalendar: See error log.");
                            return false;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            _Logger.Error(e);
            Console.WriteLine("AddEventsToCalendar: See error log.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Refuses settings whose CalendarEntryType is not MSA_Assignments. Each meeting is added
    /// unless it is a special event and special events are excluded. The first failure returns
    /// false and leaves earlier events in place.
    /// </summary>
    public static async Task<bool> AddEventsToCalendarAsync(SRRCalendarData oData)
    {
        if (oData.SettingsSRR.CalendarEntryType != "MSA_Assignments")
        {
            _Logger.Error("AddEventsToCalendar: CalendarEntryType is not set to MSA_Assignments.");
            Console.WriteLine("AddEventsToCalendar: See error log.");
            return false;
        }

        try
        {
            foreach (EventMeeting oEvent in oData.Meetings)
            {
                if ((oEvent.IsSpecialEvent() && !oData.SettingsSRR.ExcludeSpecialEvents) || !oEvent.IsSpecialEvent())
                {
                    if (!await AddEventToCalendarAsync(oEvent, oData.SettingsSRR))
                    {
                        Console.WriteLine("AddEventsToCalendar: See error log.");
                        return false;
                    }
                }
            }
        }
        catch (Exception e)
        {
            _Logger.Error(e);
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Returns false without writing when no path is configured. Otherwise the whole CalendarInfo
    /// is serialised as XML, replacing any existing file. The using declaration closes the writer
    /// at method exit, which flushes the file.
    /// </summary>
    public bool SaveCalendarInfo()
    {
        if (string.IsNullOrEmpty(Program.OutlookOptions.CalendarListPath))
        {
            return false;
        }

        try
        {
            XmlSerializer xsSubmit = new(_CalendarInfo.GetType());

            using StreamWriter sw = new(Program.OutlookOptions.CalendarListPath);
            xsSubmit.Serialize(sw, _CalendarInfo);
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            Console.WriteLine("SaveCalendarInfo: See error log.");
            return false;
        }

        return true;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Overload resolution uses the argument's compile-time type, so MemorialInfo and
    /// BethelSpeakerServiceTalk values go to their own overloads below and other events come here.
    /// Only this overload handles all-day events and takes reminders from the settings for ordinary
    /// events. Any failure from the event's methods or the Graph call is logged and returns false.
    /// </summary>
    public static async Task<bool> AddEventToCalendarAsync(EventBase oEvent, SettingsBase oSettings)
    {
        try
        {
            ItemBody body = new()
            {
                Content = oEvent.GetBodyString(oSettings),
                ContentType = BodyType.Text
            };

            List<SingleValueLegacyExtendedProperty> extendedProperties = oEvent.GetExtendedProperties(oSettings);

            // Builds an ISO local time from the event date and its hours-and-minutes start, with
            // ":00" seconds appended; all-day events start at midnight. The parsed value carries
            // no offset, so the TimeZone field set to the local zone id tells Graph how to read
            // it.
            DateTime dtBodyStart = DateTime.Parse($"{oEvent.Date:yyyy-MM-dd}T" +
                $"{(oEvent.IsAllDayEvent() ? "00:00" : oEvent.GetStartTime())}:00");

            DateTimeTimeZone start = new()
            {
                DateTime = dtBodyStart.ToString("o"),
                TimeZone = TimeZoneInfo.Local.Id
            };

            DateTimeTimeZone? end;

            // Example: a meeting starting at 19:00 with a 105-minute duration ends at 20:45. An
            // all-day event runs from midnight to the next midnight.
            if (oEvent.IsAllDayEvent())
            {
                end = new DateTimeTimeZone
                {
                    DateTime = dtBodyStart.AddDays(1).ToString("o"),
                    TimeZone = TimeZoneInfo.Local.Id
                };
            }
            else
            {
                end = new DateTimeTimeZone()
                {
                    DateTime = dtBodyStart.AddMinutes(oEvent.GetEventDuration()).ToString("o"),
                    TimeZone = TimeZoneInfo.Local.Id
                };
            }

            Location location = new()
            {
                DisplayName = oEvent.GetEventLocation()
            };

            bool bReminderOn = false;
            // One hour is only a starting value; when the reminder stays off, 0 is sent as the
            // minutes.
            int iReminderMinutes = (int)ReminderMinutes.Hour1;
            
            // Special events use their own reminder flag and minutes, while ordinary events use
            // the shared settings.
            if ((oEvent.IsSpecialEvent() && oEvent.SetReminder) 
                || (!oEvent.IsSpecialEvent() && oSettings.Reminder.SetReminder))
            {                
                bReminderOn = true;

                if (oEvent.IsSpecialEvent())
                {
                    iReminderMinutes = oEvent.ReminderMinutes;
                }
                else
                {
                    iReminderMinutes = oSettings.Reminder.ReminderMinutes;
                }
            }

            // Sensitivity follows the settings flag for every event sent to the given calendar id.
            await Graph.GraphHelper.AddEventToCalendar(oSettings.CalendarID, new Event
            {
                Subject = oEvent.GetSubject(),
                Body = body,
                Start = start,
                End = end,
                IsAllDay = oEvent.IsAllDayEvent(),
                IsReminderOn = bReminderOn,
                ReminderMinutesBeforeStart = bReminderOn ? iReminderMinutes : 0,
                Location = location,
                SingleValueExtendedProperties = extendedProperties,
                Sensitivity = oSettings.SetCalendarPrivate ? Sensitivity.Private : Sensitivity.Normal
            });
        }
        catch (Exception e)
        {
            _Logger.Error(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Always timed, never all-day: the start comes from the talk's own start time and the end adds
    /// its duration. The subject is the event title.
    /// </summary>
    public static async Task<bool> AddEventToCalendarAsync(BethelSpeakerServiceTalk oEvent, SettingsBase oSettings)
    {
        try
        {
            ItemBody body = new()
            {
                Content = oEvent.GetBodyString(oSettings),
                ContentType = BodyType.Text
            };

            List<SingleValueLegacyExtendedProperty> extendedProperties = oEvent.GetExtendedProperties(oSettings);

            DateTime dtBodyStart = DateTime.Parse($"{oEvent.Date:yyyy-MM-dd}T{oEvent.GetStartTime()}:00");

            DateTimeTimeZone start = new()
            {
                DateTime = dtBodyStart.ToString("o"),
                TimeZone = TimeZoneInfo.Local.Id
            };

            DateTimeTimeZone end = new()
            {
                DateTime = dtBodyStart.AddMinutes(oEvent.GetEventDuration()).ToString("o"),
                TimeZone = TimeZoneInfo.Local.Id
            };

            Location location = new()
            {
                DisplayName = oEvent.GetEventLocation()
            };

            bool bReminderOn = false;
            int iReminderMinutes = (int)ReminderMinutes.Hour1;


            // The reminder comes only from the talk itself; when it is off, null is sent for the
            // minutes.
            if (oEvent.SetReminder)
            {
                bReminderOn = true;
                iReminderMinutes = oEvent.ReminderMinutes;
            }

            await Graph.GraphHelper.AddEventToCalendar(oSettings.CalendarID, new Event
            {
                Subject = oEvent.EventTitle,
                Body = body,
                Start = start,
                End = end,
                IsAllDay = oEvent.IsAllDayEvent(),
                IsReminderOn = bReminderOn,
                ReminderMinutesBeforeStart = bReminderOn ? iReminderMinutes : null,
                Location = location,
                SingleValueExtendedProperties = extendedProperties,
                Sensitivity = oSettings.SetCalendarPrivate ? Sensitivity.Private : Sensitivity.Normal
            });
        }
        catch (Exception e)
        {
            _Logger.Error(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Follows the same steps as the Bethel talk overload, for a memorial: the start is its own
    /// time, the end comes after its duration, and the reminder comes from its own fields.
    /// </summary>
    public static async Task<bool> AddEventToCalendarAsync(MemorialInfo oEvent, SettingsBase oSettings)
    {
        try
        {
            ItemBody body = new()
            {
                Content = oEvent.GetBodyString(oSettings),
                ContentType = BodyType.Text
            };

            List<SingleValueLegacyExtendedProperty> extendedProperties = oEvent.GetExtendedProperties(oSettings);

            DateTime dtBodyStart = DateTime.Parse($"{oEvent.Date:yyyy-MM-dd}T{oEvent.GetStartTime()}:00");

            DateTimeTimeZone start = new()
            {
                DateTime = dtBodyStart.ToString("o"),
                TimeZone = TimeZoneInfo.Local.Id
            };

            DateTimeTimeZone end = new()
            {
                DateTime = dtBodyStart.AddMinutes(oEvent.GetEventDuration()).ToString("o"),
                TimeZone = TimeZoneInfo.Local.Id
            };

            Location location = new()
            {
                DisplayName = oEvent.GetEventLocation()
            };

            bool bReminderOn = false;
            int iReminderMinutes = (int)ReminderMinutes.Hour1;


            if (oEvent.SetReminder)
            {
                bReminderOn = true;
                iReminderMinutes = oEvent.ReminderMinutes;
            }

            await Graph.GraphHelper.AddEventToCalendar(oSettings.CalendarID, new Event
            {
                Subject = oEvent.EventTitle,
                Body = body,
                Start = start,
                End = end,
                IsAllDay = oEvent.IsAllDayEvent(),
                IsReminderOn = bReminderOn,
                ReminderMinutesBeforeStart = bReminderOn ? iReminderMinutes : null,
                Location = location,
                SingleValueExtendedProperties = extendedProperties,
                Sensitivity = oSettings.SetCalendarPrivate ? Sensitivity.Private : Sensitivity.Normal
            });
        }
        catch (Exception e)
        {
            _Logger.Error(e);
            return false;
        }

        return true;
    }
    #endregion
}
