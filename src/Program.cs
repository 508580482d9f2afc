/*
 * Parses one of three verbs (import, outlook or gmail) with CommandLineParser and checks each
 * verb's switches and files in a fixed order. It returns an ErrorCode cast to int as the exit
 * code, and the first failed check decides it. Every verb first points NLog at the --log file; a
 * missing --log stops before any verb runs, so nothing is logged. Import and outlook keep their
 * options in public static properties before any work starts. The actual importing, Graph and
 * Gmail work is handed to ImporterTools, Outlook, GraphHelper and GmailHelper; the last two public
 * methods read embedded JSON settings and open a URL.
 */
using System.Diagnostics;
using System.Reflection;
using System.Text.Json;
using System.Xml.Serialization;

using CommandLine;

using Microsoft.Extensions.Configuration;

using NLog;
using NLog.Config;
using NLog.Targets;

using MSATools.Gmail;
using MSATools.Graph;
using MSATools.Importers;
using MSATools.XMLData.MWB;
using MSATools.XMLData.SRR;

namespace MSATools;

/// <summary>
/// Options every verb shares.
/// </summary>
internal abstract class CommonOptions
{
    /// <summary>
    /// Required in practice: Main rejects any verb whose value is null or empty before the log is
    /// configured.
    /// </summary>
    [Option("log", HelpText = "Path of the log file.")]
    public string? LogFilePath { get; set; }
}

[Verb("import", HelpText = "Import history into the history XML file, or students into the publisher database.")]
internal class ImportOptions : CommonOptions
{
    /// <summary>
    /// The value None is rejected by RunImport; CLM, Generic and Students are tested as separate
    /// flags.
    /// </summary>
    [Option("mode", HelpText = "CLM, Generic and/or Students (comma separated).")]
    public EnumImportMode Mode { get; set; }

    /// <summary>
    /// Needed by every import: with --template it is the output path and need not exist, otherwise
    /// the file must exist.
    /// </summary>
    [Option("csv", HelpText = "CSV file to import (or to write with --template).")]
    public string? CsvFilePath { get; set; }

    /// <summary>
    /// Checked, and required to exist, only when CLM or Generic is in --mode.
    /// </summary>
    [Option("xml", HelpText = "History XML file.")]
    public string? XmlFilePath { get; set; }

    /// <summary>
    /// Required only when CLM or Students is in --mode.
    /// </summary>
    [Option("lang", HelpText = "CLMExplorer language code, e.g. en.")]
    public string? LanguageCode { get; set; }

    /// <summary>
    /// Required only when CLM or Generic is in --mode.
    /// </summary>
    [Option("langmsa", HelpText = "MSA language code, e.g. en.")]
    public string? LanguageCodeMSA { get; set; }

    [Option("reset", HelpText = "Empty the publisher database before importing students.")]
    public bool ResetPublisherDatabase { get; set; }

    [Option("notes", HelpText = "EmailAddress, PhoneNumber or Remarks: what goes into a new publisher's notes.")]
    public EnumNotesModeCLM NotesMappingMode { get; set; }

    /// <summary>
    /// Checked before the file and mode checks, so --template needs only --csv.
    /// </summary>
    [Option("template", HelpText = "Write an empty generic history CSV file at --csv.")]
    public bool CreateTemplate { get; set; }
}

[Verb("outlook", HelpText = "Publish schedules to an Outlook calendar through Microsoft Graph.")]
internal class OutlookOptions : CommonOptions
{
    /// <summary>
    /// Compared without regard to case; any value other than these four gives ModeSwitchInvalid.
    /// </summary>
    [Option("mode", HelpText = "calendars, mwb, srr or signout.")]
    public string? Mode { get; set; }

    [Option("token", HelpText = "Path of the saved sign-in record.")]
    public string? TokenCachePath { get; set; }

    [Option("calendars", HelpText = "Path of the calendar list XML file to write.")]
    public string? CalendarListPath { get; set; }

    /// <summary>
    /// Required, and must exist, only for mwb and srr.
    /// </summary>
    [Option("events", HelpText = "MWB or SRR XML file to publish.")]
    public string? CalendarEventsPath { get; set; }
}

