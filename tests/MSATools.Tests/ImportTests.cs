/*
 * Runs the import command in its CLM, Students and Generic modes, and checks the template writer
 * and the exit codes for bad arguments. Helpers build CSV files in the test directory from one
 * fixed, valid week or student list, with per-test overrides. Each test runs the command and then
 * reads back the history XML or the publisher database. Generic imports check names against the
 * publisher database, so those tests run ImportStudents first. WriteGeneric runs the template
 * command to get its header before it appends any rows.
 */
using System.Xml.Linq;

namespace MSATools.Tests;

public class ImportTests : TestBase
{
    /// <summary>
    /// Namespace of the publisher database elements; history XML elements are read without a
    /// namespace.
    /// </summary>
    private static readonly XNamespace Ns = "http://www.schedulingapp.example/msa";

    /// <summary>
    /// Column order of a CLM file: 21 fixed columns, then 8 for each of the four Apply parts, so 53
    /// in all. WriteClm looks up every one of these names in each row.
    /// </summary>
    private static readonly string[] ClmHeader =
    [
        "Date", "Meeting?", "# Classes", "Chairman", "AuxCounselor B", "AuxCounselor C", "PrayerOpen", "PrayerClose",
        "CBS", "CBS_Read", "TreasuresTalk", "TreasuresTalk_Theme", "TreasuresDigging", "LivingPart1", "LivingPart1_Theme",
        "LivingPart2", "LivingPart2_Theme", "BibleReading_A", "BibleReading_B", "BibleReading_C", "BibleReading_Study_A",
        .. Enumerable.Range(1, 4).SelectMany(n => new[]
        {
            $"Apply{n}_Description", $"Apply{n}_A", $"Apply{n}_B", $"Apply{n}_C",
            $"Apply{n}_Asst_A", $"Apply{n}_Asst_B", $"Apply{n}_Asst_C", $"Apply{n}_Study_A"
        })
    ];

    /// <summary>
    /// Wraps each value in double quotes, so a value that holds a comma stays one field. For
    /// example, ["a", "b c"] becomes "a","b c".
    /// </summary>
    private static string CsvLine(IEnumerable<string> values) => string.Join(",", values.Select(v => $"\"{v}\""));

    /// <summary>A CLMExplorer history row: a one-class week with two student parts and a talk.</summary>
    private static Dictionary<string, string> ClmWeek(DateTime date, params (string Key, string Value)[] changes)
    {
        // Every column starts empty, so the r[h] lookup in WriteClm finds each header name even
        // when a test sets no value for it.
        var row = ClmHeader.ToDictionary(h => h, _ => "");
        // The defaults come first and the changes after, so a change overwrites its default. For
        // example, ("Apply1_Description", "Video") replaces "Initial Call".
        foreach (var (key, value) in new[]
                 {
                     ("Date", date.ToString("dd/MM/yyyy")), ("Meeting?", "Y"), ("# Classes", "1"), ("Chairman", "John Smith"),
                     ("PrayerOpen", "Paul Jones"), ("PrayerClose", "Mark Lee"), ("CBS", "Peter Brown"), ("CBS_Read", "Tom White"),
                     ("TreasuresTalk", "Peter Brown"), ("TreasuresTalk_Theme", "Theme A"), ("TreasuresDigging", "Mark Lee"),
                     ("LivingPart1", "John Smith"), ("LivingPart1_Theme", "Local needs"), ("BibleReading_A", "Tom White"),
                     ("BibleReading_Study_A", "5"), ("Apply1_Description", "Initial Call"), ("Apply1_A", "Anna Green"),
                     ("Apply1_Asst_A", "Beth Gray"), ("Apply1_Study_A", "3"), ("Apply2_Description", "Return Visit"),
                     ("Apply2_A", "Carol Black"), ("Apply2_Asst_A", "Dana Blue"), ("Apply2_Study_A", "7"),
                     ("Apply3_Description", "Talk"), ("Apply3_A", "Tom White"), ("Apply3_Study_A", "")
                 }.Concat(changes))
            row[key] = value;
        return row;
    }

