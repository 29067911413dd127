// Stand-in for the Couchbase Sync Gateway that the Click & Collect notifications replicate through.
// Plain: documents are kept in memory per database, each with the sequence of its last change, and
// handed to the replicator stand-in (stubs/Couchbase.Lite/Sync.cs) over this HTTP protocol:
//   POST /{db}/_bulk_docs   {"docs":[{"_id":..,"_deleted":false,...}]}  stores pushed documents
//   GET  /{db}/_changes?since=N&channels=a,b                           changes after sequence N
//   PUT  /{db}/{id} and GET /{db}/{id}                                 one document, for the back office
// A document's channel is its "channels" list, else "{OrganisationId}-{Destination}" (the sync
// function the app's channel names are made for).
using System.Text.Json.Nodes;

public static class SyncGateway
{
    static readonly Dictionary<string, Bucket> Buckets = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("/{db}/_bulk_docs", async (string db, HttpRequest request) =>
        {
            var body = (JsonObject)(await JsonNode.ParseAsync(request.Body))!;
            var bucket = BucketFor(db);
            lock (bucket)
            {
                foreach (JsonObject doc in body["docs"]!.AsArray().Cast<JsonObject>())
                    bucket.Put((string)doc["_id"]!, doc);
            }
            return Results.Created($"/{db}/_bulk_docs", null);
        });

        app.MapGet("/{db}/_changes", (string db, long? since, string? channels) =>
        {
            var wanted = string.IsNullOrEmpty(channels) ? null : channels.Split(',').ToHashSet();
            var bucket = BucketFor(db);
            lock (bucket)
            {
                var results = new JsonArray();
                foreach (var entry in bucket.Docs.Values.Where(e => e.Sequence > (since ?? 0)).OrderBy(e => e.Sequence))
                {
                    if (wanted != null && !Channels(entry.Doc).Any(wanted.Contains))
                        continue;
                    results.Add(new JsonObject
                    {
                        ["seq"] = entry.Sequence,
                        ["id"] = (string)entry.Doc["_id"]!,
                        ["deleted"] = entry.Deleted,
                        ["doc"] = entry.Doc.DeepClone()
                    });
                }
                return Results.Json(new JsonObject { ["results"] = results, ["last_seq"] = bucket.LastSequence });
            }
        });

        app.MapPut("/{db}/{id}", async (string db, string id, HttpRequest request) =>
        {
            Put(db, id, (JsonObject)(await JsonNode.ParseAsync(request.Body))!);
            return Results.Created($"/{db}/{id}", null);
        });

        app.MapGet("/{db}/{id}", (string db, string id) =>
        {
            var bucket = BucketFor(db);
            lock (bucket)
            {
                return bucket.Docs.TryGetValue(id, out var entry) && !entry.Deleted
                    ? Results.Json(entry.Doc.DeepClone())
                    : Results.NotFound();
            }
        });
    }

    /// <summary>
    /// A document put by PUT /{db}/{id} or by the back office.
    /// </summary>
    internal static void Put(string db, string id, JsonObject doc)
    {
        var bucket = BucketFor(db);
        lock (bucket)
            bucket.Put(id, doc);
    }

    static Bucket BucketFor(string db)
    {
        lock (Buckets)
        {
            if (!Buckets.TryGetValue(db, out var bucket))
                Buckets[db] = bucket = new Bucket();
            return bucket;
        }
    }

    static IEnumerable<string> Channels(JsonObject doc)
    {
        if (doc["channels"] is JsonArray channels)
            return channels.Select(c => (string)c!);
        return doc["OrganisationId"] is null || doc["Destination"] is null
            ? Array.Empty<string>()
            : new[] { $"{doc["OrganisationId"]}-{doc["Destination"]}" };
    }

    sealed class Bucket
    {
        public long LastSequence;

        public Dictionary<string, Entry> Docs { get; } = new();

        public void Put(string id, JsonObject doc)
        {
            doc["_id"] = id;
            var deleted = doc["_deleted"] is JsonValue flag && flag.GetValue<bool>();
            Docs[id] = new Entry(doc, ++LastSequence, deleted);
        }
    }

    sealed record Entry(JsonObject Doc, long Sequence, bool Deleted);
}
