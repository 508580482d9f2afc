// Stand-in for the Microsoft Graph calendar service (the real one cannot be reached here). It
// serves only the calls MSATools makes, on loopback, from a JSON store file of calendars and their
// events that is written back after each change:
//   GET    /v1.0/me/calendars
//   POST   /v1.0/me/calendars/{id}/events
//   GET    /v1.0/me/calendars/{id}/events   ($filter, $orderby, $top with @odata.nextLink)
//   DELETE /v1.0/me/events/{id}
// Usage: GraphServer STORE.json [--urls http://127.0.0.1:5080]
using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace GraphServer;

public static class GraphStubServer
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("Usage: GraphServer STORE.json [--urls http://127.0.0.1:5080]");
            Environment.Exit(2);
        }

        var urlIndex = Array.IndexOf(args, "--urls");
        var url = urlIndex >= 0 && urlIndex + 1 < args.Length ? args[urlIndex + 1] : "http://127.0.0.1:5080";
        Create(args[0], url).Run();
    }

    /// <summary>
    /// Builds the server for a store file; the address must be on loopback (port 0 picks a free
    /// port, see <see cref="BaseAddress"/> once started).
    /// </summary>
    public static WebApplication Create(string storePath, string url)
    {
        var host = new Uri(url).Host;
        if (host != "localhost" && !(IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip)))
            throw new ArgumentException("The stand-in Graph server listens on loopback only.", nameof(url));

        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        // No Authorization header is checked on any route here, unlike Microsoft Graph, which
        // answers 401 to a request without a valid token.
        var app = builder.Build();
        var store = new Store(storePath);

        // Each calendar is returned with only its id and name, unlike Microsoft Graph, which also
        // returns properties such as color, owner and canEdit.
        app.MapGet("/v1.0/me/calendars", () =>
            Results.Json(new JsonObject { ["value"] = store.Calendars() }));

        app.MapPost("/v1.0/me/calendars/{id}/events", async (string id, HttpRequest request) =>
        {
            if (await JsonNode.ParseAsync(request.Body) is not JsonObject ev)
                return Error(400, "BadRequest", "The body is not a JSON object.");

            // The only property added to a new event here is a generated id; Microsoft Graph also
            // fills in server properties such as createdDateTime and lastModifiedDateTime.
            return store.Add(id, ev) is { } created
                ? Results.Json(created, statusCode: 201)
                : Error(404, "ErrorItemNotFound", $"No calendar with id {id}.");
        });

        app.MapGet("/v1.0/me/calendars/{id}/events", (string id, HttpRequest request) =>
        {
            var events = store.Events(id);
            if (events == null)
                return Error(404, "ErrorItemNotFound", $"No calendar with id {id}.");

            var query = request.Query;
            IEnumerable<JsonObject> found = events;
            if (!string.IsNullOrEmpty(query["$filter"]))
            {
                var filter = query["$filter"].ToString();
                found = found.Where(ev => Filter.Matches(ev, filter));
            }
            if (!string.IsNullOrEmpty(query["$orderby"]))
                found = OrderBy(found, query["$orderby"].ToString());

            var list = found.ToList();
            var skip = int.TryParse(query["$skip"], out var s) ? s : 0;
            var top = int.TryParse(query["$top"], out var t) && t > 0 ? t : 10;

            var page = new JsonArray();
            foreach (var ev in list.Skip(skip).Take(top))
                page.Add(ev.DeepClone());

            var result = new JsonObject { ["value"] = page };
            if (skip + top < list.Count)
            {
                var next = query.Where(q => q.Key != "$skip")
                    .Select(q => new KeyValuePair<string, string?>(q.Key, q.Value.ToString()))
                    .Append(new KeyValuePair<string, string?>("$skip", (skip + top).ToString()));
                result["@odata.nextLink"] = $"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}{QueryString.Create(next)}";
            }
            return Results.Json(result);
        });

        app.MapDelete("/v1.0/me/events/{id}", (string id) =>
            store.Delete(id) ? Results.NoContent() : Error(404, "ErrorItemNotFound", $"No event with id {id}."));

        return app;
    }

    /// <summary>The address a started server listens on, e.g. http://127.0.0.1:41234.</summary>
    public static string BaseAddress(WebApplication app) =>
        app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();

    private static IResult Error(int status, string code, string message) =>
        Results.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } }, statusCode: status);

    /// <summary>
    /// Orders by a comma-separated list of "path [asc|desc]" keys.
    /// </summary>
    private static IEnumerable<JsonObject> OrderBy(IEnumerable<JsonObject> events, string orderBy)
    {
        IOrderedEnumerable<JsonObject>? ordered = null;
        foreach (var key in orderBy.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = key.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var desc = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
            Func<JsonObject, string> value = ev => Filter.Value(ev, parts[0]) ?? string.Empty;
            ordered = ordered == null
                ? (desc ? events.OrderByDescending(value, StringComparer.Ordinal) : events.OrderBy(value, StringComparer.Ordinal))
                : (desc ? ordered.ThenByDescending(value, StringComparer.Ordinal) : ordered.ThenBy(value, StringComparer.Ordinal));
        }
        return ordered ?? events;
    }
}

/// <summary>
/// The calendars and their events, kept in memory and written back to the file after each change.
/// </summary>
internal class Store
{
    private readonly string _path;
    private readonly JsonObject _root;
    private readonly object _lock = new();

    public Store(string path)
    {
        _path = path;
        _root = JsonNode.Parse(File.ReadAllText(path))?.AsObject() ?? new JsonObject();
        _root["calendars"] ??= new JsonArray();
    }

