/*
 * Imports congregation meeting history and student lists from CSV files into an XML history file
 * and a publisher database. The two history importers read CSV rows, skip rows older than 730 days
 * and reject rows whose date is not a Monday. Each kept row is turned into an MSAHistoryWeek, with
 * its labels remapped to MSA translations, and written into the XML as one week element. The
 * translation tables and the publisher database are loaded once in the constructor and shared by
 * every method. Any method that needs a translation table throws if the matching language option
 * was not set.
 */
#region Imports

using System.Globalization;
using System.Xml.Linq;
using CsvHelper;
using MSATools.Importers.CLMExplorer;
using MSATools.Importers.Generic;
using MSATools.PublisherDatabase;
using NLog;

#endregion

// ReSharper disable once CheckNamespace
namespace MSATools.Importers;

internal class ImporterTools
{
    #region Fields

    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// MSA-side translations. Stays null unless Program.Options.LanguageCodeMSA is set;
    /// UpdateHistoryWeekGeneric, UpdateHistoryWeek and AddWeekToHistory throw when it is null.
    /// </summary>
    private readonly MSATranslations? _transMSA;

    /// <summary>
    /// CLM Explorer-side translations. Stays null unless Program.Options.LanguageCode is set;
    /// UpdateHistoryWeek throws without it, and DetectStudentItemDescriptionAndType then falls back
    /// to the raw item type.
    /// </summary>
    private readonly CLMExplorerTranslations? _transCLM;

    /// <summary>
    /// Publisher database that is read in the constructor and added to and saved by
    /// ImportStudentsFromCLMExplorer.
    /// </summary>
    private PublisherDatabaseTools _publisherInfo;

    #endregion

    #region Properties

    /// <summary>
    /// Lets callers swap the publisher database instance after construction. Later imports then
    /// read and write the replacement.
    /// </summary>
    public PublisherDatabaseTools PublisherInfo
    {
        get => _publisherInfo;
        set => _publisherInfo = value;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Reads the publisher database first, then loads each translation table only when its language
    /// option is non-empty. The resource name is built from the code, so a code such as "xx" loads
    /// "language-xx.json" or "msa-translations-xx.json". A load that yields null throws and aborts
    /// construction.
    /// </summary>
    public ImporterTools()
    {
        _publisherInfo = new PublisherDatabaseTools();
        _publisherInfo.ReadPublisherDatabase();

        // An empty or missing language code is not an error here; the table stays null and only
        // the methods that need it fail later.
        if (!string.IsNullOrEmpty(Program.Options.LanguageCode))
        {
            // Read Translations
            _transCLM =
                Program.ReadEmbeddedJsonResource< CLMExplorerTranslations>( //
                    $"language-{Program.Options.LanguageCode}.json");

            if (_transCLM == null)
                throw new ArgumentNullException($"Variable '{nameof(_transCLM)}' cannot be null");
        }

        if (!string.IsNullOrEmpty(Program.Options.LanguageCodeMSA))
        {
            // Read Translations
            _transMSA =
                Program.ReadEmbeddedJsonResource< MSATranslations>( //
                    $"msa-translations-{Program.Options.LanguageCodeMSA}.json");

            if (_transMSA == null)
                throw new ArgumentNullException($"Variable '{nameof(_transMSA)}' cannot be null");
        }
    }

    #endregion

    #region Functions

    /// <summary>
    /// Writes a CSV file that holds only the GenericHistory header row, as a template for
    /// ImportHistoryFromGeneric. An existing file at the path is overwritten.
    /// </summary>
    public static void CreateEmptyHistoryFile( //
        string path)
    {
        using var csvWriter = new StreamWriter(path);
        using var csv = new CsvWriter(csvWriter, CultureInfo.InvariantCulture);
        csv.WriteHeader<GenericHistory>();
    }

    /// <summary>
    /// Returns false at once if either the CSV or the XML file is missing, or if any exception is
    /// thrown. It also returns false if any kept row is not on a Monday. Bad rows are logged and
    /// skipped, and the loop carries on with the rest.
    /// </summary>
    public bool ImportHistoryFromCLMExplorer()
    {
        // Cutoff for old rows; a row dated 731 days back is skipped silently, while one dated 700
        // days back is processed.
        var year = DateTime.Now.AddDays(-730); // two years ago
        var importSuccessful = false;
        if (File.Exists(Program.Options.CsvFilePath) == false)
        {
            _logger.Error("Unable to find the CSV file.");
            return false;
        }

        if (File.Exists(Program.Options.XmlFilePath) == false)
        {
            _logger.Error("Unable to find the XML file.");
            return false;
        }


        try
        {
            using (var reader = new StreamReader(Program.Options.CsvFilePath))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                // Rows are enumerated lazily from the open reader, so all processing has to happen
                // inside these using blocks.
                var records = csv.GetRecords< CLMExplorerHistory>();
                var xdoc = XDocument.Load(Program.Options.XmlFilePath);
                // Set only after both files opened; from here on, individual bad rows clear it
                // rather than returning early.
                importSuccessful = true;

                foreach (var item in records)
                {
                    // Old rows are skipped without logging and do not count against success.
                    if (item.Date < year) continue;


                    if (item.Date.DayOfWeek != DayOfWeek.Monday)
                    {
                        _logger.Error($"Date: {item.Date:dd/MM/yyyy} Error: Date needs to be on a Monday.");
                        importSuccessful = false;
                        continue;
                    }

                    // For this importer the row's own HistoryWeek decides whether a meeting is
                    // written. Rows without a meeting still reach the save below, and no week
                    // element is added for them.
                    var newHistoryWeek = item.HistoryWeek;

                    if (newHistoryWeek.Meeting)
                    {
                        // Must run before AddWeekToHistory: it moves a video item out of the
                        // student lists into Teaching and fills each student's Type and Study. The
                        // detection delegate later reads those fields.
                        UpdateHistoryWeek(ref newHistoryWeek);

                        // No sorting and no duplicate check on this path: the week element is
                        // appended at the end of the root.
                        AddWeekToHistory(ref xdoc, newHistoryWeek, DetectStudentItemDescriptionAndType);
                    }

                    // The timestamp and the save run for every kept Monday row. Weeks written
                    // before a later exception therefore stay in the file even though the method
                    // returns false.
                    xdoc.Root?.SetAttributeValue("DateLastPurged", DateTime.Now.ToString("yyyy-MM-dd"));

                    xdoc.Save(Program.Options.XmlFilePath);
                }
            }
        }
        catch (Exception ex)
        {
            // Parse errors, XML load failures and index errors from the update steps all end up
            // here as a logged false.
            _logger.Error(ex);
            return false;
        }

        return importSuccessful;
    }

