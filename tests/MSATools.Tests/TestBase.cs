using System.Runtime.CompilerServices;
using System.Xml.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MSATools.Tests;

/// <summary>
/// Gives each test its own folders: the application-data folders (publisher database, Gmail
/// token), the temp folder (Gmail outbox) and a work folder for its files; runs the program as its
/// command line does.
/// </summary>
public abstract class TestBase : IDisposable
{
    // Taken once, before any test points TMPDIR at its own folder.
    private static readonly string TempRoot = Path.GetTempPath();

    protected readonly string Dir = Directory.CreateDirectory(Path.Combine(TempRoot, "msatools-test-" + Guid.NewGuid().ToString("N"))).FullName;

    protected TestBase()
    {
        foreach (var (name, sub) in new[] { ("XDG_CONFIG_HOME", "config"), ("XDG_DATA_HOME", "data"), ("TMPDIR", "tmp") })
            Environment.SetEnvironmentVariable(name, Directory.CreateDirectory(Path.Combine(Dir, sub)).FullName + "/");
    }

    public virtual void Dispose()
    {
        Environment.SetEnvironmentVariable("MSATOOLS_Settings__BaseUrl", null);
        Directory.Delete(Dir, true);
    }

    protected string PathOf(string name) => Path.Combine(Dir, name);

    protected string Write(string name, string text)
    {
        File.WriteAllText(PathOf(name), text);
        return PathOf(name);
    }

    /// <summary>Runs a verb with its options, logging to the test's log file.</summary>
    protected ErrorCode Run(params string[] args) =>
        (ErrorCode)Program.Main([.. args, "--log", PathOf("log.txt")]).GetAwaiter().GetResult();

    protected string Log => File.Exists(PathOf("log.txt")) ? File.ReadAllText(PathOf("log.txt")) : "";

    /// <summary>The Monday <paramref name="weeksAgo"/> weeks before this week's Monday.</summary>
    protected static DateTime Monday(int weeksAgo) =>
        DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7) - 7 * weeksAgo);

    protected static string RepoFile(string relative, [CallerFilePath] string here = "") =>
        Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here)!, "..", "..", relative));

    protected static XElement LoadXml(string path) => XDocument.Load(path).Root!;
}
