/*
 * Runs the outlook command against a local Graph-style server that GraphStubServer.Create builds
 * over a copied JSON store. The program reaches it through an environment variable and reads a
 * copied sign-in record. Tests serialize MWB or SRR calendar data with XmlSerializer, publish it,
 * then read the store file back to check subjects, bodies, times and extended properties.
 * Publishing the same file twice must leave the same events, so a run replaces the events of its
 * own type. The constructor starts the server before any Run, and Dispose stops it.
 */
using System.Text.Json.Nodes;
using System.Xml.Serialization;
using GraphServer;
using Microsoft.AspNetCore.Builder;
using MSATools.XMLData.MWB;
using MSATools.XMLData.MWB.SpecialEvent;
using MSATools.XMLData.Settings;
using MSATools.XMLData.SRR;

namespace MSATools.Tests;

/// <summary>
/// The outlook verb against the stand-in Graph server, hosted on loopback for each test with its
/// own store of two calendars and the saved sign-in record.
/// </summary>
public class OutlookTests : TestBase
{
    /// <summary>
    /// Calendar id that Mwb targets and that Events reads when no other calendar is given.
    /// </summary>
    private const string Meetings = "calendar-meetings";
    private readonly WebApplication _server;
    private readonly string _store;

    public OutlookTests()
    {
        // Works on a copy of the sample store, so events written by one test never reach the
        // repository file or another test.
        _store = Write("store.json", File.ReadAllText(RepoFile("stubs/GraphServer/store.sample.json")));
        // Port 0 lets the system pick a free port; BaseAddress reads back the address actually
        // used.
        _server = GraphStubServer.Create(_store, "http://127.0.0.1:0");
        _server.StartAsync().GetAwaiter().GetResult();
        // The double-underscore name is the form .NET configuration uses for the nested key
        // Settings:BaseUrl, so the program calls this server.
        Environment.SetEnvironmentVariable("MSATOOLS_Settings__BaseUrl", GraphStubServer.BaseAddress(_server) + "/v1.0");
        // Gives --token a saved sign-in record; the sign-out test checks that this copy is
        // deleted.
        File.Copy(RepoFile("stubs/GraphServer/authrecord.json"), PathOf("token.json"));
    }

    public override void Dispose()
    {
        // Stops the server started in the constructor before the base cleanup runs.
        _server.StopAsync().GetAwaiter().GetResult();
        base.Dispose();
    }

    /// <summary>
    /// Every event date is an offset from this day, such as Start + 7n + 2 for a midweek meeting.
    /// </summary>
    private static readonly DateTime Start = Monday(-1);

    /// <summary>
    /// Label ids mapped to format strings. For example, ITEM with 1, 10, the speaker and "Theme A"
    /// gives "Item 1 (10 min.): Peter Brown (Theme A)".
    /// </summary>
    private static readonly Dictionary<string, string> LabelTexts = new()
    {
        ["IDS_TPL_MWB_GOOGLE_PRAYER"] = "Prayer: {0}", ["IDS_TPL_MWB_GOOGLE_CHAIRMAN"] = "Chairman: {0}",
        ["IDS_TPL_MWB_GOOGLE_TFGW"] = "TREASURES", ["IDS_TPL_MWB_GOOGLE_ITEM"] = "Item {0} ({1} min.): {2} ({3})",
        ["IDS_TPL_MWB_GOOGLE_BIBLE_READING_MAIN"] = "Bible Reading: {0}", ["IDS_TPL_MWB_GOOGLE_AYTFM"] = "MINISTRY",
        ["IDS_TPL_MWB_GOOGLE_MAIN"] = "Main:", ["IDS_TPL_MWB_GOOGLE_STUDENT"] = "{0} ({1} min.): {2} / {3}",
        ["IDS_TPL_MWB_GOOGLE_DISCUSSION"] = "{0} ({1} min.): {2} - {3}", ["IDS_TPL_MWB_GOOGLE_LAC"] = "LIVING",
        ["IDS_TPL_MWB_GOOGLE_CBS"] = "Bible Study ({0} min.): {1}", ["IDS_TPL_PTS_OUTLOOK_CHAIRMAN"] = "Chairman: {0}",
        ["IDS_TPL_PTS_OUTLOOK_TALK"] = "PUBLIC TALK", ["IDS_TPL_PTS_OUTLOOK_THEME"] = "Theme: {0}",
        ["IDS_TPL_PTS_OUTLOOK_SPEAKER"] = "Speaker: {0}", ["IDS_TPL_PTS_OUTLOOK_SPEAKER_EX"] = "Speaker: {0} (No. {1})",
        ["IDS_TPL_PTS_OUTLOOK_CONGREGATION"] = "Congregation: {0}", ["IDS_TPL_PTS_OUTLOOK_AWAY_TALKS"] = "AWAY TALKS",
        ["IDS_TPL_PTS_OUTLOOK_WATCHTOWER"] = "WATCHTOWER", ["IDS_TPL_PTS_OUTLOOK_CONDUCTOR"] = "Conductor: {0}",
        ["IDS_TPL_PTS_OUTLOOK_SERVICE_TALK"] = "SERVICE TALK", ["IDS_STR_VIDEOCONFERENCE"] = "VIDEOCONFERENCE"
    };

