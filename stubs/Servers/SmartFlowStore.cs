// Stand-in for the data behind SmartFlow's servers (the TMC RWS back office and the microservices):
// what they hold, read from data/smartflow.json (organisations with their provisioning codes and
// workflow packages, TMC systems with their configuration, drivers, hauliers and journeys, reason
// codes). The workflow files of a package are the .json files of its folder under the data folder.
// Start the servers with --data DIR to read another data folder.
using System.Text.Json;
using System.Text.Json.Nodes;

public static class SmartFlowStore
{
    static readonly object Gate = new();
    static JsonObject _data;
    static string _folder;

    public static readonly JsonNodeOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };

    public static void Load(WebApplication app)
    {
        lock (Gate)
        {
            _folder = app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data");
            _data = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(_folder, "smartflow.json")), CaseInsensitive)!;
        }
    }

    public static string Folder => _folder;

    public static T Read<T>(Func<JsonObject, T> read)
    {
        lock (Gate)
            return read(_data);
    }

    public static IEnumerable<JsonObject> Items(JsonNode node, string name) =>
        (node?[name] as JsonArray ?? new JsonArray()).OfType<JsonObject>();

    public static string Text(JsonNode node, string name) =>
        node?[name] is JsonValue value ? value.ToString() : null;

    public static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    public static async Task<JsonObject> ReadBody(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        var text = await reader.ReadToEndAsync();
        if (string.IsNullOrWhiteSpace(text))
            return new JsonObject();
        return JsonNode.Parse(text, CaseInsensitive) as JsonObject ?? new JsonObject();
    }

    public static IResult Json(JsonNode node, int status = 200) =>
        Results.Text(node?.ToJsonString() ?? "null", "application/json", statusCode: status);

    public static IResult Error(int status, int code, string message) =>
        Json(new JsonObject { ["code"] = code, ["message"] = message }, status);
}
