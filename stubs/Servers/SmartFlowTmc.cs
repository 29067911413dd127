// Stand-in for the TMC RWS back office that SmartFlow reaches at its host system's TMC URL,
// /tmc/{system}/{version}/... here. It answers the device and logon calls from the system it holds:
// add a device (the system's configuration and capabilities), driver logon by PIN or by id and
// password (Basic auth) or by driver card, a vehicle by id, haulier PIN and driver tag, journey logon
// (by driver, trailer, route id or journey id), next planned journey, and the matching log offs; the
// journeys on offer and the logon to an unplanned one; the journey's activation, suspension (pause),
// resumption, completion (a completed journey is offered no more) and reset, with the site events,
// calendar entries and system events that the device sends on the way (a site event for a visit that
// is not on the journey is refused with 400; a visit whose POD/POC is in is served among the journey's
// previous site visits), the tracked events of the device's vehicle; the logs that
// devices upload (the zip's file list is kept); at a site, the consignment images, the seals put on a
// trailer (they stay with it) and the seal checks, and the trailers dropped or picked up (the journey's
// trailer changes with them). The office side posts a site visit for a journey (POST
// .../office/journey/{id}/siteVisits): the visit joins the journey and an update waits for the
// driver's device, which polls allMessages, fetches the update and marks it received, acknowledged or
// failed; it can also take a site visit off a journey (DELETE .../office/journey/{id}/siteVisits/{drop}).
// Every call that sends something is kept, in order, and GET /tmc-received lists them. The app
// builds its URLs with doubled slashes (base + "/" + version + "/path"), so the path is read segment
// by segment.
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;

public static class SmartFlowTmc
{
    // The TMC's error codes, as the app's StatusCode list names them.
    const int DriverPinDoesNotMatch = 4023;
    const int UserDoesNotMatch = 4021;
    const int NoJourneyExist = 4022;
    const int HaulierDoesNotExist = 4063;
    const int DriverDoesNotExist = 4064;
    const int VehicleNotRecognised = 50108;
    const int JourneyDropIdNotOnJourney = 51002;

    static readonly Dictionary<string, string> Sessions = new();
    static readonly List<JsonObject> Received = new();

    public static void Map(WebApplication app)
    {
        SmartFlowStore.Load(app);
        lock (Received)
            Received.Clear();
        app.MapMethods("/tmc/{**path}", new[] { "GET", "POST", "PUT", "DELETE" }, Handle);
        app.MapGet("/tmc-received", () =>
        {
            lock (Received)
                return SmartFlowStore.Json(new JsonArray(Received.Select(r => (JsonNode)r.DeepClone()).ToArray()));
        });
    }