    /// <summary>
    /// Writes the quoted header, then one line per row in header order, separated by "\n". Returns
    /// the path from Write for use as --csv.
    /// </summary>
    private string WriteClm(params Dictionary<string, string>[] rows) =>
        Write("clm.csv", string.Join("\n", new[] { CsvLine(ClmHeader) }.Concat(rows.Select(r => CsvLine(ClmHeader.Select(h => r[h]))))));

    /// <summary>
    /// An AssignHistory root with no weeks; the imported weeks become its children, which the tests
    /// list with Elements().
    /// </summary>
    private string History() => Write("history.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><AssignHistory/>");

    /// <summary>
    /// Puts the student header line before the rows. A UseFor list with several roles must be
    /// quoted by the caller.
    /// </summary>
    private string StudentsCsv(params string[] rows) =>
        Write("students.csv", string.Join("\n", ["AltName,Gender,Role,EmailAddress,PhoneNumber,Remarks,UseFor", .. rows]));

    /// <summary>
    /// Nine people covering every name that ClmWeek and GenericWeek use, apart from the public talk
    /// speaker. Generic rows then pass the name check against the database.
    /// </summary>
    private string[] Students =>
    [
        "John Smith,Brother,Elder,john@example.org,0101,Remark J,\"Chairman,Prayer,TreasuresTalk\"",
        "Peter Brown,Brother,MS,peter@example.org,0102,Remark P,\"CBS Conductor,TreasuresTalk\"",
        "Mark Lee,Brother,,mark@example.org,0103,,\"SpiritualGems,Prayer\"",
        "Paul Jones,Brother,,paul@example.org,0104,,Prayer",
        "Tom White,Brother,,tom@example.org,0105,,\"Bible Reading,Talk,CBS Reader\"",
        "Anna Green,Sister,,anna@example.org,0106,Remark A,\"Demonstration,Assistant\"",
        "Beth Gray,Sister,,beth@example.org,0107,,Assistant",
        "Carol Black,Sister,,carol@example.org,0108,,Demonstration",
        "Dana Blue,Sister,,dana@example.org,0109,,Assistant"
    ];

    /// <summary>
    /// The database path lies under XDG_CONFIG_HOME. If the variable is unset, Path.Combine gets
    /// null and throws.
    /// </summary>
    private static string PublisherDatabase =>
        Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME")!, "Meeting Schedule Assistant\\MSA_PublisherDatabase.XML");

    /// <summary>
    /// Reloads the file on every call, so it sees the latest import. Single also fails when a name
    /// is stored twice, which checks that imports add no duplicate.
    /// </summary>
    private static XElement Publisher(string name) =>
        XDocument.Load(PublisherDatabase).Descendants(Ns + "Publisher").Single(p => p.Element(Ns + "Name")!.Value == name);

    /// <summary>
    /// Returns (Name, Type) pairs in the order the items appear in the week, so tests can check a
    /// part by its index.
    /// </summary>
    private static List<(string Name, string Type)> StudentItems(XElement week) =>
        week.Element("StudentItems")!.Elements("Item").Select(i => (i.Element("Name")!.Value, i.Element("Type")!.Value)).ToList();

    /// <summary>Generic history rows, columns as in the template the program writes.</summary>
    private string WriteGeneric(params Dictionary<string, string>[] rows)
    {
        // The template run creates generic.csv holding only the header line, so the rows always
        // match the columns the program expects.
        Assert.Equal(ErrorCode.NoError, Run("import", "--template", "--csv", PathOf("generic.csv")));
        var header = File.ReadAllLines(PathOf("generic.csv"))[0].Split(',');
        // A header with no key in the row gets an empty value, so GenericWeek only needs to name
        // the columns it fills.
        var lines = rows.Select(r => CsvLine(header.Select(h => r.GetValueOrDefault(h, ""))));
        // The leading "\n" starts the first row on a new line after the header.
        File.AppendAllText(PathOf("generic.csv"), "\n" + string.Join("\n", lines));
        return PathOf("generic.csv");
    }