    /// <summary>
    /// The range Start to Start + 34 covers weeks 0 to 4. CalendarEntryType is stored on each event
    /// as an extended property. The 1440-minute reminder is the default that weeks without their
    /// own reminder use.
    /// </summary>
    private static MWBCalendarData Mwb(params EventWeek[] weeks)
    {
        var data = new MWBCalendarData();
        data.SettingsMWB.StartDate = Start;
        data.SettingsMWB.EndDate = Start.AddDays(34);
        data.SettingsMWB.CalendarID = Meetings;
        data.SettingsMWB.CalendarEntryType = "CLM_MidweekMeeting";
        data.SettingsMWB.Reminder = new Reminder { SetReminder = true, ReminderMinutes = 1440 };
        data.SettingsMWB.Labels = LabelTexts.Select(l => new Label { ID = l.Key, Text = l.Value }).ToList();
        data.Weeks.AddRange(weeks);
        return data;
    }

    /// <summary>A normal week: chairman, treasures, Bible reading and a student talk, but no teaching part.</summary>
    private static EventWeek Week(int n) => new()
    {
        Date = Start.AddDays(7 * n + 2), Title = "Midweek Meeting", StartTime = "19:00", EventDuration = 105,
        SpecialEventLocation = "Kingdom Hall", Chairman = "John Smith", PrayerOpen = "Paul Jones", PrayerClose = "Mark Lee",
        Treasures = { new Item { Name = "Peter Brown", Theme = "Theme A", Time = 10 } },
        Classes = { Main = { BibleReading = "Tom White", StudentTalks = { new StudentTalk { Type = "Initial Call", Student = "Anna Green", Householder = "Beth Gray", Time = 3 } } } },
        LACItems = { new ItemLAC { Name = "John Smith", Theme = "Local needs", Time = 15 } },
        ItemCBS = { Conductor = "Peter Brown", Time = "30" },
        MemorialInfo = { Date = Start.AddDays(7 * n + 3), StartTime = "19:30", EventDuration = 60, Speaker = "Guest" },
        BethelSpeakerServiceTalkInfo = { Date = Start.AddDays(7 * n + 4), StartTime = "19:00", EventDuration = 45, Speaker = "Bethel Speaker" },
        WeekendMeeting =
        {
            Date = Start.AddDays(7 * n + 6), Title = "Weekend Meeting", StartTime = "10:00", Included = true, Location = "Kingdom Hall",
            Assignments = { Chairman = "John Smith", PrayerOpen = "Paul Jones" },
            HomeTalk = { Speaker = "Visiting Speaker", Theme = "Talk theme", Congregation = "North" },
            WatchtowerStudy = { Conductor = "Peter Brown", Theme = "Study theme" }
        }
    };