    /// <summary>
    /// Same flow as the CLM Explorer import, but each week must pass three checks in order before
    /// it is added. First its codes are mapped and its study numbers checked, then every name must
    /// exist in the publisher database, and last the week is inserted in date order without
    /// duplicates. A failed check logs which step failed and leaves that week out.
    /// </summary>
    public bool ImportHistoryFromGeneric()
    {
        var year = DateTime.Now.AddDays(-730); // two years ago
        var importSuccessful = false;

        // Publisher names are read once, before the file checks, and reused to validate every row.
        var listExistingPublishers = PublisherDatabaseTools.QuickRead();

        if (File.Exists(Program.Options.CsvFilePath) == false)
        {
            _logger.Error("Unable to find the CSV file.");
            return false;
        }

        if (File.Exists(Program.Options.XmlFilePath) == false)
        {
            _logger.Error("Unable to find the XML file.");
            return false;
        }


        try
        {
            using (var reader = new StreamReader(Program.Options.CsvFilePath))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                var records = csv.GetRecords< GenericHistory>();
                var xdoc = XDocument.Load(Program.Options.XmlFilePath);
                importSuccessful = true;

                foreach (var item in records)
                {
                    if (item.Date < year) continue;


                    if (item.Date.DayOfWeek != DayOfWeek.Monday)
                    {
                        _logger.Error($"Date: {item.Date:dd/MM/yyyy} Error: Date needs to be on a Monday.");
                        importSuccessful = false;
                        continue;
                    }

                    var newHistoryWeek = item.HistoryWeek;

                    // This importer takes the meeting flag from the CSV row itself, not from the
                    // built HistoryWeek.
                    if (item.Meeting)
                    {
                        if (UpdateHistoryWeekGeneric(ref newHistoryWeek))
                        {
                            if (ValidatePersonnelToImport(newHistoryWeek, listExistingPublishers))
                            {
                                // The flag is copied onto the week because AddWeekToHistory only
                                // writes the meeting content when the week's own Meeting is true.
                                newHistoryWeek.Meeting = item.Meeting;

                                // Passes no detection delegate, so descriptions and types come
                                // from what UpdateHistoryWeekGeneric already stored. Passing true
                                // asks for date-ordered insertion.
                                if (AddWeekToHistory(ref xdoc, newHistoryWeek, null, true) == false)
                                {
                                    _logger.Error("The function AddWeekToHistory returned false");
                                    importSuccessful = false;
                                }
                            }
                            else
                            {
                                _logger.Error("The function ValidatePersonnelToImport returned false");
                                importSuccessful = false;
                            }
                        }
                        else
                        {
                            _logger.Error("The function UpdateHistoryWeekGeneric returned false");
                            importSuccessful = false;
                        }
                    }

                    xdoc.Root?.SetAttributeValue("DateLastPurged", DateTime.Now.ToString("yyyy-MM-dd"));

                    xdoc.Save(Program.Options.XmlFilePath);
                }
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return false;
        }

        return importSuccessful;
    }