[Verb("gmail", HelpText = "Send mail through the Gmail API, or revoke its access.")]
internal class GmailOptions : CommonOptions
{
    /// <summary>
    /// None is accepted only together with --revoke.
    /// </summary>
    [Option("send", HelpText = "Test, Simple and/or Normal (comma separated).")]
    public EnumSendMode SendMode { get; set; }

    /// <summary>
    /// When set, RunGmail revokes and returns before sending anything, even if --send was also
    /// given.
    /// </summary>
    [Option("revoke", HelpText = "Revoke the saved Gmail access.")]
    public bool Revoke { get; set; }

    [Option("from", HelpText = "Sender address.")]
    public string? From { get; set; }

    [Option("subject", HelpText = "Subject.")]
    public string? Subject { get; set; }

    [Option("body", HelpText = "Body text.")]
    public string? Body { get; set; }

    /// <summary>
    /// Must name an existing file when Normal is in --send; the other modes ignore it.
    /// </summary>
    [Option("attachment", HelpText = "File sent zipped with --send Normal.")]
    public string? Attachment { get; set; }
}

internal class Program
{
    private static readonly Logger _Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Holds a default instance until RunImport stores the parsed options.
    /// </summary>
    public static ImportOptions Options { get; private set; } = new();

    public static OutlookOptions OutlookOptions { get; private set; } = new();

    public static async Task<int> Main(string[] args)
    {
        // Parser.Default writes help and parse errors to the console; any result that is not a
        // parsed verb falls to InvalidCommandLineArgument below.
        var result = Parser.Default.ParseArguments<ImportOptions, OutlookOptions, GmailOptions>(args);

        // The arms are tried in order: the first matches any verb without --log, so the verb arms
        // run only once a log path exists. Only the outlook arm awaits.
        ErrorCode error = result switch
        {
            Parsed<object> { Value: CommonOptions options } when string.IsNullOrEmpty(options.LogFilePath)
                => ErrorCode.LogFilePathNullOrEmpty,
            Parsed<object> { Value: ImportOptions options } => RunImport(options),
            Parsed<object> { Value: OutlookOptions options } => await RunOutlook(options),
            Parsed<object> { Value: GmailOptions options } => RunGmail(options),
            _ => ErrorCode.InvalidCommandLineArgument
        };

        // Every path, early error returns included, reaches this flush, so buffered NLog output is
        // written before the process exits.
        LogManager.Flush();
        return (int)error;
    }

    private static void ConfigureLog(string path)
    {
        // Replaces any earlier NLog configuration with a single file target that takes every
        // level; a relative path resolves against the current directory.
        var config = new LoggingConfiguration();
        config.AddRuleForAllLevels(new FileTarget("log") { FileName = Path.GetFullPath(path) });
        LogManager.Configuration = config;
    }

    private static ErrorCode RunImport(ImportOptions options)
    {
        // Stored before any check, so Program.Options reflects these options even when the run
        // fails early.
        Options = options;
        ConfigureLog(options.LogFilePath!);

        // Checked outside the try, so this failure returns without being logged.
        if (string.IsNullOrEmpty(options.CsvFilePath))
            return ErrorCode.CsvFilePathNullEmpty;

        try
        {
            if (options.CreateTemplate)
            {
                ImporterTools.CreateEmptyHistoryFile(options.CsvFilePath);
                return ErrorCode.NoError;
            }

            if (!File.Exists(options.CsvFilePath))
                return ErrorCode.CsvFilePathPathNotFound;

            if (options.Mode == EnumImportMode.None)
                return ErrorCode.InvalidImportMode;

            // CLM and Generic both need an existing --xml file and the MSA language code.
            if (options.Mode.HasFlag(EnumImportMode.CLM) || options.Mode.HasFlag(EnumImportMode.Generic))
            {
                if (string.IsNullOrEmpty(options.XmlFilePath))
                    return ErrorCode.XmlFilePathNullEmpty;

                if (!File.Exists(options.XmlFilePath))
                    return ErrorCode.XmlPathNotFound;

                if (string.IsNullOrEmpty(options.LanguageCodeMSA))
                    return ErrorCode.LangCodeMSANullOrEmpty;
            }

            // CLM and Students both need the CLMExplorer language code; Generic alone does not.
            if ((options.Mode.HasFlag(EnumImportMode.CLM) || options.Mode.HasFlag(EnumImportMode.Students))
                && string.IsNullOrEmpty(options.LanguageCode))
                return ErrorCode.LangCodeNullOrEmpty;

            var importer = new ImporterTools();

            // Modes run in the order CLM, Generic, Students; the first that returns false stops
            // the run with FailedToImport.
            if (options.Mode.HasFlag(EnumImportMode.CLM) && !importer.ImportHistoryFromCLMExplorer())
                return ErrorCode.FailedToImport;

            if (options.Mode.HasFlag(EnumImportMode.Generic) && !importer.ImportHistoryFromGeneric())
                return ErrorCode.FailedToImport;

            if (options.Mode.HasFlag(EnumImportMode.Students) && !importer.ImportStudentsFromCLMExplorer())
                return ErrorCode.FailedToImport;
        }
        catch (Exception ex)
        {
            // Any exception from template writing or importing is logged and reported as
            // Exception; the console only points to the log.
            _Logger.Error(ex);
            Console.WriteLine("Import: See error log.");
            return ErrorCode.Exception;
        }

        return ErrorCode.NoError;
    }