    static async Task<IResult> Handle(HttpRequest request, string path)
    {
        var segments = (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
        if (segments.Length < 3)
            return Results.NotFound();
        var system = SmartFlowStore.Read(d => SmartFlowStore.Items(d, "tmcSystems")
            .FirstOrDefault(s => SmartFlowStore.Same(SmartFlowStore.Text(s, "key"), segments[0])));
        if (system == null || !SmartFlowStore.Same(SmartFlowStore.Text(system, "version"), segments[1]))
            return Results.NotFound();

        var route = segments[2..];
        if (request.Method == "PUT" && route is ["device", var logDeviceId, "uploadLog"])
            return await UploadLog(segments[0], logDeviceId, request);
        var body = await SmartFlowStore.ReadBody(request);
        var method = request.Method;
        if (method != "GET")
        {
            lock (Received)
                Received.Add(new JsonObject { ["system"] = segments[0], ["method"] = method, ["path"] = string.Join('/', route), ["body"] = body.DeepClone() });
        }

        return (method, route) switch
        {
            ("POST", ["device", var deviceId]) => AddDevice(system, deviceId, body),
            ("POST", ["driverPIN", var pin, "device", var deviceId]) => LogonByPin(system, pin, deviceId, body),
            ("POST", ["driver", var driverId, "device", var deviceId]) => LogonById(system, request, driverId, deviceId, body),
            ("POST", ["drivercard", var cardId, "device", var deviceId]) => LogonByCard(system, request, cardId, deviceId, body),
            ("GET", ["vehicle", var vehicleId]) => Vehicle(system, vehicleId),
            ("POST", ["driver", var driverId, "startCalendarEntry" or "calendarEntries"]) => CalendarEntry(system, driverId),
            ("DELETE", ["driverPIN", _, "device", _]) or ("DELETE", ["driver", _, "device", _]) or ("DELETE", ["drivercard", _, "device", _])
                => LogOff(request),
            ("POST", ["haulierid", var haulierPin]) => HaulierId(system, haulierPin),
            ("POST", ["driverTag", "haulierId", var haulierId]) => DriverTag(system, haulierId, body),
            ("POST", ["driver", var driverId, "journeys", "MDT", "LoggedOnMDT"])
                => MultiJourneyLogon(system, j => SmartFlowStore.Same(SmartFlowStore.Text(j, "driverId"), driverId)),
            ("POST", ["trailer", var trailerId, "journeys", "MDT", "LoggedOnMDT"])
                => MultiJourneyLogon(system, j => UsesResource(j, trailerId, true)),
            ("POST", ["routeId", "journeys", "MDT", "LoggedOnMDT"])
                => MultiJourneyLogon(system, j => SmartFlowStore.Same(SmartFlowStore.Text(j["journey"], "routeId"), SmartFlowStore.Text(body, "routeId"))),
            ("POST", ["journey", var journeyId, "MDT", "LoggedOnMDT"]) => JourneyLogon(system, journeyId),
            ("DELETE", ["journey", var journeyId, "MDT", "LoggedOnMDT"]) => Journey(system, journeyId) == null
                ? SmartFlowStore.Error(400, NoJourneyExist, $"Journey {journeyId} does not exist")
                : Results.Ok(),
            ("GET", ["driver", var driverId, "nextPlannedJourney"]) => NextPlannedJourney(system, driverId),
            ("GET", ["driver", var driverId, "availableJourneys"]) => AvailableJourneys(system, driverId, request),
            ("POST", ["journey", var journeyId, "MDT", "UnplannedLoggedOnMDT"]) => UnplannedJourneyLogon(system, journeyId, body),
            ("POST", ["journey", var journeyId, "MDT", "activation"]) => Taken(system, journeyId),
            ("POST", ["journey", var journeyId, "MDT", "completion"]) => Mark(system, journeyId, "completed", true),
            ("POST", ["journey", var journeyId, "siteVisit", var dropId, "MDT", "arrival" or "enroute" or "PODPOC"]) => SiteVisitTaken(system, journeyId, dropId, route[^1] == "PODPOC"),
            ("PUT", ["vehicle", _, "trackedEvents"]) => Results.Ok(),
            ("PUT", ["rule", _, "journey", var journeyId, "sendSystemEvent"]) => Taken(system, journeyId),
            ("POST", ["journey", var journeyId, "MDT", "suspension"]) => Mark(system, journeyId, "paused", body["pauseJourney"]?.GetValue<bool>() ?? false),
            ("POST", ["journey", var journeyId, "MDT", "resumeJourney"]) => Mark(system, journeyId, "paused", false),
            ("POST", ["office", "journey", var journeyId, "siteVisits"]) => AddSiteVisit(system, journeyId, body),
            ("DELETE", ["office", "journey", var journeyId, "siteVisits", var dropId]) => RemoveSiteVisit(system, journeyId, dropId),
            ("GET", [_, "allMessages"]) => AllMessages(system, request.Query["driver"]),
            ("GET", ["journey", var journeyId, "update", var updateId]) => Update(system, journeyId, updateId) is JsonObject update
                ? SmartFlowStore.Json(update["journey"]!.DeepClone())
                : SmartFlowStore.Error(400, NoJourneyExist, $"No update {updateId} for journey {journeyId}"),
            ("PUT", ["journey", var journeyId, "update", var updateId, "received" or "acknowledged" or "failed"]) => MarkUpdate(system, journeyId, updateId, route[^1]),
            ("PUT", ["consignment", "images"]) => Taken(system, SmartFlowStore.Text(body["consignmentImages"], "journeyId")),
            ("POST", ["trailer", var trailerId, "insertSeals"]) => InsertSeals(system, trailerId, body),
            ("POST", ["trailer", var trailerId, "insertSealsClause"]) => Trailer(system, trailerId) == null
                ? SmartFlowStore.Error(400, VehicleNotRecognised, $"Vehicle not recognised: {trailerId}")
                : Taken(system, SmartFlowStore.Text(body, "journeyId")),
            ("POST", ["trailer", var trailerId, "drop"]) => SwapTrailer(system, trailerId, null, SmartFlowStore.Text(body, "journeyId")),
            ("POST", ["trailer", var trailerId, "pickup"]) => SwapTrailer(system, SmartFlowStore.Text(body, "oldTrailerId"), trailerId, SmartFlowStore.Text(body, "journeyId")),
            _ => Results.NotFound()
        };
    }

    static IResult AddDevice(JsonObject system, string deviceId, JsonObject body)
    {
        var answer = new JsonObject();
        AddIfNewer(answer, system, body["device"], "configVersion", "configuration");
        AddIfNewer(answer, system, body["device"], "capabilitiesVersion", "capabilities");
        return SmartFlowStore.Json(answer);
    }

    static IResult LogonByPin(JsonObject system, string pin, string deviceId, JsonObject body)
    {
        var driver = SmartFlowStore.Items(system, "drivers").FirstOrDefault(d => SmartFlowStore.Text(d, "pin") == pin);
        if (driver == null)
            return SmartFlowStore.Error(400, DriverPinDoesNotMatch, "Driver PIN does not match a driver");
        return Logon(system, driver, deviceId, body);
    }

    static IResult LogonById(JsonObject system, HttpRequest request, string driverId, string deviceId, JsonObject body)
    {
        var driver = SmartFlowStore.Items(system, "drivers").FirstOrDefault(d => SmartFlowStore.Same(SmartFlowStore.Text(d, "id"), driverId));
        if (driver == null)
            return SmartFlowStore.Error(400, DriverDoesNotExist, $"Driver {driverId} does not exist");
        var (user, password) = Basic(request);
        if (!SmartFlowStore.Same(user, driverId) || password != SmartFlowStore.Text(driver, "password"))
            return SmartFlowStore.Error(401, UserDoesNotMatch, "User name and password do not match");
        return Logon(system, driver, deviceId, body);
    }

    // The card logon's Basic password is the card id with its HMAC appended.
    static IResult LogonByCard(JsonObject system, HttpRequest request, string cardId, string deviceId, JsonObject body)
    {
        var driver = SmartFlowStore.Items(system, "drivers").FirstOrDefault(d => SmartFlowStore.Same(SmartFlowStore.Text(d, "cardId"), cardId));
        if (driver == null)
            return SmartFlowStore.Error(400, DriverDoesNotExist, $"No driver holds card {cardId}");
        var (_, password) = Basic(request);
        if (password == null || !password.StartsWith(cardId + "_", StringComparison.Ordinal))
            return SmartFlowStore.Error(401, UserDoesNotMatch, "Card token does not match the card");
        return Logon(system, driver, deviceId, body);
    }

    static IResult Vehicle(JsonObject system, string vehicleId)
    {
        var vehicle = SmartFlowStore.Items(system, "vehicles").FirstOrDefault(v => SmartFlowStore.Same(SmartFlowStore.Text(v, "id"), vehicleId));
        return vehicle == null
            ? SmartFlowStore.Error(400, VehicleNotRecognised, $"Vehicle not recognised: {vehicleId}")
            : SmartFlowStore.Json(vehicle.DeepClone());
    }

    // A task started or done by a driver goes into the driver's calendar.
    static IResult CalendarEntry(JsonObject system, string driverId) =>
        Driver(system, driverId) != null
            ? Results.Ok()
            : SmartFlowStore.Error(400, DriverDoesNotExist, $"Driver {driverId} does not exist");

    static IResult Logon(JsonObject system, JsonObject driver, string deviceId, JsonObject body)
    {
        var driverId = SmartFlowStore.Text(driver, "id");
        var token = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{driverId}:{Guid.NewGuid():N}"));
        lock (Sessions)
            Sessions[token] = driverId;

        var answer = new JsonObject
        {
            ["authToken"] = token,
            ["driver"] = new JsonObject
            {
                ["id"] = driverId,
                ["fullName"] = SmartFlowStore.Text(driver, "fullName"),
                ["cardId"] = SmartFlowStore.Text(driver, "cardId"),
                ["driverRole"] = driver["driverRole"]?.DeepClone() ?? 0
            }
        };
        var vehicleId = SmartFlowStore.Text(driver, "plannedVehicle");
        var vehicle = SmartFlowStore.Items(system, "vehicles").FirstOrDefault(v => SmartFlowStore.Same(SmartFlowStore.Text(v, "id"), vehicleId));
        if (vehicle != null)
        {
            answer["plannedVehicle"] = vehicle.DeepClone();
            answer["tractor"] = vehicle.DeepClone();
        }

        var device = body["device"];
        AddIfNewer(answer, system, device, "configVersion", "configuration");
        AddIfNewer(answer, system, device, "capabilitiesVersion", "capabilities");
        AddIfNewer(answer, system, device, "clauseCodeVersion", "clauseCodes");
        AddIfNewer(answer, system, device, "taskDefinitionsVersion", "taskDefinitions");
        AddIfNewer(answer, system, device, "vehicleProfilesVersion", "vehicleProfiles");
        return SmartFlowStore.Json(answer);
    }

    static IResult LogOff(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        lock (Sessions)
            Sessions.Remove(header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase) ? header[6..].Trim() : header);
        return Results.Ok();
    }