    /// <summary>
    /// Turns the short codes used in generic CSV files into translated MSA labels, working in place
    /// on the week. It returns false on the first unknown talk method, unparsable study number or
    /// out-of-range study number, and the week is then left partly changed. Requires at least three
    /// talk items and, for each class, a description and a study number for every student index.
    /// </summary>
    private bool UpdateHistoryWeekGeneric( //
        ref MSAHistoryWeek historyWeek)
    {
        if (_transMSA == null)
            throw new NullReferenceException("Argument '_transMSA' cannot be null");


        #region Talk Method

        // Any code not listed here is rejected, and matching is case-sensitive: "QAD" maps to
        // QuestionAnswerDemos, while "qad" fails.
        var talkMethodMapping = new Dictionary<string, string>
        {
            // Key = words that the program expects; Value it logs into the database.
            { "D", _transMSA.Discuss },
            { "DD", _transMSA.DiscussDemos },
            { "DDI", _transMSA.DiscussDemosInterviews },
            { "DI", _transMSA.DiscussInterviews },
            { "DV", _transMSA.DiscussVideo },
            { "DVS", _transMSA.DiscussVideos },
            { "QA", _transMSA.QuestionAnswer },
            { "QAD", _transMSA.QuestionAnswerDemos },
            { "QADI", _transMSA.QuestionAnswerDemosInterviews },
            { "QAI", _transMSA.QuestionAnswerInterviews },
            { "T", _transMSA.Talk },
            { "TD", _transMSA.TalkDemos },
            { "TDI", _transMSA.TalkDemosInterviews },
            { "TI", _transMSA.TalkInterviews },
            { "TV", _transMSA.TalkVideo },
            { "TVS", _transMSA.TalkVideos },
            { "V", _transMSA.Video }
        };

        foreach (var talkItem in historyWeek.TalkItems)
        {
            var method = talkItem.Method;
            // An empty or null method is not an error and defaults to DiscussVideo.
            if (!string.IsNullOrEmpty(method))
                if (talkMethodMapping.TryGetValue(method, out var mappedMethod))
                    talkItem.Method = mappedMethod;
                else
                {
                    _logger.Error( //
                        $"Date: {historyWeek.Week:dd/MM/yyyy} Error: Invalid Talk Method ({method}).");
                    return false;
                }
            else
                talkItem.Method = _transMSA.DiscussVideo;
        }

        #endregion


        #region Study Number

        // Each entry must parse as a whole number in 0 to 20: "7" passes, "21" fails the range
        // check and "x" fails the parse. Either failure stops the whole week.
        foreach (var studyNumber in historyWeek.StudentItemStudyNumbers)
            if (int.TryParse(studyNumber, out var intValue))

                // Value is between 0 and 20
                if (intValue is >= 0 and <= 20)
                    continue;

                else
                {
                    _logger.Error( //
                        $"Date: {historyWeek.Week:dd/MM/yyyy} Error: Study Number must be between 0 and 20 ({studyNumber}).");
                    return false;
                }
            else
            {
                _logger.Error( //
                    $"Date: {historyWeek.Week:dd/MM/yyyy} Error: Could not parse Study Number ({studyNumber}).");
                return false;
            }

        #endregion


        #region Student Type and Description

        // Keys are the student-item codes in the CSV. A description that is not a key is kept
        // verbatim as description, main type and aux type alike.
        var descMapping = new Dictionary<string, string>
        {
            { "IC_Video", _transMSA.InitialCallVideo },
            { "RV_Video", _transMSA.ReturnVisitVideo },
            { "IC", _transMSA.InitialCall },
            { "RV", _transMSA.ReturnVisit },
            { "BS", _transMSA.BibleStudy },
            { "T", _transMSA.Talk }
        };

        // The video codes get the fixed type "Sample Conversation" rather than a translated value;
        // the same holds in mapTypeAux.
        var mapTypeMain = new Dictionary<string, string>
        {
            { "IC_Video", "Sample Conversation" },
            { "RV_Video", "Sample Conversation" },
            { "IC", _transMSA.InitialCallMain },
            { "RV", _transMSA.ReturnVisitMain },
            { "BS", _transMSA.BibleStudyMain },
            { "T", _transMSA.TalkMain }
        };

        var mapTypeAux = new Dictionary<string, string>
        {
            { "IC_Video", "Sample Conversation" },
            { "RV_Video", "Sample Conversation" },
            { "IC", _transMSA.InitialCallAux },
            { "RV", _transMSA.ReturnVisitAux },
            { "BS", _transMSA.BibleStudyAux },
            { "T", _transMSA.TalkAux }
        };

        // The loop below overwrites StudentItemDescriptions with translated text while handling
        // class 0. This copy keeps the raw codes so that classes 1 and up still look up the
        // original keys.
        var originalDescriptions = new List<string>(historyWeek.StudentItemDescriptions);

        for (var i = 0; i < historyWeek.NumClasses; i++)
        for (var j = 0; j < historyWeek.StudentItems[i].Count; j++)
        {
            var desc = _transMSA.BibleReading;
            var mainHallType = _transMSA.BibleReadingMain;
            var auxHallType = _transMSA.BibleReadingAux;

            // Index 0 in every class is always treated as the Bible reading, whatever its
            // description says.
            if (j > 0)
            {
                var descKey = originalDescriptions[j];
                desc = descKey;

                mainHallType = desc;
                auxHallType = desc;

                // For example, the code "RV" at index 2 gives the ReturnVisit description,
                // ReturnVisitMain for class 0 and ReturnVisitAux for the other classes.
                if (descMapping.TryGetValue(descKey, out var descMatch))
                {
                    desc = descMatch;

                    mainHallType = mapTypeMain[descKey];
                    auxHallType = mapTypeAux[descKey];
                }
            }


            // Only the main class writes the shared description list, so each index ends up with a
            // single description that all classes share.
            if (i == 0)
            {
                // Main Hall
                historyWeek.StudentItems[i][j].Type = mainHallType;
                historyWeek.StudentItemDescriptions[j] = desc;
            }
            else
            {
                // Auxillary Class
                historyWeek.StudentItems[i][j].Type = auxHallType;
            }

            // The study number is taken by index only, so every class gets the same number for the
            // same item position.
            historyWeek.StudentItems[i][j].Study = historyWeek.StudentItemStudyNumbers[j];
        }

        #endregion


        #region Talk Item Description and Method

        // Fixed values replace whatever the mapping loop set for talk items 1 and 2. Only the
        // other talk items keep the method given in the CSV.
        historyWeek.TalkItems[1].Theme = _transMSA.SpiritualGems;
        historyWeek.TalkItems[1].Method = _transMSA.QuestionAnswer;
        historyWeek.TalkItems[2].Theme = _transMSA.Presentations;
        historyWeek.TalkItems[2].Method = _transMSA.DiscussVideo;

        #endregion

        return true;
    }