    private static async Task<ErrorCode> RunOutlook(OutlookOptions options)
    {
        // Stored before any check, as in RunImport.
        OutlookOptions = options;
        ConfigureLog(options.LogFilePath!);

        if (string.IsNullOrEmpty(options.Mode))
            return ErrorCode.ModeSwitchNotSpecified;

        // Lowercased once, so "MWB" and "mwb" take the same path through the switch.
        var mode = options.Mode.ToLowerInvariant();
        if (mode is not ("calendars" or "mwb" or "srr" or "signout"))
            return ErrorCode.ModeSwitchInvalid;

        if (mode is "mwb" or "srr")
        {
            if (string.IsNullOrEmpty(options.CalendarEventsPath))
                return ErrorCode.CalendarEventsPathNullEmpty;

            if (!File.Exists(options.CalendarEventsPath))
                return ErrorCode.CalendarEventsPathNotFound;
        }

        try
        {
            // Graph is initialised for every mode, signout included, before the switch runs.
            await Outlook.InitializeGraph(GraphSettings.LoadSettings()!);

            switch (mode)
            {
                case "calendars":
                    return await new Outlook().BuildUserCalenderListAsync();

                case "mwb":
                {
                    // ReadXml logs its own failure and returns null, which maps to ReadMWBData.
                    var data = ReadXml<MWBCalendarData>(options.CalendarEventsPath!);
                    if (data == null)
                        return ErrorCode.ReadMWBData;

                    // Existing events are removed first using the file's MWB settings; a failed
                    // delete stops before any event is added.
                    if (!await Outlook.DeleteCalendarEventsAsync(data.SettingsMWB))
                        return ErrorCode.DeleteCalendarEvents;

                    return await Outlook.AddEventsToCalendarAsync(data) ? ErrorCode.NoError : ErrorCode.AddEventsMWB;
                }

                case "srr":
                {
                    var data = ReadXml<SRRCalendarData>(options.CalendarEventsPath!);
                    if (data == null)
                        return ErrorCode.ReadSRRData;

                    // Same order as mwb: delete using the SRR settings, then add, each failure
                    // with its own code.
                    if (!await Outlook.DeleteCalendarEventsAsync(data.SettingsSRR))
                        return ErrorCode.DeleteCalendarEvents;

                    return await Outlook.AddEventsToCalendarAsync(data) ? ErrorCode.NoError : ErrorCode.AddEventsSRR;
                }

                // Only signout can reach here, since mode was validated above.
                default:
                    // A separate try so that a sign-out failure returns SignOut rather than the
                    // generic Exception.
                    try
                    {
                        GraphHelper.SignOut();
                    }
                    catch (Exception ex)
                    {
                        _Logger.Error(ex);
                        Console.WriteLine("SignOut: See error log.");
                        return ErrorCode.SignOut;
                    }

                    return ErrorCode.NoError;
            }
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            Console.WriteLine("Outlook: See error log.");
            return ErrorCode.Exception;
        }
    }