    // A device's zipped log: kept with its subject and the files in the zip.
    static async Task<IResult> UploadLog(string system, string deviceId, HttpRequest request)
    {
        var zip = new MemoryStream();
        await request.Body.CopyToAsync(zip);
        JsonArray files;
        try
        {
            using var archive = new ZipArchive(zip, ZipArchiveMode.Read);
            files = new JsonArray(archive.Entries.Select(e => (JsonNode)new JsonObject { ["name"] = e.FullName, ["length"] = e.Length }).ToArray());
        }
        catch (InvalidDataException)
        {
            return SmartFlowStore.Error(400, 400, "The log is not a zip file");
        }
        lock (Received)
            Received.Add(new JsonObject
            {
                ["system"] = system, ["method"] = "PUT", ["path"] = $"device/{deviceId}/uploadLog",
                ["body"] = new JsonObject { ["subject"] = (string)request.Query["subject"], ["files"] = files }
            });
        return Results.Ok();
    }

    static IResult HaulierId(JsonObject system, string haulierPin)
    {
        var haulier = SmartFlowStore.Items(system, "hauliers").FirstOrDefault(h => SmartFlowStore.Text(h, "pin") == haulierPin);
        return haulier == null
            ? SmartFlowStore.Error(400, HaulierDoesNotExist, "Haulier PIN does not match a haulier")
            : SmartFlowStore.Json(haulier["id"]!.DeepClone());
    }

