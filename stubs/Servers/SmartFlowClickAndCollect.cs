// Stand-in for the microservices' Click & Collect calls (the consignment API): store staff logon
// and their stores, the stores' orders (consignments) built from the orders, containers and items
// of data/clickandcollect.json, and the status updates, picking results and completions that the
// app sends, which change the orders held here. Every call needs a Bearer token from the sign-in
// server. What the consignment API receives is kept: GET /cnc-received lists it.
// The back office: POST /cnc-collection-requests/{reference} is a customer asking to collect an
// order that is not picked yet. The order becomes a collection request (a second request escalates
// it) and its notification goes to the sync gateway, on the channel of the order's store.
// An order's collection window is given as times of a day: today, or "day" days from today.
using System.Text.Json.Nodes;

public static class SmartFlowClickAndCollect
{
    static readonly string[] Priority = { "CollectionRequestEscalated", "CollectionRequest", "PickingStarted", "CollectionReady", "New" };
    // The sync gateway database that the app replicates by default.
    const string NotificationDatabase = "cbsg-smartflow";
    static readonly JsonArray Received = new();
    static JsonObject _data;

    public static void Map(WebApplication app)
    {
        // The servers start with the orders of the data file, and have received nothing.
        SmartFlowStore.Load(app);
        lock (Received)
        {
            Received.Clear();
            _data = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(SmartFlowStore.Folder, "clickandcollect.json")), SmartFlowStore.CaseInsensitive)!;
        }

        app.MapGet("/cnc-received", () => { lock (Received) return SmartFlowStore.Json(Received.DeepClone()); });

        app.MapPost("/cnc-collection-requests/{reference}", (string reference) =>
        {
            lock (Received)
            {
                var order = Order(reference);
                if (order == null)
                    return Results.NotFound();
                var escalated = SmartFlowStore.Text(order, "status") == "CollectionRequest";
                if (!escalated && SmartFlowStore.Text(order, "status") != "New")
                    return SmartFlowStore.Error(409, 409, $"Order {reference} is {SmartFlowStore.Text(order, "status")}");
                var now = DateTimeOffset.UtcNow;
                order["status"] = escalated ? "CollectionRequestEscalated" : "CollectionRequest";
                order["requested"] = now.UtcDateTime;
                var id = Guid.NewGuid().ToString();
                var key = "CnCNotification::" + id;
                SyncGateway.Put(NotificationDatabase, key, new JsonObject
                {
                    ["Type"] = "CnCNotification",
                    ["Id"] = id,
                    ["Key"] = key,
                    ["ConsignmentReference"] = SmartFlowStore.Text(order, "consignmentReference"),
                    ["OrganisationId"] = "MIC001",
                    ["Destination"] = SmartFlowStore.Text(order, "siteId"),
                    ["TextLine1"] = escalated ? "Collection request escalated" : "Collection request",
                    ["TextLine2"] = $"{SmartFlowStore.Text(order, "customer")} is waiting for order {SmartFlowStore.Text(order, "consignmentReference")}",
                    ["Escalated"] = escalated,
                    ["EscalationDateTime"] = escalated ? now : null,
                    ["CreatedDateTime"] = now,
                    ["LastUpdatedDateTimeUtc"] = now
                });
                return Results.Created($"/{NotificationDatabase}/{key}", null);
            }
        });

        app.MapPut("/consignment/cc/users/authenticatetmcuser", async (HttpRequest request) => await Call(request, body =>
        {
            var user = User(SmartFlowStore.Text(body, "Username"));
            // Unknown user name or wrong password: no user.
            return user == null || SmartFlowStore.Text(user, "password") != SmartFlowStore.Text(body, "Password")
                ? Results.Ok()
                : SmartFlowStore.Json(UserInformation(user, true));
        }));

        app.MapGet("/consignment/cc/useridentityfromtmc/{userId}", async (HttpRequest request, string userId) => await Call(request, _ =>
        {
            var user = User(userId);
            return user == null ? Results.Ok() : SmartFlowStore.Json(UserInformation(user, false));
        }));

        app.MapGet("/consignment/usersites", async (HttpRequest request, string userid) => await Call(request, _ =>
            SmartFlowStore.Json(Sites(User(userid)))));

        app.MapGet("/consignment/cc", async (HttpRequest request) => await Call(request, _ => Consignments(request.Query)));

        app.MapGet("/consignment/cc/containerid/{containerId}", async (HttpRequest request, string containerId) => await Call(request, _ =>
        {
            var container = Rows("containers").FirstOrDefault(c => SmartFlowStore.Same(SmartFlowStore.Text(c, "containerId"), containerId));
            var order = container == null ? null : Order(SmartFlowStore.Text(container, "consignmentReference"));
            return order == null ? Results.NoContent() : SmartFlowStore.Json(Consignment(order));
        }));

        app.MapGet("/consignment/cc/consignmentreference/{reference}", async (HttpRequest request, string reference) => await Call(request, _ =>
        {
            var order = Order(reference);
            return order == null
                ? SmartFlowStore.Json(new JsonArray(new JsonObject { ["type"] = "NotFound", ["field"] = $"Consignment '{reference}' not found" }), 404)
                : SmartFlowStore.Json(Consignment(order));
        }));

        app.MapPost("/consignment/cc/update", async (HttpRequest request) => await Call(request, body =>
        {
            var order = Order(SmartFlowStore.Text(body, "ConsignmentReference"));
            if (order == null)
                return NotFound(body);
            var status = SmartFlowStore.Text(body, "Status");
            var current = SmartFlowStore.Text(order, "status");
            if (!Allowed(current, status))
                return SmartFlowStore.Json(new JsonArray(new JsonObject
                {
                    ["type"] = "Status",
                    ["field"] = $"Failed to update consignment: '{SmartFlowStore.Text(order, "consignmentReference")}' as it is already '{current}'"
                }), 400);
            order["status"] = status;
            order["assignedToUser"] = SmartFlowStore.Text(body, "AssignedToUser");
            return Message($"Consignment updated to {status}");
        }));

        app.MapPost("/consignment/cc", async (HttpRequest request) => await Call(request, body =>
        {
            var order = Order(SmartFlowStore.Text(body, "ConsignmentReference"));
            if (order == null)
                return NotFound(body);
            order["status"] = SmartFlowStore.Text(body, "Status");
            Record(order, body);
            return Message("Consignment updated");
        }));

        app.MapPost("/consignment/cc/complete", async (HttpRequest request) => await Call(request, body =>
        {
            var order = Order(SmartFlowStore.Text(body, "ConsignmentReference"));
            if (order == null)
                return NotFound(body);
            order["status"] = "Completed";
            order["signatory"] = SmartFlowStore.Text(body, "Signatory");
            Record(order, body);
            return Message("Consignment completed");
        }));

        // The device's log, sent with the user's description of the problem.
        app.MapPut("/consignment/cc/senddevicelogs", async (HttpRequest request) => await Call(request, _ => SmartFlowStore.Json(JsonValue.Create(true))));
    }

    /// <summary>
    /// Checks the token, keeps the call and answers it from what is held here.
    /// </summary>
    static async Task<IResult> Call(HttpRequest request, Func<JsonObject, IResult> answer)
    {
        if (!SmartFlowMicroServices.Authorised(request))
            return Results.Unauthorized();
        var body = await SmartFlowStore.ReadBody(request);
        lock (Received)
        {
            Received.Add(new JsonObject
            {
                ["method"] = request.Method,
                ["path"] = request.Path.Value + request.QueryString.Value,
                ["body"] = body.DeepClone()
            });
            return answer(body);
        }
    }

    static IEnumerable<JsonObject> Rows(string name) => SmartFlowStore.Items(_data, name);

    static JsonObject User(string username) =>
        Rows("users").FirstOrDefault(u => SmartFlowStore.Same(SmartFlowStore.Text(u, "username"), username));

    static JsonObject Order(string reference) =>
        Rows("orders").FirstOrDefault(o => SmartFlowStore.Same(SmartFlowStore.Text(o, "consignmentReference"), reference));

    static JsonArray Sites(JsonObject user) => new(SmartFlowStore.Items(_data, "sites")
        .Where(s => user?["sites"] is JsonArray ids && ids.Any(id => (string)id! == SmartFlowStore.Text(s, "id")))
        .Select(s => (JsonNode)s.DeepClone()).ToArray());

    static JsonObject UserInformation(JsonObject user, bool withSites)
    {
        string first = SmartFlowStore.Text(user, "firstName"), last = SmartFlowStore.Text(user, "lastName");
        var information = new JsonObject
        {
            ["username"] = SmartFlowStore.Text(user, "username"),
            ["firstName"] = first,
            ["lastName"] = last,
            ["fullname"] = $"{first} {last}".Trim()
        };
        if (withSites)
            information["sites"] = Sites(user);
        return information;
    }

    /// <summary>
    /// A status update moves an order on only from the statuses that lead to it.
    /// </summary>
    static bool Allowed(string from, string to) => to switch
    {
        "PickingStarted" => from is "New" or "CollectionRequest" or "CollectionRequestEscalated",
        "InProgress" => from is "CollectionReady",
        _ => true
    };

    static IResult Consignments(IQueryCollection query)
    {
        var from = DateTime.TryParse(query["from"], out var f) ? f : DateTime.Today;
        var to = DateTime.TryParse(query["to"], out var t) ? t : DateTime.Today.AddDays(1).AddTicks(-1);
        var statuses = List(query["status"]);
        var sites = List(query["siteid"]);
        var reference = (string)query["consignmentreference"];
        var pageNumber = Math.Max(1, int.TryParse(query["pagenumber"], out var n) ? n : 1);
        var pageCount = int.TryParse(query["pagecount"], out var c) && c > 0 ? c : 20;

        var orders = Rows("orders")
            .Where(o => Window(o).Start >= from && Window(o).Start <= to)
            .Where(o => statuses == null || statuses.Contains(SmartFlowStore.Text(o, "status")))
            .Where(o => sites == null || sites.Contains(SmartFlowStore.Text(o, "siteId")))
            .Where(o => string.IsNullOrEmpty(reference) || SmartFlowStore.Text(o, "consignmentReference").Contains(reference, StringComparison.OrdinalIgnoreCase));
        if (SmartFlowStore.Same(query["sortcolumn"], "PriorityStatus"))
        {
            orders = orders.OrderBy(o => Array.IndexOf(Priority, SmartFlowStore.Text(o, "status")) is var p && p < 0 ? Priority.Length : p)
                .ThenBy(o => Window(o).Start);
            if (SmartFlowStore.Same(query["sortorder"], "desc"))
                orders = orders.Reverse();
        }

        var all = orders.ToList();
        return SmartFlowStore.Json(new JsonObject
        {
            ["totalCount"] = all.Count,
            ["consignments"] = new JsonArray(all.Skip((pageNumber - 1) * pageCount).Take(pageCount).Select(o => (JsonNode)Consignment(o)).ToArray())
        });
    }

    static HashSet<string> List(string value) =>
        string.IsNullOrWhiteSpace(value) ? null : value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToHashSet(StringComparer.OrdinalIgnoreCase);

    static (DateTime Start, DateTime End) Window(JsonObject order)
    {
        var day = DateTime.Today.AddDays(int.TryParse(SmartFlowStore.Text(order, "day"), out var d) ? d : 0);
        return (day + TimeSpan.Parse(SmartFlowStore.Text(order, "from")), day + TimeSpan.Parse(SmartFlowStore.Text(order, "to")));
    }

    static JsonObject Consignment(JsonObject order)
    {
        var reference = SmartFlowStore.Text(order, "consignmentReference");
        var site = SmartFlowStore.Text(order, "siteId");
        var (start, end) = Window(order);
        var containers = Rows("containers")
            .Where(c => SmartFlowStore.Same(SmartFlowStore.Text(c, "consignmentReference"), reference))
            .Select(c => (JsonNode)new JsonObject
            {
                ["containerId"] = SmartFlowStore.Text(c, "containerId"),
                ["type"] = SmartFlowStore.Text(c, "type"),
                ["items"] = new JsonArray(Rows("items")
                    .Where(i => SmartFlowStore.Same(SmartFlowStore.Text(i, "containerId"), SmartFlowStore.Text(c, "containerId")))
                    .Select(i => (JsonNode)new JsonObject
                    {
                        ["itemCode"] = SmartFlowStore.Text(i, "itemCode"),
                        ["description"] = SmartFlowStore.Text(i, "description"),
                        ["orderedQuantity"] = i["quantity"]!.GetValue<double>(),
                        ["plannedQuantity"] = i["quantity"]!.GetValue<double>(),
                        ["actualQuantity"] = i["actualQuantity"]?.GetValue<double>() ?? 0,
                        ["restrictions"] = new JsonObject { ["ageRestricted"] = i["ageRestricted"]?.GetValue<bool>() ?? false },
                        ["reasonCodes"] = i["reasonCodes"]?.DeepClone() ?? new JsonArray()
                    }).ToArray())
            }).ToArray();

        return new JsonObject
        {
            ["consignmentReference"] = reference,
            ["organisationId"] = "MIC001",
            ["type"] = "ClickAndCollect",
            ["status"] = SmartFlowStore.Text(order, "status"),
            ["assignedToUser"] = SmartFlowStore.Text(order, "assignedToUser"),
            ["signatory"] = SmartFlowStore.Text(order, "signatory"),
            ["plannedTime"] = new JsonObject
            {
                ["window"] = new JsonObject
                {
                    ["startDateTimeInUtc"] = start.ToUniversalTime(),
                    ["startDateTimeOffsetInMinutes"] = (int)TimeZoneInfo.Local.GetUtcOffset(start).TotalMinutes,
                    ["endDateTimeInUtc"] = end.ToUniversalTime(),
                    ["endDateTimeOffsetInMinutes"] = (int)TimeZoneInfo.Local.GetUtcOffset(end).TotalMinutes
                }
            },
            ["collectionRequestDateTimeUtc"] = order["requested"]?.DeepClone() ?? start.ToUniversalTime(),
            ["source"] = new JsonObject { ["id"] = site },
            ["destination"] = new JsonObject
            {
                ["id"] = site,
                ["address"] = new JsonObject(),
                ["contact"] = new JsonObject
                {
                    ["fullName"] = SmartFlowStore.Text(order, "customer"),
                    ["phone"] = new JsonArray(new JsonObject { ["number"] = SmartFlowStore.Text(order, "phone"), ["type"] = "Mobile" })
                }
            },
            ["containers"] = new JsonArray(containers)
        };
    }

    /// <summary>
    /// Keeps the quantities and reason codes that the app sends for each item of the order.
    /// </summary>
    static void Record(JsonObject order, JsonObject body)
    {
        foreach (var container in SmartFlowStore.Items(body, "Containers"))
        {
            foreach (var sent in SmartFlowStore.Items(container, "Items"))
            {
                var item = Rows("items").FirstOrDefault(i =>
                    SmartFlowStore.Same(SmartFlowStore.Text(i, "containerId"), SmartFlowStore.Text(container, "ContainerId")) &&
                    SmartFlowStore.Text(i, "itemCode") == SmartFlowStore.Text(sent, "ItemCode"));
                if (item == null)
                    continue;
                item["actualQuantity"] = sent["ActualQuantity"]?.DeepClone();
                item["reasonCodes"] = sent["ReasonCodes"]?.DeepClone();
            }
        }
    }

    static IResult NotFound(JsonObject body) =>
        SmartFlowStore.Json(new JsonArray(new JsonObject { ["type"] = "NotFound", ["field"] = $"Consignment '{SmartFlowStore.Text(body, "ConsignmentReference")}' not found" }), 400);

    static IResult Message(string message) => SmartFlowStore.Json(new JsonObject { ["message"] = message });
}