    private string WriteXml<T>(string name, T data)
    {
        // `using var` closes the writer when the method returns, so the file is complete before
        // the command reads it.
        using var writer = new StreamWriter(PathOf(name));
        new XmlSerializer(typeof(T)).Serialize(writer, data);
        return PathOf(name);
    }

    /// <summary>
    /// Runs the given mode with the copied sign-in record and an event data file.
    /// </summary>
    private ErrorCode Publish(string mode, string file) =>
        Run("outlook", "--mode", mode, "--token", PathOf("token.json"), "--events", file);

    /// <summary>
    /// Reads the store file the server updates, not the server itself; Single fails if the calendar
    /// id is absent.
    /// </summary>
    private List<JsonObject> Events(string calendar = Meetings) =>
        JsonNode.Parse(File.ReadAllText(_store))!["calendars"]!.AsArray()
            .Single(c => (string?)c!["id"] == calendar)!["events"]!.AsArray().Select(e => e!.AsObject()).ToList();

    private static string Body(JsonObject ev) => (string)ev["body"]!["content"]!;

    [Fact]
    public void CalendarsJobWritesTheCalendarList()
    {
        // Writes the store's calendar list to an XML file.
        Assert.Equal(ErrorCode.NoError, Run("outlook", "--mode", "calendars", "--token", PathOf("token.json"), "--calendars", PathOf("calendars.xml")));

        // The root's namespace is read from the file so the element lookups match whatever
        // namespace it was written with.
        var ns = LoadXml(PathOf("calendars.xml")).Name.Namespace;
        var entries = LoadXml(PathOf("calendars.xml")).Descendants(ns + "CalendarEntry")
            .Select(c => (c.Element(ns + "Name")!.Value, c.Element(ns + "Id")!.Value));
        Assert.Equal(new[] { ("Calendar", "calendar-main"), ("Congregation Meetings", Meetings) }, entries);
    }

    [Fact]
    public void MwbJobPublishesEachWeekOnce()
    {
        var circuit = Week(1);
        // A circuit visit marks the week, its special-event flag and the weekend meeting.
        circuit.SpecialEvent = circuit.CircuitVisit = circuit.WeekendMeeting.CircuitVisit = true;
        // An all-day weekend special event: only the weekend title is set, and it becomes the
        // event subject.
        var allDay = new EventWeek { Date = Start.AddDays(19), EventAllDay = true, SpecialEvent = true, Note = "Convention",
            WeekendMeeting = { Date = Start.AddDays(19), Title = "Convention Day" } };
        var file = WriteXml("mwb.xml", Mwb(Week(0), circuit, allDay));

        Assert.Equal(ErrorCode.NoError, Publish("mwb", file));
        // A second publish of the same file must replace the first run's events, not add to them;
        // hence five events.
        Assert.Equal(ErrorCode.NoError, Publish("mwb", file));

        var events = Events();
        Assert.Equal(new[] { "Midweek Meeting", "Weekend Meeting", "Midweek Meeting", "Weekend Meeting", "Convention Day" },
            events.Select(e => (string)e["subject"]!));
        // Events go only to the configured calendar; the other calendar stays empty.
        Assert.Empty(Events("calendar-main"));
        var body = Body(events[0]);
        foreach (var line in new[] { "Chairman: John Smith", "Item 1 (10 min.): Peter Brown (Theme A)", "Bible Reading: Tom White",
                     "Main:", "Initial Call (3 min.): Anna Green / Beth Gray", "Bible Study (30 min.): Peter Brown", "Prayer: Mark Lee" })
            Assert.Contains(line, body);
        // The circuit visit drops the congregation Bible study.
        Assert.DoesNotContain("Bible Study", Body(events[2]));
        Assert.Equal("Kingdom Hall", (string)events[0]["location"]!["displayName"]!);
        var property = Assert.Single(events[0]["singleValueExtendedProperties"]!.AsArray())!;
        // The single extended property carries the CalendarEntryType under the Property_GarriRia1
        // id.
        Assert.Equal((SettingsBase.Property_GarriRia1, "CLM_MidweekMeeting"), ((string)property["id"]!, (string)property["value"]!));
    }