    static IResult DriverTag(JsonObject system, string haulierId, JsonObject body)
    {
        var haulier = SmartFlowStore.Items(system, "hauliers").FirstOrDefault(h => SmartFlowStore.Text(h, "id") == haulierId);
        if (haulier == null)
            return SmartFlowStore.Error(400, HaulierDoesNotExist, $"Haulier {haulierId} does not exist");
        var routeId = SmartFlowStore.Text(body, "routeId");
        var journey = SmartFlowStore.Items(system, "journeys").FirstOrDefault(j =>
            SmartFlowStore.Same(SmartFlowStore.Text(j["journey"], "routeId"), routeId) && SmartFlowStore.Text(j, "haulierId") == haulierId);
        if (journey == null)
            return SmartFlowStore.Error(400, NoJourneyExist, $"No journey for route {routeId}");
        var driver = SmartFlowStore.Items(system, "drivers").First(d => SmartFlowStore.Same(SmartFlowStore.Text(d, "id"), SmartFlowStore.Text(journey, "driverId")));
        return SmartFlowStore.Json(JsonValue.Create(SmartFlowStore.Text(driver, "pin")));
    }

    static IResult MultiJourneyLogon(JsonObject system, Func<JsonObject, bool> matches)
    {
        var journeys = SmartFlowStore.Items(system, "journeys").Where(matches).Where(j => !Completed(j)).Select(j => j["journey"]!.DeepClone()).ToArray();
        if (journeys.Length == 0)
            return SmartFlowStore.Error(400, NoJourneyExist, "No journey exists");
        var answer = new JsonObject
        {
            ["journeys"] = new JsonArray(journeys),
            ["deletedJourneyIDs"] = new JsonArray()
        };
        AddClauseCodes(answer, system);
        return SmartFlowStore.Json(answer);
    }