    /// <summary>
    /// A complete valid generic week. It uses the method codes "T" and "TD" and the descriptions
    /// "IC" and "RV". Study numbers stay in the accepted range 0 to 20.
    /// </summary>
    private static Dictionary<string, string> GenericWeek(DateTime date, params (string Key, string Value)[] changes)
    {
        var row = new Dictionary<string, string>
        {
            ["Week"] = date.ToString("dd/MM/yyyy"), ["MidweekMeeting"] = "Y", ["WeekendMeeting"] = "Y", ["NumClasses"] = "1",
            ["Chairman"] = "John Smith", ["PrayerOpen"] = "Paul Jones", ["Treasures_Name"] = "Peter Brown",
            ["Treasures_Theme"] = "Theme A", ["Treasures_Method"] = "T", ["Gems_Name"] = "Mark Lee", ["Teaching"] = "N",
            ["BibleReading_Study"] = "5", ["StudentItem1_Study"] = "3", ["StudentItem2_Study"] = "7",
            ["StudentItem3_Study"] = "0", ["StudentItem4_Study"] = "0", ["StudentItem1_Description"] = "IC",
            ["StudentItem2_Description"] = "RV", ["BibleReading_Class1_Name"] = "Tom White",
            ["StudentItem1_Class1_Name"] = "Anna Green", ["StudentItem1_Class1_Assistant"] = "Beth Gray",
            ["StudentItem2_Class1_Name"] = "Carol Black", ["StudentItem2_Class1_Assistant"] = "Dana Blue",
            ["Living1_Name"] = "John Smith", ["Living1_Theme"] = "Local needs", ["Living1_Method"] = "TD",
            ["CBS_Conductor"] = "Peter Brown", ["CBS_Reader"] = "Tom White", ["PrayerClose"] = "Mark Lee",
            ["Weekend_Chairman"] = "John Smith", ["Weekend_PT_Speaker"] = "Visiting Speaker", ["Weekend_PT_Number"] = "12",
            ["Weekend_WT_Conductor"] = "Peter Brown", ["Weekend_WT_Reader"] = "Tom White", ["Weekend_Misc"] = "Cleaning group 2"
        };
        foreach (var (key, value) in changes)
            row[key] = value;
        return row;
    }

    /// <summary>
    /// Loads the Students list into the publisher database and fails the test unless the import
    /// returns NoError.
    /// </summary>
    private void ImportStudents() =>
        Assert.Equal(ErrorCode.NoError, Run("import", "--mode", "Students", "--csv", StudentsCsv(Students), "--lang", "en"));

    [Fact]
    public void ClmImportWritesEachRecentWeek()
    {
        // The Monday(110) row is expected to be left out. The other two appear as elements named W
        // plus yyyyMMdd, Monday(3) first.
        var csv = WriteClm(ClmWeek(Monday(3)), ClmWeek(Monday(1)), ClmWeek(Monday(110)));

        Assert.Equal(ErrorCode.NoError, Run("import", "--mode", "CLM", "--csv", csv, "--xml", History(), "--lang", "en", "--langmsa", "en"));

        var weeks = LoadXml(PathOf("history.xml")).Elements().ToList();
        Assert.Equal(new[] { "W" + Monday(3).ToString("yyyyMMdd"), "W" + Monday(1).ToString("yyyyMMdd") }, weeks.Select(w => w.Name.LocalName));
        var week = weeks[0];
        Assert.Equal("John Smith", week.Element("Chairman")!.Value);
        // CLM rows have no method columns, yet the first three items are written with these
        // methods.
        Assert.Equal(new[] { "Talk", "Question and answer", "Discussion with video" },
            week.Element("Items")!.Elements("Item").Take(3).Select(i => i.Element("Method")!.Value));
        // Student part types get a "(Main Hall)" suffix, while the helper on the next line appears
        // as plain "Assistant".
        Assert.Equal(("Anna Green", "Initial Call (Main Hall)"), StudentItems(week)[1]);
        Assert.Equal(("Beth Gray", "Assistant"), StudentItems(week)[2]);
        // An empty study number is written as 0.
        Assert.Equal("0", week.Element("StudentItems")!.Elements("Item").ElementAt(5).Element("Name")!.Attribute("Counsel")!.Value);
    }