    [Theory]
    [InlineData("normal", false, "Midweek Meeting|Weekend Meeting")]
    [InlineData("memorial-midweek", false, "Memorial|Weekend Meeting")]
    [InlineData("memorial-midweek", true, "Weekend Meeting")]
    [InlineData("memorial-weekend", false, "Midweek Meeting|Memorial")]
    [InlineData("memorial-weekend", true, "Midweek Meeting")]
    [InlineData("bethel", true, "Midweek Meeting|Bethel Speaker Service Talk|Weekend Meeting")]
    [InlineData("allday-midweek", false, "Assembly|Weekend Meeting")]
    [InlineData("allday-midweek", true, "")]
    [InlineData("allday-weekend", false, "Weekend Meeting")]
    [InlineData("allday-weekend", true, "")]
    public void EachKindOfWeekProducesItsEvents(string kind, bool excludeSpecialEvents, string subjects)
    {
        var week = Week(0);
        // The kind string sets the flags: "memorial…" sets Memorial, "allday…" sets EventAllDay,
        // "…midweek" sets MidweekEvent, and anything but "normal" sets SpecialEvent.
        week.SpecialEvent = kind != "normal";
        week.Memorial = kind.StartsWith("memorial");
        week.BethelSpeakerServiceTalk = kind == "bethel";
        week.EventAllDay = kind.StartsWith("allday");
        week.MidweekEvent = kind.EndsWith("midweek");
        // The note is the subject of an all-day midweek event, as the "Assembly|Weekend Meeting"
        // case shows.
        week.Note = "Assembly";
        var data = Mwb(week);
        data.SettingsMWB.ExcludeSpecialEvents = excludeSpecialEvents;

        Assert.Equal(ErrorCode.NoError, Publish("mwb", WriteXml("mwb.xml", data)));

        // ExcludeSpecialEvents drops the memorial and all-day events, yet the Bethel service talk
        // is still published.
        Assert.Equal(subjects, string.Join("|", Events().Select(e => (string)e["subject"]!)));
    }

    [Fact]
    public void StartEndAndReminderFollowTheKindOfEvent()
    {
        var allDay = Week(1);
        // An all-day midweek event with its own 10080-minute reminder. The weekend is excluded, so
        // this week yields one event, events[2].
        allDay.EventAllDay = allDay.MidweekEvent = allDay.SpecialEvent = true;
        allDay.SetReminder = true;
        allDay.ReminderMinutes = 10080;
        allDay.WeekendMeeting.Included = false;
        var bethel = Week(2);
        bethel.BethelSpeakerServiceTalk = bethel.SpecialEvent = true;
        var data = Mwb(Week(0), allDay, bethel);
        // Changes the default reminder, which events without their own reminder use, like
        // events[0].
        data.SettingsMWB.Reminder.ReminderMinutes = 60;

        Assert.Equal(ErrorCode.NoError, Publish("mwb", WriteXml("mwb.xml", data)));

        var events = Events();
        // The first 16 characters, yyyy-MM-ddTHH:mm, drop seconds and fractions from the stored
        // time.
        string Time(JsonObject e, string which) => ((string)e[which]!["dateTime"]!)[..16];
        (string, string, bool, bool, int?) Shape(JsonObject e) =>
            (Time(e, "start"), Time(e, "end"), (bool)e["isAllDay"]!, (bool)e["isReminderOn"]!, (int?)e["reminderMinutesBeforeStart"]);

        // Week 0 midweek starts at 19:00 and lasts 105 minutes, so it ends at 20:45.
        Assert.Equal(($"{Start.AddDays(2):yyyy-MM-dd}T19:00", $"{Start.AddDays(2):yyyy-MM-dd}T20:45", false, true, 60), Shape(events[0]));
        // Week 1's date is Start + 9. As an all-day event it runs from that midnight to the next.
        Assert.Equal(($"{Start.AddDays(9):yyyy-MM-dd}T00:00", $"{Start.AddDays(10):yyyy-MM-dd}T00:00", true, true, 10080), Shape(events[2]));
        var talk = events.Single(e => (string)e["subject"]! == "Bethel Speaker Service Talk");
        // The talk falls on Start + 7·2 + 4 = Start + 18 and lasts 45 minutes. Its reminder is off
        // with no minutes set.
        Assert.Equal(($"{Start.AddDays(18):yyyy-MM-dd}T19:00", $"{Start.AddDays(18):yyyy-MM-dd}T19:45", false, false, (int?)null), Shape(talk));
    }