    static IResult JourneyLogon(JsonObject system, string journeyId)
    {
        var journey = Journey(system, journeyId);
        if (journey == null)
            return SmartFlowStore.Error(400, NoJourneyExist, $"Journey {journeyId} does not exist");
        var answer = new JsonObject { ["journey"] = journey["journey"]!.DeepClone() };
        AddClauseCodes(answer, system);
        return SmartFlowStore.Json(answer);
    }

    static IResult NextPlannedJourney(JsonObject system, string driverId)
    {
        var journey = SmartFlowStore.Items(system, "journeys")
            .Where(j => SmartFlowStore.Same(SmartFlowStore.Text(j, "driverId"), driverId))
            .Select(j => j["journey"])
            .OrderBy(j => SmartFlowStore.Text(j, "startTime"), StringComparer.Ordinal)
            .FirstOrDefault();
        if (journey == null)
            return SmartFlowStore.Error(400, NoJourneyExist, $"No planned journey for driver {driverId}");
        return SmartFlowStore.Json(new JsonObject
        {
            ["journey"] = new JsonObject { ["ID"] = journey["journeyId"]!.DeepClone(), ["routeID"] = SmartFlowStore.Text(journey, "routeId") }
        });
    }

    static IResult AvailableJourneys(JsonObject system, string driverId, HttpRequest request)
    {
        if (Driver(system, driverId) == null)
            return SmartFlowStore.Error(400, DriverDoesNotExist, $"Driver {driverId} does not exist");
        var tractorId = (string)request.Query["tractorId"];
        var max = int.TryParse(request.Query["maxNumberOfJourneys"], out var m) ? m : 10;
        // On offer: the journeys of no driver or of this one, with the driver's tractor when one is named.
        var journeys = SmartFlowStore.Read(d => SmartFlowStore.Items(system, "journeys")
            .Where(j => SmartFlowStore.Text(j, "driverId") == null || SmartFlowStore.Same(SmartFlowStore.Text(j, "driverId"), driverId))
            .Where(j => string.IsNullOrEmpty(tractorId) || UsesResource(j, tractorId, false))
            .Where(j => !Completed(j))
            .Take(max)
            .Select(j => j["journey"]!.DeepClone())
            .ToArray());
        return SmartFlowStore.Json(new JsonObject { ["journeys"] = new JsonArray(journeys) });
    }

    static IResult UnplannedJourneyLogon(JsonObject system, string journeyId, JsonObject body)
    {
        var driverId = SmartFlowStore.Text(body["driver"], "id");
        if (Driver(system, driverId) == null)
            return SmartFlowStore.Error(400, DriverDoesNotExist, $"Driver {driverId} does not exist");
        var journey = Journey(system, journeyId);
        var holder = SmartFlowStore.Text(journey, "driverId");
        if (journey == null || (holder != null && !SmartFlowStore.Same(holder, driverId)))
            return SmartFlowStore.Error(400, NoJourneyExist, $"Journey {journeyId} is not on offer");
        SmartFlowStore.Read(d => journey["driverId"] = driverId);
        return JourneyLogon(system, journeyId);
    }

    static IResult Taken(JsonObject system, string journeyId) =>
        Journey(system, journeyId) == null ? SmartFlowStore.Error(400, NoJourneyExist, $"Journey {journeyId} does not exist") : Results.Ok();

    // A site event counts only for a site visit that the journey still has; once its POD/POC is in, the
    // visit is done, and the journey is served with it among its previous site visits, where a POD/POC
    // sent again (the bulk journey's completion sends its deliveries' again) still counts.
    static IResult SiteVisitTaken(JsonObject system, string journeyId, string dropId, bool done)
    {
        var journey = Journey(system, journeyId);
        if (journey == null)
            return SmartFlowStore.Error(400, NoJourneyExist, $"Journey {journeyId} does not exist");
        var siteVisit = SiteVisit(journey, dropId);
        if (siteVisit == null)
            return done && SiteVisit(journey, dropId, "previousSiteVisits") != null
                ? Results.Ok()
                : SmartFlowStore.Error(400, JourneyDropIdNotOnJourney, $"Journey drop {dropId} is not on journey {journeyId}");
        if (done)
            SmartFlowStore.Read(d =>
            {
                ((JsonArray)journey["journey"]!["siteVisits"]!).Remove(siteVisit);
                ((JsonArray)journey["journey"]!["previousSiteVisits"]!).Add(siteVisit);
                return true;
            });
        return Results.Ok();
    }