    [Fact]
    public void ClmImportTurnsTheVideoIntoTheTeachingItem()
    {
        // Each video row clears the assistant. The same person then becomes the Teaching name in
        // both weeks, which the loop below checks.
        var csv = WriteClm(
            ClmWeek(Monday(2), ("Apply1_Description", "Video"), ("Apply1_A", "Peter Brown"), ("Apply1_Asst_A", "")),
            ClmWeek(Monday(1), ("Apply2_Description", "Video"), ("Apply2_A", "Peter Brown"), ("Apply2_Asst_A", "")));

        Assert.Equal(ErrorCode.NoError, Run("import", "--mode", "CLM", "--csv", csv, "--xml", History(), "--lang", "en", "--langmsa", "en"));

        var weeks = LoadXml(PathOf("history.xml")).Elements().ToList();
        foreach (var week in weeks)
            Assert.Equal("Peter Brown", week.Element("Teaching")!.Elements("Name").First().Value);

        // Slot 1: the later parts move up one slot.
        Assert.Equal(("Carol Black", "Return Visit (Main Hall)"), StudentItems(weeks[0])[1]);
        // Without the video the talk would sit at index 5. Slot 1 moving out shifts the return
        // visit to 1 and the talk to 3.
        Assert.Equal(("Tom White", "Talk (Main Hall)"), StudentItems(weeks[0])[3]);
        // Slot 2: the slot is left empty and not included.
        var slot2 = weeks[1].Element("StudentItems")!.Elements("Item").ElementAt(3);
        // Slot 2 keeps its index: the item at 3 stays in place but is blank and excluded, so the
        // talk stays at 5.
        Assert.Equal(("", "0"), (slot2.Element("Name")!.Value, slot2.Attribute("Included")!.Value));
        Assert.Equal(("Tom White", "Talk (Main Hall)"), StudentItems(weeks[1])[5]);
    }

    [Fact]
    public void ClmImportRejectsAWeekNotOnAMonday()
    {
        // The first row falls on a Tuesday. The whole import reports FailedToImport, yet the valid
        // Monday row is still written and the reason is logged.
        var csv = WriteClm(ClmWeek(Monday(2).AddDays(1)), ClmWeek(Monday(1)));

        Assert.Equal(ErrorCode.FailedToImport, Run("import", "--mode", "CLM", "--csv", csv, "--xml", History(), "--lang", "en", "--langmsa", "en"));

        Assert.Equal(new[] { "W" + Monday(1).ToString("yyyyMMdd") }, LoadXml(PathOf("history.xml")).Elements().Select(w => w.Name.LocalName));
        Assert.Contains("Date needs to be on a Monday", Log);
    }

    [Fact]
    public void StudentsImportAddsNewPublishers()
    {
        ImportStudents();

        // "Sister" maps to Female, and with no --notes option the email address goes into Notes.
        var anna = Publisher("Anna Green");
        Assert.Equal("Female", anna.Attribute("Gender")!.Value);
        Assert.Equal("anna@example.org", anna.Element(Ns + "Notes")!.Value);
        var annaUse = anna.Element(Ns + "Assignments")!;
        // "Demonstration" turns on both StudentDiscussion and Demonstrations, and "Assistant" sets
        // Assistant. StudentTalk stays off because "Talk" is not in this UseFor.
        Assert.Equal(new[] { "true", "true", "true", "false" },
            new[] { "StudentDiscussion", "Demonstrations", "Assistant", "StudentTalk" }.Select(a => annaUse.Attribute(a)!.Value));

        Assert.Equal("Elder", Publisher("John Smith").Attribute("Appointed")!.Value);
        // The Role column maps "MS" to MinisterialServant and "Elder" to Elder.
        Assert.Equal("MinisterialServant", Publisher("Peter Brown").Attribute("Appointed")!.Value);
        var tom = Publisher("Tom White").Element(Ns + "Assignments")!;
        // UseFor names map to attributes: "Bible Reading" to StudentBibleReading, "Talk" to
        // StudentTalk, "CBS Reader" to ReaderCBS. Roles not listed, like Chairman, are false.
        Assert.Equal(new[] { "true", "true", "true", "false" },
            new[] { "StudentBibleReading", "StudentTalk", "ReaderCBS", "Chairman" }.Select(a => tom.Attribute(a)!.Value));
        Assert.Equal("Male", Publisher("Tom White").Attribute("Gender")!.Value);
    }