    /// <summary>
    /// Reshapes a week read from CLM Explorer. A video item among the first student slots becomes
    /// the Teaching entry, then each student's Type and Study are filled from the shared per-index
    /// lists. Indexes 0 to 4 of TalkItems and 0 to 2 of StudentItems and Teaching are used
    /// directly, so smaller lists throw. Throws if either translation table is missing.
    /// </summary>
    private void UpdateHistoryWeek(ref MSAHistoryWeek historyWeek)
    {
        if (_transCLM == null)
            throw new NullReferenceException("Argument '_transCLM' cannot be null");

        if (_transMSA == null)
            throw new NullReferenceException("Argument '_transMSA' cannot be null");


        // Set method to discuss video for talks, instead of all discuss video
        historyWeek.TalkItems[0].Method = _transMSA.Talk;
        historyWeek.TalkItems[1].Method = _transMSA.QuestionAnswer;
        historyWeek.TalkItems[2].Method = _transMSA.DiscussVideo;
        historyWeek.TalkItems[3].Method = _transMSA.DiscussVideo;
        historyWeek.TalkItems[4].Method = _transMSA.DiscussVideo;


        // If Video item is the first student item
        if (historyWeek.StudentItemDescriptions[1] == _transCLM.Video)
        {
            // Reached when the video sits at student index 1, right after the Bible reading; each
            // of the three classes gives its name at that slot to Teaching.
            historyWeek.HasTeachingItem = true;

            // Copy item to teaching
            historyWeek.Teaching[0] = historyWeek.StudentItems[0][1].Name;
            historyWeek.Teaching[1] = historyWeek.StudentItems[1][1].Name;
            historyWeek.Teaching[2] = historyWeek.StudentItems[2][1].Name;

            // Remove key items
            historyWeek.StudentItemDescriptions.RemoveAt(1);
            // The slot is removed from the descriptions, the study numbers and all three class
            // lists together, so their indexes stay aligned.
            historyWeek.StudentItemStudyNumbers.RemoveAt(1);

            historyWeek.StudentItems[0].RemoveAt(1);
            historyWeek.StudentItems[1].RemoveAt(1);
            historyWeek.StudentItems[2].RemoveAt(1);

            // Add new replacement items
            historyWeek.StudentItemDescriptions.Add(string.Empty);
            // An empty slot is appended to every list, so the counts are the same as before the
            // removal. The empty description later gives the slot an empty Type.
            historyWeek.StudentItemStudyNumbers.Add("0");

            historyWeek.StudentItems[0].Add( //
                new MSAHistoryItemStudent());
            historyWeek.StudentItems[1].Add( //
                new MSAHistoryItemStudent());
            historyWeek.StudentItems[2].Add( //
                new MSAHistoryItemStudent());
        }
        // Else if Video item exists
        else if (historyWeek.StudentItemDescriptions[2] == _transCLM.Video)
        {
            // Video at index 2: the slot is kept in place but blanked, and its names move to
            // Teaching.
            historyWeek.HasTeachingItem = true;

            historyWeek.Teaching[0] = historyWeek.StudentItems[0][2].Name;
            historyWeek.Teaching[1] = historyWeek.StudentItems[1][2].Name;
            historyWeek.Teaching[2] = historyWeek.StudentItems[2][2].Name;

            historyWeek.StudentItems[0][2].Name = string.Empty;
            historyWeek.StudentItems[1][2].Name = string.Empty;
            historyWeek.StudentItems[2][2].Name = string.Empty;

            historyWeek.StudentItemDescriptions[2] = string.Empty;
        }

        // Type comes from the shared description list by index, so a slot that was blanked above
        // gets an empty Type. AddWeekToHistory writes that out as Included="0".
        for (var i = 0; i < historyWeek.NumClasses; i++)
        for (var j = 0; j < historyWeek.StudentItems[i].Count; j++)
        {
            historyWeek.StudentItems[i][j].Type = historyWeek.StudentItemDescriptions[j];
            historyWeek.StudentItems[i][j].Study = historyWeek.StudentItemStudyNumbers[j];
            // An empty study number is stored as "0" so the Counsel attribute is never blank.
            if (historyWeek.StudentItems[i][j].Study == string.Empty)
                historyWeek.StudentItems[i][j].Study = "0";
        }
    }