    static IResult Mark(JsonObject system, string journeyId, string state, bool value)
    {
        var journey = Journey(system, journeyId);
        if (journey == null)
            return SmartFlowStore.Error(400, NoJourneyExist, $"Journey {journeyId} does not exist");
        SmartFlowStore.Read(d => journey["journey"]![state] = value);
        return Results.Ok();
    }

    // The office adds a site visit: it joins the journey, and the update that carries it waits for the driver.
    static IResult AddSiteVisit(JsonObject system, string journeyId, JsonObject siteVisit)
    {
        var journey = Journey(system, journeyId);
        if (journey == null)
            return SmartFlowStore.Error(400, NoJourneyExist, $"Journey {journeyId} does not exist");
        var update = SmartFlowStore.Read(d =>
        {
            ((JsonArray)journey["journey"]!["siteVisits"]!).Add(siteVisit.DeepClone());
            var updates = system["journeyUpdates"] as JsonArray ?? (JsonArray)(system["journeyUpdates"] = new JsonArray());
            var changed = (JsonObject)journey["journey"]!.DeepClone();
            changed["siteVisits"] = new JsonArray(siteVisit.DeepClone());
            changed["previousSiteVisits"] = new JsonArray();
            var added = new JsonObject { ["journeyID"] = int.Parse(journeyId), ["updateID"] = updates.Count + 1, ["journey"] = changed };
            updates.Add(added);
            return added;
        });
        return SmartFlowStore.Json(new JsonObject { ["journeyID"] = update["journeyID"]!.DeepClone(), ["updateID"] = update["updateID"]!.DeepClone() });
    }

    // The office takes a site visit off the journey; the device hears nothing of it, and its calls for the visit are refused.
    static IResult RemoveSiteVisit(JsonObject system, string journeyId, string dropId)
    {
        var journey = Journey(system, journeyId);
        var siteVisit = journey == null ? null : SiteVisit(journey, dropId);
        if (siteVisit == null)
            return SmartFlowStore.Error(400, JourneyDropIdNotOnJourney, $"Journey drop {dropId} is not on journey {journeyId}");
        SmartFlowStore.Read(d => ((JsonArray)journey["journey"]!["siteVisits"]!).Remove(siteVisit));
        return Results.Ok();
    }

    // The updates that the driver's device has not yet taken, for the journeys the driver holds.
    static IResult AllMessages(JsonObject system, string driverId)
    {
        var updates = SmartFlowStore.Read(d => SmartFlowStore.Items(system, "journeyUpdates")
            .Where(u => u["state"] == null)
            .Where(u => SmartFlowStore.Same(SmartFlowStore.Text(Journey(system, SmartFlowStore.Text(u, "journeyID")), "driverId"), driverId))
            .Select(u => (JsonNode)new JsonObject { ["journeyID"] = u["journeyID"]!.DeepClone(), ["updateID"] = u["updateID"]!.DeepClone() })
            .ToArray());
        return SmartFlowStore.Json(new JsonObject { ["messages"] = new JsonArray(), ["journeyUpdates"] = new JsonArray(updates) });
    }

    static JsonObject Update(JsonObject system, string journeyId, string updateId) =>
        SmartFlowStore.Read(d => SmartFlowStore.Items(system, "journeyUpdates")
            .FirstOrDefault(u => SmartFlowStore.Text(u, "journeyID") == journeyId && SmartFlowStore.Text(u, "updateID") == updateId));

    static IResult MarkUpdate(JsonObject system, string journeyId, string updateId, string state)
    {
        var update = Update(system, journeyId, updateId);
        if (update == null)
            return SmartFlowStore.Error(400, NoJourneyExist, $"No update {updateId} for journey {journeyId}");
        SmartFlowStore.Read(d => update["state"] = state);
        return Results.Ok();
    }