    /// <summary>
    /// Reads an MWB or SRR file; null when it cannot be read as T.
    /// </summary>
    private static T? ReadXml<T>(string path) where T : class
    {
        // Any exception while opening or deserialising is logged and turns into null, so callers
        // test only for null.
        try
        {
            using var reader = new StreamReader(path);
            return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
        }
        catch (Exception ex)
        {
            _Logger.Error(ex);
            Console.WriteLine("ReadXml: See error log.");
            return null;
        }
    }

    private static ErrorCode RunGmail(GmailOptions options)
    {
        // Logging is configured first; unlike the other verbs, the options are not stored
        // statically.
        ConfigureLog(options.LogFilePath!);

        // None together with --revoke passes, since revoking needs no send mode.
        if (options.SendMode == EnumSendMode.None && !options.Revoke)
            return ErrorCode.GMailInvalidSendMode;

        // File.Exists returns false for a null path, so a missing --attachment also gives
        // GMailInvalidAttachmentPath.
        if (options.SendMode.HasFlag(EnumSendMode.Normal) && !File.Exists(options.Attachment))
            return ErrorCode.GMailInvalidAttachmentPath;

        var gmail = new GmailHelper();
        // A false Connect and a helper that still reports itself unconnected give separate codes.
        if (!gmail.Connect(GmailSettings.LoadSettings()))
            return ErrorCode.GMailUnableToConnect;

        if (!gmail.IsConnected())
            return ErrorCode.GMailNotInitialised;

        if (options.Revoke)
            return gmail.RevokeAccess() ? ErrorCode.NoError : ErrorCode.GMailUnableToRevokeAccess;

        // From, subject and body that were not given are sent as empty strings.
        var from = options.From ?? string.Empty;
        var subject = options.Subject ?? string.Empty;
        var body = options.Body ?? string.Empty;

        // Test, Simple and Normal are sent in that order when flagged; the first failure returns
        // Exception and later modes are skipped.
        if (options.SendMode.HasFlag(EnumSendMode.Test) && !gmail.SendTestEmail(from, subject, body))
            return ErrorCode.Exception;

        if (options.SendMode.HasFlag(EnumSendMode.Simple) && !gmail.SendSimpleEmail(from, subject, body))
            return ErrorCode.Exception;

        if (options.SendMode.HasFlag(EnumSendMode.Normal) && !gmail.SendEmail(from, subject, options.Attachment!))
            return ErrorCode.Exception;

        return ErrorCode.NoError;
    }

    /// <summary>
    /// Reads an embedded JSON resource. Without a section the whole file is read into T; with one,
    /// that section is bound through Microsoft.Extensions.Configuration (keys ignore case), and
    /// environment variables prefixed MSATOOLS_ override it (e.g. MSATOOLS_Settings__BaseUrl).
    /// Returns default when the resource does not exist.
    /// </summary>
    public static T? ReadEmbeddedJsonResource<T>(string resourceName, string? section = null)
    {
        // A missing resource name gives a null stream, so the caller gets default (null for
        // reference types) rather than an exception.
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        if (stream == null)
            return default;

        // Without a section the JSON is deserialised directly, so property names must match
        // exactly in case and environment variables are not applied.
        if (section == null)
            return JsonSerializer.Deserialize<T>(stream);

        // Environment variables are added after the JSON, so MSATOOLS_X__Y overrides key X:Y; Get
        // yields default when the section is absent.
        return new ConfigurationBuilder()
            .AddJsonStream(stream)
            .AddEnvironmentVariables("MSATOOLS_")
            .Build()
            .GetSection(section)
            .Get<T>();
    }

    /// <summary>
    /// Opens the URL in the default browser; where none can start, prints it instead.
    /// </summary>
    public static void OpenUrl(string url)
    {
        try
        {
            // UseShellExecute hands the URL to the operating system's default handler; without it
            // .NET would try to run the URL as a program.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception)
        {
            // Any failure to start is swallowed; the address is printed so the user can open it by
            // hand.
            Console.WriteLine($"Open this address in a browser: {url}");
        }
    }
}