    /// <summary>
    /// Builds one week element and adds it under the XML root. The element is named "W" followed by
    /// the week date as yyyyMMdd. With bSort it returns false when a week of that name already
    /// exists and otherwise inserts it before the first later week. Without bSort it always appends
    /// and returns true.
    /// </summary>
    private bool AddWeekToHistory( //
        ref XDocument xdoc, MSAHistoryWeek historyWeek,
        DetectStudentItemDescriptionAndTypeDelegate? funcDetectStudentItemDescriptionAndType,
        bool bSort = false)
    {
        if (_transMSA == null)
            throw new NullReferenceException("Argument '_transMSA' cannot be null");

        var week = new XElement("W" + historyWeek.Week.ToString("yyyyMMdd"));

        // For a week without a meeting the element stays empty but is still added.
        if (historyWeek.Meeting)
        {
            var chairEl = new XElement("Chairman",
                historyWeek.Chairman
            );
            var auxCounsellingEl = new XElement("AuxCounsellor1",
                historyWeek.AuxCounsellor1
            );
            var cbsAuxCounsellingEl = new XElement("AuxCounsellor2",
                historyWeek.AuxCounsellor2
            );
            var zoomHostEl = new XElement("VideoConferenceHost",
                historyWeek.Host
            );
            var zoomCoHostEl = new XElement("VideoConferenceCohost",
                historyWeek.Cohost
            );
            var prayerOpenEl = new XElement("PrayerOpen",
                historyWeek.PrayerOpen
            );
            var prayerCloseEl = new XElement("PrayerClose",
                historyWeek.PrayerClose
            );
            var cbsConductorEl = new XElement("CBSConductor",
                historyWeek.CBSConductor
            );
            var cbsReaderEl = new XElement("CBSReader",
                historyWeek.CBSReader
            );
            // ReviewQuestion is always written with empty text.
            var reviewQuestionEl = new XElement("ReviewQuestion",
                string.Empty
            );

            // The child order here is the order the elements appear in the saved XML.
            week.Add(chairEl,
                auxCounsellingEl,
                cbsAuxCounsellingEl,
                zoomHostEl,
                zoomCoHostEl,
                prayerOpenEl,
                prayerCloseEl,
                cbsConductorEl,
                cbsReaderEl,
                reviewQuestionEl
            );


            // NOTE: Currently each column value is read directly from the class, so TalkItems[0].Name etc.
            var talkItemsEl = new XElement("Items", //
                new XAttribute("ItemCount", historyWeek.TalkItems.Count)
            );

            // ItemCount above equals the number of Item children written here.
            foreach (var ti in historyWeek.TalkItems)
                talkItemsEl.Add(new XElement("Item",
                    new XElement("Name", ti.Name),
                    new XElement("Theme", ti.Theme),
                    new XElement("Method", ti.Method)
                ));

            week.Add(talkItemsEl);


            // Teaching is always written, and it stays empty unless HasTeachingItem is set; one
            // Name per class is then tagged with its class index.
            XElement teachingEl = new("Teaching");
            if (historyWeek.HasTeachingItem)
                for (var i = 0; i < historyWeek.NumClasses; i++)
                    teachingEl.Add(new XElement("Name", //
                        new XAttribute("Class", i),
                        new XText(historyWeek.Teaching[i])
                    ));

            week.Add(teachingEl);


            var studentItemsEl = new XElement("StudentItems");

            // Student items from all classes go into one flat StudentItems list. Each class writes
            // its items in order, and within a class, every item after the first is followed by
            // its assistant row.
            for (var i = 0; i < historyWeek.NumClasses; i++)
            {
                var first = true; // NOTE: Only the first would be the Bible Study.

                var j = -1;
                foreach (var si in historyWeek.StudentItems[i])
                {
                    j++;

                    string desc, type;

                    // Without a delegate, the type comes from the item and the description from
                    // the shared list by the same index j in every class.
                    if (funcDetectStudentItemDescriptionAndType != null)
                        funcDetectStudentItemDescriptionAndType.Invoke(si, first, i, out desc, out type);
                    else
                    {
                        type = si.Type;
                        desc = historyWeek.StudentItemDescriptions[j];
                    }


                    var studentItemEl = new XElement("Item",
                        new XElement("Name",
                            new XAttribute("Counsel", si.Study),
                            new XAttribute("NextCounsel", "0"),
                            new XAttribute("Completed", "1"),
                            new XText(si.Name)
                        ),
                        new XElement("Type", type),
                        new XElement("Description", desc)
                    );

                    // The first item of each class gets no Included attribute; the later ones are
                    // included only when their Type is non-empty.
                    if (first == false)
                        studentItemEl.SetAttributeValue("Included", si.Type == string.Empty ? "0" : "1");

                    studentItemsEl.Add(studentItemEl);


                    // The assistant row carries the student item's type as its description, which
                    // links it to the item above it.
                    if (first == false)
                    {
                        // Auxiliary Student Item

                        var auxStudentItemEl = new XElement("Item",
                            new XAttribute("Included", si.Type == string.Empty ? "0" : "1"),
                            new XElement("Name", si.Assistant),
                            new XElement("Type", _transMSA.Assistant),
                            new XElement("Description", type) // Student Item Type
                        );

                        studentItemsEl.Add(auxStudentItemEl);
                    }

                    first = false;
                }
            }

            week.Add(studentItemsEl);

            // Two identical DemoItems elements with Count 0 are written.
            week.Add(new XElement("DemoItems", new XAttribute("Count", "0")));
            week.Add(new XElement("DemoItems", new XAttribute("Count", "0")));

            // Public Talk
            {
                // Weekend meeting data is nested under PublicTalkInfo in the same week element.
                var chairmanEl = new XElement("PublicTalkChairman",
                    historyWeek.WeekendMeeting.Chairman
                );
                var ptPrayerOpenEl = new XElement("PrayerOpen",
                    historyWeek.WeekendMeeting.PrayerOpen
                );
                var ptPrayerCloseEl = new XElement("PrayerClose",
                    historyWeek.WeekendMeeting.PrayerClose
                );

                var ptZoomHostEl = new XElement("VideoConferenceHost",
                    historyWeek.WeekendMeeting.Host
                );
                var ptZoomCoHostEl = new XElement("VideoConferenceCohost",
                    historyWeek.WeekendMeeting.Cohost
                );

                var speakerEl = new XElement("PublicTalkSpeaker",
                    historyWeek.WeekendMeeting.PublicTalkSpeaker
                );
                var themeEl = new XElement("PublicTalkTheme",
                    historyWeek.WeekendMeeting.PublicTalkTheme
                );
                var numberEl = new XElement("PublicTalkNumber",
                    historyWeek.WeekendMeeting.PublicTalkNumber
                );

                var hospitalityEl = new XElement("PublicTalkHospitality",
                    historyWeek.WeekendMeeting.PublicTalkHospitality
                );

                var wtConductorEl = new XElement("WatchtowerConductor",
                    historyWeek.WeekendMeeting.WTConductor
                );
                var wtReaderEl = new XElement("WatchtowerReader",
                    historyWeek.WeekendMeeting.WTReader
                );
                var wtBibleReaderEl = new XElement("BibleVersesReader",
                    historyWeek.WeekendMeeting.WTBibleVersesReader
                );

                var interpreterEl = new XElement("Interpreter",
                    historyWeek.WeekendMeeting.Interpreter
                );

                var awaySpeaker1El = new XElement("AwaySpeaker1",
                    historyWeek.WeekendMeeting.AwaySpeaker1
                );
                var awaySpeaker2El = new XElement("AwaySpeaker2",
                    historyWeek.WeekendMeeting.AwaySpeaker2
                );

                var miscEl = new XElement("Misc",
                    historyWeek.WeekendMeeting.Miscellaneous
                );

                week.Add(new XElement("PublicTalkInfo",
                    chairmanEl, //
                    ptPrayerOpenEl, //
                    ptPrayerCloseEl,
                    ptZoomHostEl,
                    ptZoomCoHostEl,
                    speakerEl,
                    themeEl,
                    numberEl,
                    hospitalityEl,
                    wtConductorEl,
                    wtReaderEl,
                    wtBibleReaderEl,
                    interpreterEl,
                    awaySpeaker1El,
                    awaySpeaker2El,
                    miscEl
                ));
            }
        }

        // Sorted insertion assumes the root's children are all week elements named in the
        // "WyyyyMMdd" form.
        if (bSort)
        {
            // Keep items in chronological order if specified (only used for generic import)
            if (xdoc.Root != null)
            {
                // Duplicate check by element name: a second row for the same Monday is rejected,
                // and nothing is added.
                if (xdoc.Root.Elements(week.Name.LocalName).Any())
                {
                    _logger.Error( //
                        $"Date: {historyWeek.Week:dd/MM/yyyy} Error: Week already exists in the history database ({week.Name.LocalName}).");
                    return false;
                }

                // Scans the root's children in document order and takes the first one dated after
                // this week. In a sorted file the new week therefore lands just before the next
                // later week, and it is appended when no later week exists.
                var referenceItem = xdoc.Root
                    .Elements()
                    .Where(weekDB =>
                    {
                        // A root child whose name does not fit the pattern makes ParseExact throw;
                        // the exception reaches the importer's catch and the import returns false.
                        var parsedDateDB = DateTime.ParseExact( //
                            weekDB.Name.LocalName, //
                            "WyyyyMMdd", //
                            CultureInfo.InvariantCulture);

                        return parsedDateDB.Date > historyWeek.Week.Date;
                    }).FirstOrDefault();

                if (referenceItem == null)
                    xdoc.Root.Add(week);
                else
                    referenceItem.AddBeforeSelf(week);
            }
        }
        else
            // Add items in the order they were recorded.
            xdoc.Root?.Add(week);

        return true;
    }