    [Fact]
    public void WeekendBodyHasItsSections()
    {
        var week = Week(0);
        week.WeekendMeeting.AwayTalksAssigned = true;
        // A speaker with ThemeNumber uses the SPEAKER_EX label "(No. 42)"; the next speaker
        // without one uses the plain label.
        week.WeekendMeeting.AwayTalks.Add(new() { Speaker = "Away One", Congregation = "South", ThemeNumber = "42" });
        week.WeekendMeeting.AwayTalks.Add(new() { Speaker = "Away Two", Congregation = "East" });
        week.WeekendMeeting.CircuitVisit = week.WeekendMeeting.VideoconferenceEvent = true;
        week.WeekendMeeting.ServiceTalk = new() { Speaker = "Circuit Overseer", Theme = "Service theme" };
        week.WeekendMeeting.VideoconferenceTitle = "Meeting ID 123";
        // This week sets an away talk and a service talk speaker but leaves AwayTalksAssigned and
        // CircuitVisit off, so neither section may appear.
        var plain = Week(1);
        plain.WeekendMeeting.AwayTalks.Add(new() { Speaker = "Away Three" });
        plain.WeekendMeeting.ServiceTalk.Speaker = "Not Shown";

        Assert.Equal(ErrorCode.NoError, Publish("mwb", WriteXml("mwb.xml", Mwb(week, plain))));

        var full = Body(Events()[1]);
        var expected = string.Join(Environment.NewLine, "Chairman: John Smith", "Prayer: Paul Jones", "", "PUBLIC TALK", "Theme: Talk theme",
            "Speaker: Visiting Speaker", "Congregation: North", "", "AWAY TALKS", "Speaker: Away One (No. 42)", "Congregation: South", "",
            "Speaker: Away Two", "Congregation: East", "", "WATCHTOWER", "Theme: Study theme", "Conductor: Peter Brown", "", "SERVICE TALK",
            "Theme: Service theme", "Speaker: Circuit Overseer", "", "", "VIDEOCONFERENCE", "", "Meeting ID 123", "", "");
        // Sections are separated by blank lines and joined with Environment.NewLine. The
        // videoconference part adds its own empty lines around the title.
        Assert.Equal(expected, full);
        var body = Body(Events()[3]);
        Assert.DoesNotContain("Away Three", body);
        Assert.DoesNotContain("Not Shown", body);
    }

    [Fact]
    public void SrrJobPublishesMeetingsOnce()
    {
        var data = new SRRCalendarData
        {
            SettingsSRR = { StartDate = Start, EndDate = Start.AddDays(13), CalendarID = "calendar-main", CalendarEntryType = "MSA_Assignments", ScheduleType = "O'Neil duties" },
            Meetings =
            {
                new EventMeeting { Date = Start.AddDays(2), StartTime = "19:00", Title = "Midweek Duties", Location = "Kingdom Hall",
                    Assignments = { new Assignment { Name = "Sound", Person = "Tom White" }, new Assignment { Name = "Platform", Person = "Mark Lee" } } },
                new EventMeeting { Date = Start.AddDays(12), Title = "Assembly", SpecialEvent = true, MeetingDuration = -1 }
            }
        };
        // Written before the changes below, so srr.xml keeps both meetings and the first schedule
        // type. other.xml gets one meeting and "Attendants".
        var file = WriteXml("srr.xml", data);
        data.SettingsSRR.ScheduleType = "Attendants";
        data.Meetings.RemoveAt(1);
        var other = WriteXml("other.xml", data);

        Assert.Equal(ErrorCode.NoError, Publish("srr", other));
        // Publishing srr.xml after other.xml must not remove other.xml's event. Replacement only
        // touches events of the same schedule type.
        Assert.Equal(ErrorCode.NoError, Publish("srr", file));
        Assert.Equal(ErrorCode.NoError, Publish("srr", file));

        var events = Events("calendar-main");
        Assert.Equal(new[] { "Midweek Duties", "Midweek Duties", "Assembly" }, events.Select(e => (string)e["subject"]!));
        // Each assignment becomes a "Name: Person" line ending in a newline.
        Assert.Equal($"Sound: Tom White{Environment.NewLine}Platform: Mark Lee{Environment.NewLine}", Body(events[1]));
        // The second extended property holds the ScheduleType, which tells the two files' events
        // apart.
        Assert.Equal(new[] { "Attendants", "O'Neil duties", "O'Neil duties" },
            events.Select(e => (string)e["singleValueExtendedProperties"]![1]!["value"]!));
        // The special event with MeetingDuration -1 is published as all day.
        Assert.True((bool)events[2]["isAllDay"]!);
    }

