// Stand-in for the microservices that SmartFlow calls at its service connection's BaseAPIURI:
// the sign-in server's token endpoint (client credentials and refresh tokens), mobile provisioning
// (a code gives the system's details; a system's details give a new code), the mobile workflow
// download (a package of flow files and config for an organisation) and reason codes. Every API
// call needs a Bearer token that the token endpoint gave out.
using System.Text.Json.Nodes;

public static class SmartFlowMicroServices
{
    static readonly HashSet<string> AccessTokens = new();
    static readonly HashSet<string> RefreshTokens = new();
    static readonly Dictionary<string, JsonObject> SharedCodes = new(StringComparer.OrdinalIgnoreCase);

    public static void Map(WebApplication app)
    {
        SmartFlowStore.Load(app);

        app.MapPost("/identityserver/identity/connect/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var (clientId, secret) = ClientCredentials(request, form);
            var known = SmartFlowStore.Read(d => SmartFlowStore.Items(d, "ssoClients")
                .Any(c => SmartFlowStore.Text(c, "clientId") == clientId && SmartFlowStore.Text(c, "secret") == secret));
            if (!known)
                return Results.Json(new { error = "invalid_client", error_description = "Unknown client" }, statusCode: 400);

            var grantType = (string)form["grant_type"];
            // The answer's expires_in is always 3600, but this stub never removes an access token
            // from AccessTokens, so a token it issues stays accepted for as long as the process
            // runs. Under OAuth 2.0, expires_in is the access token's lifetime in seconds.
            var answer = new JsonObject { ["token_type"] = "Bearer", ["expires_in"] = 3600 };
            lock (AccessTokens)
            {
                if (grantType == "refresh_token")
                {
                    // A refresh token of a user signed in through the web view gets that user's new tokens.
                    if (!RefreshTokens.Remove(form["refresh_token"].ToString()))
                        return Sso.Refresh(request, form["refresh_token"].ToString())
                            ?? Results.Json(new { error = "invalid_grant", error_description = "Unknown refresh token" }, statusCode: 400);
                    var refreshToken = Guid.NewGuid().ToString("N");
                    RefreshTokens.Add(refreshToken);
                    answer["refresh_token"] = refreshToken;
                }
                else if (grantType != "client_credentials")
                {
                    return Results.Json(new { error = "unsupported_grant_type", error_description = grantType }, statusCode: 400);
                }

                var accessToken = Guid.NewGuid().ToString("N");
                AccessTokens.Add(accessToken);
                answer["access_token"] = accessToken;
            }
            return SmartFlowStore.Json(answer);
        });

        app.MapGet("/mobileprovisioningapi/v{version}/provisioninginfo", (HttpRequest request, string provisioningCode) =>
        {
            if (!Authorised(request))
                return Results.Unauthorized();
            if (string.IsNullOrWhiteSpace(provisioningCode))
                return SmartFlowStore.Json(new JsonArray(new JsonObject { ["type"] = "Required", ["field"] = "provisioningCode" }), 400);

            JsonObject info;
            lock (SharedCodes)
                SharedCodes.TryGetValue(provisioningCode, out info);
            info ??= SmartFlowStore.Read(d =>
            {
                foreach (var organisation in SmartFlowStore.Items(d, "organisations"))
                {
                    var code = SmartFlowStore.Items(organisation, "provisioningCodes")
                        .FirstOrDefault(c => SmartFlowStore.Same(SmartFlowStore.Text(c, "code"), provisioningCode));
                    if (code == null)
                        continue;
                    var tmcSystem = SmartFlowStore.Text(code, "tmcSystem");
                    var tmc = SmartFlowStore.Items(d, "tmcSystems").First(s => SmartFlowStore.Text(s, "key") == tmcSystem);
                    return new JsonObject
                    {
                        ["organisationId"] = SmartFlowStore.Text(organisation, "organisationId"),
                        ["workflowId"] = SmartFlowStore.Text(code, "workflowId"),
                        ["tmcSystemName"] = SmartFlowStore.Text(code, "tmcSystemName"),
                        ["tmcSystemUrl"] = $"{request.Scheme}://{request.Host}/tmc/{tmcSystem}/{SmartFlowStore.Text(tmc, "version")}/"
                    };
                }
                return null;
            });

            return info == null
                ? SmartFlowStore.Error(404, 404, $"Provisioning code '{provisioningCode}' not found")
                : SmartFlowStore.Json(info);
        });

        app.MapPut("/mobileprovisioningapi/v{version}/provisioninginfo", async (HttpRequest request) =>
        {
            if (!Authorised(request))
                return Results.Unauthorized();
            var info = await SmartFlowStore.ReadBody(request);
            var organisationId = SmartFlowStore.Text(info, "organisationId");
            if (Organisation(organisationId) == null)
                return SmartFlowStore.Json(new JsonArray(new JsonObject { ["type"] = "Invalid", ["field"] = "organisationId" }), 400);

            string code;
            lock (SharedCodes)
            {
                do
                    code = Convert.ToHexString(Guid.NewGuid().ToByteArray())[..8];
                while (SharedCodes.ContainsKey(code));
                SharedCodes[code] = new JsonObject
                {
                    ["organisationId"] = organisationId,
                    ["workflowId"] = SmartFlowStore.Text(info, "workflowId"),
                    ["tmcSystemName"] = SmartFlowStore.Text(info, "tmcSystemName"),
                    ["tmcSystemUrl"] = SmartFlowStore.Text(info, "tmcSystemUrl")
                };
            }
            return SmartFlowStore.Json(new JsonObject { ["code"] = code });
        });