    /// <summary>
    /// Signature for working out a student item's description and type while the XML is written,
    /// from the item, whether it is the first in its class, and the class index.
    /// </summary>
    public delegate void DetectStudentItemDescriptionAndTypeDelegate( //
        MSAHistoryItemStudent studentItem, bool bFirstStudent, int iClass, out string strDesc, out string strType);

    /// <summary>
    /// Maps a CLM Explorer student type to an MSA description and type, where the type differs
    /// between class 0 (main) and other classes (aux). If either translation table is missing, or
    /// the type matches none of the known values, both outputs are the raw item Type.
    /// </summary>
    private void DetectStudentItemDescriptionAndType( //
        MSAHistoryItemStudent studentItem, bool bFirstStudent, int iClass, out string strDesc, out string strType)
    {
        strDesc = studentItem.Type;
        strType = studentItem.Type;

        if (_transMSA != null && _transCLM != null)
        {
            // The first item of a class is always the Bible reading, whatever its Type holds.
            if (bFirstStudent)
            {
                strDesc = _transMSA.BibleReading;
                strType = iClass == 0 ? _transMSA.BibleReadingMain : _transMSA.BibleReadingAux;
            }
            else
            {
                // Comparisons are exact string matches against the CLM translations; the video
                // types get the fixed type "Sample Conversation" in every class.
                if (studentItem.Type == _transCLM.IC_Video)
                {
                    strDesc = _transMSA.InitialCallVideo;
                    strType = "Sample Conversation";
                }
                else if (studentItem.Type == _transCLM.RV_Video)
                {
                    strDesc = _transMSA.ReturnVisitVideo;
                    strType = "Sample Conversation";
                }
                else if (studentItem.Type == _transCLM.InitialCall)
                {
                    strDesc = _transMSA.InitialCall;
                    strType = iClass == 0 ? _transMSA.InitialCallMain : _transMSA.InitialCallAux;
                }
                else if (studentItem.Type == _transCLM.ReturnVisit)
                {
                    strDesc = _transMSA.ReturnVisit;
                    strType = iClass == 0 ? _transMSA.ReturnVisitMain : _transMSA.ReturnVisitAux;
                }
                else if (studentItem.Type == _transCLM.BibleStudy)
                {
                    strDesc = _transMSA.BibleStudy;
                    strType = iClass == 0 ? _transMSA.BibleStudyMain : _transMSA.BibleStudyAux;
                }
                else if (studentItem.Type == _transCLM.Talk)
                {
                    strDesc = _transMSA.Talk;
                    strType = iClass == 0 ? _transMSA.TalkMain : _transMSA.TalkAux;
                }
            }
        }
    }