    [Fact]
    public void StudentsImportKeepsExistingNamesAndResetEmptiesTheDatabase()
    {
        ImportStudents();
        // The second import repeats an existing name with other data and adds one new name.
        Assert.Equal(ErrorCode.NoError, Run("import", "--mode", "Students", "--csv",
            StudentsCsv("Anna Green,Brother,Elder,other@example.org,,,Chairman", "New Person,Sister,,new@example.org,,,"), "--lang", "en"));
        // The existing entry keeps its first email, and the count becomes 9 + 1 = 10. Known names
        // are skipped, not updated.
        Assert.Equal("anna@example.org", Publisher("Anna Green").Element(Ns + "Notes")!.Value);
        Assert.Equal(10, XDocument.Load(PublisherDatabase).Descendants(Ns + "Publisher").Count());

        // --reset clears the database before importing, leaving only the one imported name.
        Assert.Equal(ErrorCode.NoError, Run("import", "--mode", "Students", "--reset", "--csv",
            StudentsCsv("New Person,Sister,,new@example.org,,,"), "--lang", "en"));
        Assert.Equal(new[] { "New Person" }, XDocument.Load(PublisherDatabase).Descendants(Ns + "Name").Select(n => n.Value));
    }

    [Theory]
    [InlineData("PhoneNumber", "0106")]
    [InlineData("Remarks", "Remark A")]
    public void StudentsImportMapsNotes(string mode, string expected)
    {
        // --notes chooses which student column fills Notes; the default is the email address, as
        // the test above shows.
        Assert.Equal(ErrorCode.NoError, Run("import", "--mode", "Students", "--csv", StudentsCsv(Students), "--lang", "en", "--notes", mode));

        Assert.Equal(expected, Publisher("Anna Green").Element(Ns + "Notes")!.Value);
    }

    [Fact]
    public void GenericImportWritesWeeksInDateOrder()
    {
        ImportStudents();
        // Rows are given as Monday(1) then Monday(3). The second row changes the first student
        // part to Bible study and blanks the treasures method.
        var csv = WriteGeneric(GenericWeek(Monday(1)), GenericWeek(Monday(3), ("StudentItem1_Description", "BS"), ("Treasures_Method", "")));

        Assert.Equal(ErrorCode.NoError, Run("import", "--mode", "Generic", "--csv", csv, "--xml", History(), "--langmsa", "en"));

        var weeks = LoadXml(PathOf("history.xml")).Elements().ToList();
        // The history lists Monday(3) before Monday(1), so the written order does not follow the
        // row order.
        Assert.Equal(new[] { Monday(3), Monday(1) }.Select(d => "W" + d.ToString("yyyyMMdd")), weeks.Select(w => w.Name.LocalName));
        var items = weeks[1].Element("Items")!.Elements("Item").Select(i => i.Element("Method")!.Value).ToList();
        Assert.Equal(new[] { "Talk", "Question and answer", "Discussion with video", "Talk with demonstrations" }, items.Take(4));
        // With Treasures_Method blank, the first item's method is written as "Discussion with
        // video"; "T" in the other week gives "Talk".
        Assert.Equal("Discussion with video", weeks[0].Element("Items")!.Elements("Item").First().Element("Method")!.Value);
        Assert.Equal(("Anna Green", "Bible Study (Main Hall)"), StudentItems(weeks[0])[1]);
        Assert.Equal(("Anna Green", "Initial Call (Main Hall)"), StudentItems(weeks[1])[1]);
        // The weekend columns fill PublicTalkInfo; the speaker is not in the student list and is
        // still accepted.
        Assert.Equal("Cleaning group 2", weeks[1].Element("PublicTalkInfo")!.Element("Misc")!.Value);
        Assert.Equal("Visiting Speaker", weeks[1].Element("PublicTalkInfo")!.Element("PublicTalkSpeaker")!.Value);
    }