    [Fact]
    public void FilterStringsSelectTheRangeAndTheEntryType()
    {
        var settings = new SettingsSRR { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 31), CalendarEntryType = "MSA_Assignments" };
        // The range runs from StartDate at 00:00 to EndDate at 23:59.
        var range = "start/dateTime ge '2024-03-01T00:00' and end/dateTime le '2024-03-31T23:59'";
        var type = $"singleValueExtendedProperties/Any(ep: ep/id eq '{SettingsBase.Property_GarriRia1}' and ep/value eq 'MSA_Assignments')";

        Assert.Equal($"{range} and {type}", settings.GetFilterString());

        settings.ScheduleType = "O'Neil";
        // A schedule type adds a third clause on Property_GarriRia2. Its single quote is doubled,
        // as an OData string literal requires.
        Assert.Equal($"{range} and {type} and singleValueExtendedProperties/Any(ep: ep/id eq '{SettingsBase.Property_GarriRia2}' and ep/value eq 'O''Neil')",
            settings.GetFilterString());
    }

    [Fact]
    public void SignOutDeletesTheSavedRecord()
    {
        Assert.Equal(ErrorCode.NoError, Run("outlook", "--mode", "signout", "--token", PathOf("token.json")));

        Assert.False(File.Exists(PathOf("token.json")));
    }

    [Theory]
    [InlineData(ErrorCode.ModeSwitchNotSpecified)]
    [InlineData(ErrorCode.ModeSwitchInvalid, "--mode", "publish")]
    [InlineData(ErrorCode.CalendarEventsPathNullEmpty, "--mode", "mwb")]
    [InlineData(ErrorCode.CalendarEventsPathNotFound, "--mode", "srr", "--events", "missing.xml")]
    [InlineData(ErrorCode.ReadSRRData, "--mode", "srr", "--events", "mwb.xml")]
    [InlineData(ErrorCode.AddEventsMWB, "--mode", "mwb", "--events", "wrongtype.xml")]
    [InlineData(ErrorCode.DeleteCalendarEvents, "--mode", "mwb", "--events", "nocalendar.xml")]
    public void OutlookMistakesExitWithTheirCodes(ErrorCode expected, params string[] args)
    {
        // Three event files: a valid one, one whose entry type is wrong for mwb, and one naming a
        // calendar the store lacks.
        WriteXml("mwb.xml", Mwb(Week(0)));
        var data = Mwb(Week(0));
        data.SettingsMWB.CalendarEntryType = "MSA_Assignments";
        WriteXml("wrongtype.xml", data);
        data = Mwb(Week(0));
        data.SettingsMWB.CalendarID = "calendar-unknown";
        WriteXml("nocalendar.xml", data);

        // Arguments ending in .xml are resolved in the test directory; the token is always given,
        // so each case fails on its own check.
        Assert.Equal(expected, Run(["outlook", "--token", PathOf("token.json"), .. args.Select(a => a.EndsWith(".xml") ? PathOf(a) : a)]));
        // No failing case may leave an event in the meetings calendar.
        Assert.Empty(Events());
    }
}