    /// <summary>
    /// Checks that every non-empty name in the week is in the publisher list; empty or null names
    /// are allowed. Every name is checked and logged even after the first failure, so one run
    /// reports all missing names.
    /// </summary>
    private static bool ValidatePersonnelToImport( //
        MSAHistoryWeek historyWeek, List<string>? listExistingPublishers)
    {
        // Local function that reads listExistingPublishers from the enclosing method; the null
        // check below runs before any call to it.
        bool ValidatePersonnelName(DateTime week, string? strName)
        {
            // The match is exact and case-sensitive, so the name must be spelled exactly as in the
            // database.
            if (!string.IsNullOrEmpty(strName) && !listExistingPublishers.Contains(strName))
            {
                _logger.Error( //
                    $"Date: {week:dd/MM/yyyy} Error: Name not found Publishers Database ({strName}).");
                return false;
            }

            return true;
        }

        var importSuccessful = true;

        // A null list throws and is not treated as empty, and the generic importer's catch turns
        // this into a failed import.
        if (listExistingPublishers == null)
            throw new ArgumentNullException(nameof(listExistingPublishers));


        // Theoretically this should be validated in the publisher database, but in easier formatted.
        foreach (var item in historyWeek.TalkItems)
            if (!ValidatePersonnelName(historyWeek.Week, item.Name))
                importSuccessful = false;

        // Both the student and the assistant of every item in every class are checked.
        for (var i = 0; i < historyWeek.NumClasses; i++)
            foreach (var item in historyWeek.StudentItems[i])
            {
                if (!ValidatePersonnelName(historyWeek.Week, item.Name))
                    importSuccessful = false;

                if (!ValidatePersonnelName(historyWeek.Week, item.Assistant))
                    importSuccessful = false;
            }


        // Teaching names are checked only when the week has a teaching item, matching when
        // AddWeekToHistory writes them.
        if (historyWeek.HasTeachingItem)
            foreach (var items in historyWeek.Teaching)
                if (!ValidatePersonnelName(historyWeek.Week, items))
                    importSuccessful = false;


        // The remaining single-person roles of the midweek and weekend meetings are checked
        // together.
        foreach (var item in new List<string?>
                 {
                     historyWeek.Host,
                     historyWeek.Cohost,
                     historyWeek.ZoomAttendant,
                     historyWeek.Chairman,
                     historyWeek.AuxCounsellor1,
                     historyWeek.AuxCounsellor2,
                     historyWeek.PrayerOpen,
                     historyWeek.PrayerClose,
                     historyWeek.CBSConductor,
                     historyWeek.CBSReader,
                     historyWeek.WeekendMeeting.Host,
                     historyWeek.WeekendMeeting.Cohost,
                     historyWeek.WeekendMeeting.ZoomAttendant,
                     historyWeek.WeekendMeeting.Chairman,
                     historyWeek.WeekendMeeting.AwaySpeaker1,
                     historyWeek.WeekendMeeting.AwaySpeaker2,
                     historyWeek.WeekendMeeting.Interpreter,
                     historyWeek.WeekendMeeting.PrayerOpen,
                     historyWeek.WeekendMeeting.PrayerClose,
                     historyWeek.WeekendMeeting.WTConductor,
                     historyWeek.WeekendMeeting.WTReader,
                     historyWeek.WeekendMeeting.WTBibleVersesReader
                 })
            if (!ValidatePersonnelName(historyWeek.Week, item))
                importSuccessful = false;

        return importSuccessful;
    }