    // The seals put on a trailer stay with it: on the fleet's trailer and on the journey that uses it.
    static IResult InsertSeals(JsonObject system, string trailerId, JsonObject body)
    {
        var trailer = Trailer(system, trailerId);
        var journey = Journey(system, SmartFlowStore.Text(body, "journeyId"));
        if (trailer == null || journey == null)
            return SmartFlowStore.Error(400, VehicleNotRecognised, $"No trailer {trailerId} on journey {SmartFlowStore.Text(body, "journeyId")}");
        SmartFlowStore.Read(d =>
        {
            foreach (var resource in SmartFlowStore.Items(journey["journey"], "resources").Where(r => SmartFlowStore.Same(SmartFlowStore.Text(r, "id"), trailerId)).Append(trailer))
                resource["trailerSeals"] = body["trailerSeals"]?.DeepClone();
            return true;
        });
        return Results.Ok();
    }

    // A trailer dropped leaves the journey; one picked up joins it in place of the old one, and goes back
    // to the device with its profile and seals.
    static IResult SwapTrailer(JsonObject system, string oldTrailerId, string newTrailerId, string journeyId)
    {
        var trailer = Trailer(system, newTrailerId ?? oldTrailerId);
        if (trailer == null)
            return SmartFlowStore.Error(400, VehicleNotRecognised, $"Vehicle not recognised: {newTrailerId ?? oldTrailerId}");
        var journey = Journey(system, journeyId);
        SmartFlowStore.Read(d =>
        {
            if (journey?["journey"]?["resources"] is JsonArray resources)
            {
                foreach (var old in resources.OfType<JsonObject>().Where(r => SmartFlowStore.Same(SmartFlowStore.Text(r, "id"), oldTrailerId)).ToList())
                    resources.Remove(old);
                if (newTrailerId != null)
                    resources.Add(trailer.DeepClone());
            }
            return true;
        });
        return newTrailerId == null ? Results.Ok() : SmartFlowStore.Json(trailer.DeepClone());
    }

    static JsonObject Trailer(JsonObject system, string trailerId) =>
        SmartFlowStore.Items(system, "vehicles").FirstOrDefault(v => SmartFlowStore.Same(SmartFlowStore.Text(v, "id"), trailerId) && (v["isTrailer"]?.GetValue<bool>() ?? false));

    static bool Completed(JsonObject journey) => journey["journey"]?["completed"]?.GetValue<bool>() ?? false;

    static JsonObject Driver(JsonObject system, string driverId) =>
        SmartFlowStore.Items(system, "drivers").FirstOrDefault(d => SmartFlowStore.Same(SmartFlowStore.Text(d, "id"), driverId));

    static JsonObject Journey(JsonObject system, string journeyId) =>
        SmartFlowStore.Items(system, "journeys").FirstOrDefault(j => SmartFlowStore.Text(j["journey"], "journeyId") == journeyId);

    static JsonObject SiteVisit(JsonObject journey, string dropId, string list = "siteVisits") =>
        SmartFlowStore.Read(d => SmartFlowStore.Items(journey["journey"], list).FirstOrDefault(v => SmartFlowStore.Text(v, "journeyDropId") == dropId));

    static bool UsesResource(JsonObject journey, string resourceId, bool trailer) =>
        SmartFlowStore.Items(journey["journey"], "resources").Any(r =>
            SmartFlowStore.Same(SmartFlowStore.Text(r, "id"), resourceId) && (r["isTrailer"]?.GetValue<bool>() ?? false) == trailer);

    static void AddClauseCodes(JsonObject answer, JsonObject system)
    {
        answer["clauseCodeVersion"] = SmartFlowStore.Text(system, "clauseCodeVersion");
        answer["clauseCodes"] = system["clauseCodes"]?.DeepClone() ?? new JsonArray();
    }

    // A part goes back only when the device holds another version of it than the system.
    static void AddIfNewer(JsonObject answer, JsonObject system, JsonNode device, string versionName, string partName)
    {
        var version = SmartFlowStore.Text(system, versionName);
        if (version == null || version == SmartFlowStore.Text(device, versionName))
            return;
        answer[versionName] = version;
        answer[partName] = system[partName]?.DeepClone() ?? new JsonArray();
    }

    static (string, string) Basic(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            return (null, null);
        var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header[6..].Trim())).Split(':', 2);
        return (pair[0], pair.Length > 1 ? pair[1] : "");
    }
}