    [Fact]
    public void GenericImportRejectsInvalidWeeksAndKeepsTheRest()
    {
        ImportStudents();
        // Each bad row differs from a valid week by one value: a repeated date, study 21, a
        // lower-case method code, an unknown reader, and a Wednesday. Only the first Monday(1) row
        // and Monday(6) remain valid.
        var csv = WriteGeneric(
            GenericWeek(Monday(1)),
            GenericWeek(Monday(1), ("Chairman", "Tom White")),
            GenericWeek(Monday(2), ("StudentItem2_Study", "21")),
            GenericWeek(Monday(3), ("Living1_Method", "td")),
            GenericWeek(Monday(4), ("Weekend_WT_Reader", "Nobody Known")),
            GenericWeek(Monday(5).AddDays(2)),
            GenericWeek(Monday(6)));

        Assert.Equal(ErrorCode.FailedToImport, Run("import", "--mode", "Generic", "--csv", csv, "--xml", History(), "--langmsa", "en"));

        var weeks = LoadXml(PathOf("history.xml")).Elements().ToList();
        Assert.Equal(new[] { Monday(6), Monday(1) }.Select(d => "W" + d.ToString("yyyyMMdd")), weeks.Select(w => w.Name.LocalName));
        // The first Monday(1) row is kept and the duplicate rejected, so the chairman is still the
        // default one.
        Assert.Equal("John Smith", weeks[1].Element("Chairman")!.Value);
        // Each rejected row logs its own message; the study and method messages quote the bad
        // value in brackets.
        foreach (var message in new[] { "Week already exists", "Study Number must be between 0 and 20 (21)",
                     "Invalid Talk Method (td)", "Name not found Publishers Database (Nobody Known)", "Date needs to be on a Monday" })
            Assert.Contains(message, Log);
    }

    [Fact]
    public void TemplateWritesTheGenericHeader()
    {
        Assert.Equal(ErrorCode.NoError, Run("import", "--template", "--csv", PathOf("template.csv")));

        var lines = File.ReadAllLines(PathOf("template.csv"));
        // The template holds exactly one header line and no rows.
        var header = Assert.Single(lines).Split(',');
        // 84 columns, starting with Week and ending with Weekend_Misc.
        Assert.Equal(84, header.Length);
        Assert.Equal(("Week", "Weekend_Misc"), (header[0], header[83]));
    }

    [Theory]
    [InlineData(ErrorCode.CsvFilePathNullEmpty, "--mode", "CLM")]
    [InlineData(ErrorCode.CsvFilePathPathNotFound, "--mode", "CLM", "--csv", "missing.csv")]
    [InlineData(ErrorCode.InvalidImportMode, "--csv", "exists.csv")]
    [InlineData(ErrorCode.XmlFilePathNullEmpty, "--mode", "Generic", "--csv", "exists.csv", "--langmsa", "en")]
    [InlineData(ErrorCode.XmlPathNotFound, "--mode", "CLM", "--csv", "exists.csv", "--xml", "missing.xml", "--lang", "en", "--langmsa", "en")]
    [InlineData(ErrorCode.LangCodeMSANullOrEmpty, "--mode", "Generic", "--csv", "exists.csv", "--xml", "exists.csv")]
    [InlineData(ErrorCode.LangCodeNullOrEmpty, "--mode", "Students", "--csv", "exists.csv")]
    [InlineData(ErrorCode.InvalidCommandLineArgument, "--mode", "Everything", "--csv", "exists.csv")]
    public void ImportMistakesExitWithTheirCodes(ErrorCode expected, params string[] args)
    {
        // A real file lets a case pass the path check and reach the next one. The
        // LangCodeMSANullOrEmpty case also passes this file to --xml.
        Write("exists.csv", "x");
        // Any argument with a dot is treated as a file name and placed in the test directory, so
        // "missing.csv" points to a path there that does not exist.
        var paths = args.Select(a => a.Contains('.') ? PathOf(a) : a);

        Assert.Equal(expected, Run(["import", .. paths]));
    }

    [Fact]
    public void AnEmptyLogPathExitsWithItsCode()
    {
        // Calls Main directly, waits for its task and casts the int result. An empty --log value
        // fails before the template would be written.
        Assert.Equal(ErrorCode.LogFilePathNullOrEmpty,
            (ErrorCode)Program.Main(["import", "--template", "--csv", PathOf("t.csv"), "--log", ""]).GetAwaiter().GetResult());
    }
}