    /// <summary>
    /// Adds publishers from a CLM Explorer student CSV to the publisher database and saves it once
    /// at the end. It returns false if the CSV is missing, if adding a publisher fails or if an
    /// exception is thrown; in that case the data is not saved by this call. It loads its own
    /// translation table, so it does not rely on the one loaded in the constructor.
    /// </summary>
    public bool ImportStudentsFromCLMExplorer()
    {
        if (File.Exists(Program.Options.CsvFilePath) == false)
            return false;

        try
        {
            // Read Translations
            var trans = Program.ReadEmbeddedJsonResource< CLMExplorerTranslations>( //
                $"language-{Program.Options.LanguageCode}.json");

            // A missing resource for the language code ends up in the catch below and makes the
            // call return false.
            if (trans == null)
                throw new ArgumentNullException("Argument 'trans' cannot be null");


            using (var reader = new StreamReader(Program.Options.CsvFilePath))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                var records = csv.GetRecords< CLMExplorerStudent>();


                // With the reset option every existing publisher is cleared first, so all CSV rows
                // are then added as new.
                if (Program.Options.ResetPublisherDatabase)
                    _publisherInfo.PublisherData.Reset();


                foreach (var item in records)
                {
                    #region Prepare the data

                    // AltName, not any other name column, is the key used to find and add
                    // publishers.
                    var strName = item.AltName;

                    // Only an exact match with the translated "Sister" value gives Female; any
                    // other value, including an empty one, gives Male.
                    var gRet = Gender.Male;
                    if (item.Gender == trans.Sister)
                        gRet = Gender.Female;

                    // Role is compared with the fixed strings "MS" and "Elder", not with
                    // translations; any other value means not appointed.
                    var appointed = Appointed.NotAppointed;
                    if (item.Role == "MS")
                        appointed = Appointed.MinisterialServant;
                    else if (item.Role == "Elder")
                        appointed = Appointed.Elder;

                    // Email is the default notes value; the mapping option can switch it to the
                    // phone number or the remarks.
                    var notesData = item.EmailAddress;

                    if (Program.Options.NotesMappingMode == EnumNotesModeCLM.PhoneNumber)
                        notesData = item.PhoneNumber;
                    else if (Program.Options.NotesMappingMode == EnumNotesModeCLM.Remarks)
                        notesData = item.Remarks;

                    #endregion


                    // Rows whose name already exists are skipped entirely, so their details and
                    // capabilities are not updated.
                    if (!_publisherInfo.PublisherExists(strName))
                    {
                        // Insert new value
                        if (_publisherInfo.AddPublisher(strName, notesData, gRet, appointed, Serving.Publisher, true, true, true) == false)
                            return false;

                        // Capabilities are set on the stored publisher fetched back by name after
                        // the add.
                        _publisherInfo.GetPublisher(strName, out var publisher, out var bFound);
                        if (bFound && publisher != null)
                        {
                            // Split into list and check for known values
                            foreach (var useFor in item.UseFor.Split(','))
                            {
                                if (useFor == trans.Assistant)
                                    publisher.SetCanUseFor(true, AssignmentType.Assistant);

                                if (useFor == trans.BibleReading)
                                    publisher.SetCanUseFor(true, AssignmentType.StudentBibleReading);

                                if (useFor == trans.ConductorCBS)
                                    publisher.SetCanUseFor(true, AssignmentType.ConductorCBS);

                                if (useFor == trans.ReaderCBS)
                                    publisher.SetCanUseFor(true, AssignmentType.ReaderCBS);

                                if (useFor == trans.Chairman)
                                    publisher.SetCanUseFor(true, AssignmentType.Chairman);

                                if (useFor == trans.Demonstration)
                                {
                                    publisher.SetCanUseFor(true, AssignmentType.StudentDiscussion);
                                    publisher.SetCanUseFor(true, AssignmentType.Demonstration);
                                }

                                if (useFor == trans.Living)
                                    publisher.SetCanUseFor(true, AssignmentType.OCLMLiving);

                                if (useFor == trans.Prayer)
                                    publisher.SetCanUseFor(true, AssignmentType.Prayer);

                                if (useFor == trans.SpiritualGems)
                                    publisher.SetCanUseFor(true, AssignmentType.OCLMGems);

                                if (useFor == trans.Talk)
                                    publisher.SetCanUseFor(true, AssignmentType.StudentTalk);

                                if (useFor == trans.TreasuresTalk)
                                    publisher.SetCanUseFor(true, AssignmentType.OCLMTreasures);
                            }
                        }
                    }
                }

                // The save result becomes the method's result.
                return _publisherInfo.SavePublisherData();
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return false;
        }
    }

    #endregion
}