        app.MapGet("/mobileworkflowapi/mobileworkflow", (HttpRequest request, string workflowId, string minimumAppVersion, string organisationId) =>
        {
            if (!Authorised(request))
                return Results.Unauthorized();
            var package = Package(organisationId, workflowId, minimumAppVersion);
            if (package == null)
                return SmartFlowStore.Error(404, 404, $"No workflow '{workflowId}' for organisation '{organisationId}' and app version {minimumAppVersion}");

            var folder = Path.Combine(SmartFlowStore.Folder, SmartFlowStore.Text(package, "folder"));
            var flows = new JsonObject();
            string config = null;
            foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (SmartFlowStore.Same(name, "config"))
                    config = File.ReadAllText(file);
                else
                    flows[name] = File.ReadAllText(file);
            }

            // The config holds sections per supported workflow. The organisation's config names the
            // organisation, so later downloads can ask for it, and carries the organisation's own
            // secure settings (a value starting with "/" is a path on this server).
            var configJson = (JsonObject)JsonNode.Parse(config ?? "{}")!;
            var secureStorage = Organisation(organisationId)?["secureStorage"] as JsonObject;
            foreach (var sections in configJson.Select(entry => entry.Value).OfType<JsonObject>())
            {
                if (sections["Preferences"] is not JsonObject preferences)
                    sections["Preferences"] = preferences = new JsonObject();
                preferences["InstanceGuid"] = organisationId;
                foreach (var (key, value) in secureStorage ?? new JsonObject())
                {
                    if (sections["SecureStorage"] is not JsonObject secure)
                        sections["SecureStorage"] = secure = new JsonObject();
                    var text = value?.ToString() ?? "";
                    secure[key] = text.StartsWith('/') ? $"{request.Scheme}://{request.Host}{text}" : text;
                }
            }

            return SmartFlowStore.Json(new JsonObject
            {
                ["workflowId"] = workflowId,
                ["version"] = SmartFlowStore.Text(package, "version"),
                ["description"] = SmartFlowStore.Text(package, "description"),
                ["workflowJson"] = flows.ToJsonString(),
                ["minimumAppVersion"] = SmartFlowStore.Text(package, "minimumAppVersion"),
                ["organisationId"] = organisationId,
                ["configJson"] = configJson.ToJsonString(),
                ["assetsJson"] = "{}"
            });
        });

        app.MapGet("/mobileworkflowapi/mobileworkflow/checkworkflownewerversion",
            (HttpRequest request, string workflowId, string version, string minimumAppVersion, string organisationId) =>
        {
            if (!Authorised(request))
                return Results.Unauthorized();
            var package = Package(organisationId, workflowId, minimumAppVersion);
            var newer = package != null && Compare(SmartFlowStore.Text(package, "version"), version) > 0;
            return SmartFlowStore.Json(JsonValue.Create(newer));
        });

        app.MapGet("/reasoncode/{type}", (HttpRequest request, string type) =>
        {
            if (!Authorised(request))
                return Results.Unauthorized();
            var codes = SmartFlowStore.Read(d => new JsonArray(SmartFlowStore.Items(d, "reasonCodes")
                .Where(c => SmartFlowStore.Same(SmartFlowStore.Text(c, "type"), type))
                .Select(c => (JsonNode)c.DeepClone()).ToArray()));
            return SmartFlowStore.Json(codes);
        });
    }

    static (string, string) ClientCredentials(HttpRequest request, IFormCollection form)
    {
        var header = request.Headers.Authorization.ToString();
        if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            var pair = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(header[6..].Trim())).Split(':', 2);
            return (Uri.UnescapeDataString(pair[0]), pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "");
        }
        return (form["client_id"], form["client_secret"]);
    }

    internal static bool Authorised(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            return false;
        // Tokens of users signed in through the web view are the sign-in server's too.
        lock (AccessTokens)
            return AccessTokens.Contains(header[7..].Trim()) || Sso.IsAccessToken(header[7..].Trim());
    }

    static JsonObject Organisation(string organisationId) =>
        SmartFlowStore.Read(d => SmartFlowStore.Items(d, "organisations")
            .FirstOrDefault(o => SmartFlowStore.Same(SmartFlowStore.Text(o, "organisationId"), organisationId)));

    static JsonObject Package(string organisationId, string workflowId, string appVersion) =>
        SmartFlowStore.Read(d => SmartFlowStore.Items(Organisation(organisationId), "workflows")
            .Where(w => SmartFlowStore.Same(SmartFlowStore.Text(w, "workflowId"), workflowId))
            .Where(w => Compare(SmartFlowStore.Text(w, "minimumAppVersion"), appVersion) <= 0)
            .OrderByDescending(w => SmartFlowStore.Text(w, "version"), Comparer<string>.Create(Compare))
            .FirstOrDefault());

    static int Compare(string a, string b)
    {
        if (Version.TryParse(Pad(a), out var va) && Version.TryParse(Pad(b), out var vb))
            return va.CompareTo(vb);
        return string.CompareOrdinal(a ?? "", b ?? "");
    }

    static string Pad(string version) => version != null && !version.Contains('.') ? version + ".0" : version;
}