    private IEnumerable<JsonObject> CalendarObjects => _root["calendars"]!.AsArray().OfType<JsonObject>();

    private JsonArray? EventArray(string calendarId)
    {
        var calendar = CalendarObjects.FirstOrDefault(c => (string?)c["id"] == calendarId);
        if (calendar == null)
            return null;
        return (calendar["events"] ??= new JsonArray()).AsArray();
    }

    public JsonArray Calendars()
    {
        lock (_lock)
            return new JsonArray(CalendarObjects
                .Select(c => (JsonNode)new JsonObject { ["id"] = c["id"]?.DeepClone(), ["name"] = c["name"]?.DeepClone() })
                .ToArray());
    }

    public List<JsonObject>? Events(string calendarId)
    {
        lock (_lock)
            return EventArray(calendarId)?.OfType<JsonObject>().Select(e => e.DeepClone().AsObject()).ToList();
    }

    public JsonObject? Add(string calendarId, JsonObject ev)
    {
        lock (_lock)
        {
            var events = EventArray(calendarId);
            if (events == null)
                return null;

            ev["id"] = Guid.NewGuid().ToString("N");
            events.Add(ev);
            Save();
            return ev.DeepClone().AsObject();
        }
    }

    public bool Delete(string eventId)
    {
        lock (_lock)
        {
            foreach (var calendar in CalendarObjects)
            {
                var events = calendar["events"]?.AsArray();
                var ev = events?.FirstOrDefault(e => (string?)e?["id"] == eventId);
                if (ev != null)
                {
                    events!.Remove(ev);
                    Save();
                    return true;
                }
            }
            return false;
        }
    }

    private void Save() =>
        File.WriteAllText(_path, _root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
}

/// <summary>
/// Evaluates the OData $filter forms the program sends: clauses joined by "and", each a comparison
/// "path op 'literal'" or "collection/Any(v: ...)" over the elements of a collection.
/// </summary>
internal static class Filter
{
    private static readonly Regex Comparison =
        new(@"^(?<path>[\w/]+)\s+(?<op>eq|ne|ge|gt|le|lt)\s+'(?<value>(?:[^']|'')*)'$", RegexOptions.IgnoreCase);

    private static readonly Regex Any =
        new(@"^(?<path>[\w/]+)/any\(\s*(?<var>\w+)\s*:\s*(?<body>.*)\)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    public static bool Matches(JsonNode node, string filter, string? variable = null) =>
        SplitAnd(filter).All(clause => MatchesClause(node, clause.Trim(), variable));

    private static bool MatchesClause(JsonNode node, string clause, string? variable)
    {
        while (clause.StartsWith('(') && clause.EndsWith(')'))
            clause = clause[1..^1].Trim();

        var any = Any.Match(clause);
        if (any.Success)
        {
            var items = Navigate(node, StripVariable(any.Groups["path"].Value, variable)) as JsonArray;
            return items != null && items.Any(item => item != null && Matches(item, any.Groups["body"].Value, any.Groups["var"].Value));
        }

        var comparison = Comparison.Match(clause);
        // Only and-joined comparisons and any() are understood, and anything else throws, which
        // the host answers with 500; Microsoft Graph also accepts or, not and functions such as
        // startswith, and answers a filter it cannot parse with 400.
        if (!comparison.Success)
            throw new FormatException($"Unsupported filter clause: {clause}");

        var actual = Value(node, StripVariable(comparison.Groups["path"].Value, variable));
        var expected = comparison.Groups["value"].Value.Replace("''", "'");
        if (actual == null)
            return false;

        int order = DateTime.TryParse(actual, CultureInfo.InvariantCulture, DateTimeStyles.None, out var a)
                    && DateTime.TryParse(expected, CultureInfo.InvariantCulture, DateTimeStyles.None, out var e)
            ? a.CompareTo(e)
            : string.Compare(actual, expected, StringComparison.OrdinalIgnoreCase);

        return comparison.Groups["op"].Value.ToLowerInvariant() switch
        {
            "eq" => order == 0,
            "ne" => order != 0,
            "ge" => order >= 0,
            "gt" => order > 0,
            "le" => order <= 0,
            _ => order < 0
        };
    }

    private static string StripVariable(string path, string? variable) =>
        variable != null && path.StartsWith(variable + "/", StringComparison.Ordinal) ? path[(variable.Length + 1)..] : path;

    /// <summary>
    /// Splits on " and " outside quotes and parentheses.
    /// </summary>
    private static IEnumerable<string> SplitAnd(string filter)
    {
        int depth = 0, start = 0;
        var quoted = false;
        for (var i = 0; i < filter.Length; i++)
        {
            var c = filter[i];
            if (c == '\'')
                quoted = !quoted;
            else if (!quoted && c == '(')
                depth++;
            else if (!quoted && c == ')')
                depth--;
            else if (!quoted && depth == 0 && string.Compare(filter, i, " and ", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
            {
                yield return filter[start..i];
                start = i + 5;
                i += 4;
            }
        }
        yield return filter[start..];
    }

    /// <summary>
    /// Follows a path such as start/dateTime, matching property names without regard to case.
    /// </summary>
    private static JsonNode? Navigate(JsonNode? node, string path)
    {
        foreach (var name in path.Split('/'))
            node = (node as JsonObject)?.FirstOrDefault(p => p.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value;
        return node;
    }

    public static string? Value(JsonNode node, string path) =>
        Navigate(node, path) is JsonValue value ? value.ToString() : null;
}
