// Stand-in for the card payment calls of the TMC RWS back office and for the Worldpay hosted
// payment page that the payment module's web view opens.
// TMC: PUT .../journey/{journeyId}/siteVisit/{journeyDropId}/createCardPaymentRequest records the
// request and answers with a payment reference and the URL of the payment page on this server;
// PUT .../validateCardPaymentSuccessUrl answers whether a result URL is one the payment page gave
// for a payment it took. Both are matched on the end of the path, so they answer under whatever
// TMC URL the payment model carries (the app's URLs have a doubled slash after the base).
// GET /tmc-payments lists the requests received.
// GET /worldpay/agreement is the data processing agreement the card selection page links to.
// Worldpay: GET /worldpay/payment/{reference} is the page, with a Pay and a Cancel link. Like a
// billing service that takes no money here, Pay answers unpaid (back to the failure URL) unless a
// test has called POST /worldpay/test/pays?value=true; then it answers paid (back to the success
// URL, signed so that the TMC stand-in can check it).
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

public static class Payment
{
    static readonly Regex CreatePath = new(@"/journey/([^/]+)/siteVisit/([^/]+)/createCardPaymentRequest$", RegexOptions.IgnoreCase);
    static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true, PropertyNamingPolicy = null };
    static readonly byte[] MacKey = RandomNumberGenerator.GetBytes(32);
    static readonly object Lock = new();
    static readonly List<RecordedRequest> Requests = new();
    static readonly Dictionary<string, CardPayment> Payments = new();
    static bool _pays;

    public record RecordedRequest(DateTime Time, string Call, string Path, string Authorization, string Body);

    record CreateCardPaymentRequestBody(string RouteId, string JourneyId, string JourneyDropId, string CurrencyCode, decimal AmountToPay, int? PaymentCardTokenId);

    record ValidateCardPaymentSuccessUrlBody(string Url);

    class CardPayment
    {
        public string Reference;
        public CreateCardPaymentRequestBody Request;
        public Dictionary<string, string> ResultUrls = new();
        public bool Paid;
    }

    public static IReadOnlyList<RecordedRequest> ReceivedRequests
    {
        get { lock (Lock) return Requests.ToList(); }
    }

    public static void Map(WebApplication app)
    {
        app.Use(async (context, next) =>
        {
            var path = context.Request.Path.Value ?? "";
            if (HttpMethods.IsPut(context.Request.Method))
            {
                var create = CreatePath.Match(path);
                if (create.Success)
                {
                    await CreateCardPaymentRequest(context, create.Groups[1].Value, create.Groups[2].Value);
                    return;
                }
                if (path.EndsWith("/validateCardPaymentSuccessUrl", StringComparison.OrdinalIgnoreCase))
                {
                    await ValidateCardPaymentSuccessUrl(context);
                    return;
                }
            }
            await next();
        });

        app.MapGet("/tmc-payments", () => Results.Json(ReceivedRequests, JsonOptions));
        app.MapGet("/worldpay/agreement", () => Results.Content("<html><body><h1>Data processing agreement</h1><p>Card details are kept by the payment provider.</p></body></html>", "text/html"));
        app.MapGet("/worldpay/payment/{reference}", PaymentPage);
        app.MapGet("/worldpay/payment/{reference}/pay", Pay);
        app.MapPost("/worldpay/test/pays", (bool value) =>
        {
            lock (Lock) _pays = value;
            return Results.Ok();
        });
    }

    static async Task CreateCardPaymentRequest(HttpContext context, string journeyId, string journeyDropId)
    {
        var body = await Record(context, "createCardPaymentRequest");
        if (!HasBasicAuthorization(context.Request))
        {
            await Error(context, HttpStatusCode.Unauthorized, 401, "No Basic authorization");
            return;
        }
        var request = Deserialize<CreateCardPaymentRequestBody>(body);
        if (request == null || request.JourneyId != journeyId || request.JourneyDropId != journeyDropId)
        {
            await Error(context, HttpStatusCode.BadRequest, 400, "The body does not name the journey and site visit of the path");
            return;
        }
        if (request.AmountToPay <= 0 || request.CurrencyCode?.Length != 3)
        {
            await Error(context, HttpStatusCode.BadRequest, 400, "A card payment needs a positive amount and an ISO 4217 currency");
            return;
        }

        string reference;
        lock (Lock)
        {
            reference = $"CP{Payments.Count + 1:D6}";
            Payments[reference] = new CardPayment { Reference = reference, Request = request };
        }
        var paymentUrl = $"{context.Request.Scheme}://{context.Request.Host}/worldpay/payment/{reference}";
        await Results.Json(new { PaymentReferenceId = reference, PaymentUrl = paymentUrl }, JsonOptions).ExecuteAsync(context);
    }

    /// <summary>
    /// Valid only for the success or pending URL the payment page sent back for a payment it took,
    /// with the signature it gave.
    /// </summary>
    static async Task ValidateCardPaymentSuccessUrl(HttpContext context)
    {
        var body = await Record(context, "validateCardPaymentSuccessUrl");
        if (!HasBasicAuthorization(context.Request))
        {
            await Error(context, HttpStatusCode.Unauthorized, 401, "No Basic authorization");
            return;
        }
        var request = Deserialize<ValidateCardPaymentSuccessUrlBody>(body);
        if (request?.Url == null || !Uri.TryCreate(request.Url, UriKind.Absolute, out var url))
        {
            await Error(context, HttpStatusCode.BadRequest, 400, "No URL to validate");
            return;
        }

        var query = System.Web.HttpUtility.ParseQueryString(url.Query);
        var reference = query["orderKey"] ?? "";
        var status = query["paymentStatus"] ?? "";
        bool isValid;
        lock (Lock)
        {
            isValid = Payments.TryGetValue(reference, out var payment)
                && payment.Paid
                && status == "AUTHORISED"
                && query["mac"] == Sign(reference, status);
        }
        await Results.Json(new { IsValid = isValid }, JsonOptions).ExecuteAsync(context);
    }

    static IResult PaymentPage(HttpRequest request, string reference)
    {
        CardPayment payment;
        lock (Lock)
        {
            if (!Payments.TryGetValue(reference, out payment))
                return Results.NotFound();
            foreach (var name in new[] { "successURL", "pendingURL", "failureURL", "cancelURL", "errorURL" })
            {
                if (request.Query.TryGetValue(name, out var value))
                    payment.ResultUrls[name] = value.ToString();
            }
        }
        var cancelUrl = ResultUrl(payment, "cancelURL", "CANCELLED");
        var html = $"""
            <html><head><title>Worldpay</title></head><body>
            <h1>Worldpay</h1>
            <p>Payment {WebUtility.HtmlEncode(reference)}: {payment.Request.AmountToPay:0.00} {WebUtility.HtmlEncode(payment.Request.CurrencyCode)}</p>
            <a href="/worldpay/payment/{WebUtility.HtmlEncode(reference)}/pay">Pay</a>
            <a href="{WebUtility.HtmlEncode(cancelUrl)}">Cancel</a>
            </body></html>
            """;
        return Results.Content(html, "text/html");
    }

    static IResult Pay(string reference)
    {
        CardPayment payment;
        bool pays;
        lock (Lock)
        {
            if (!Payments.TryGetValue(reference, out payment))
                return Results.NotFound();
            pays = _pays;
            payment.Paid = pays;
        }
        return Results.Redirect(pays ? ResultUrl(payment, "successURL", "AUTHORISED") : ResultUrl(payment, "failureURL", "REFUSED"));
    }

    static string ResultUrl(CardPayment payment, string name, string status)
    {
        var baseUrl = payment.ResultUrls.TryGetValue(name, out var url) ? url : "about:blank";
        var separator = baseUrl.Contains('?') ? "&" : "?";
        return $"{baseUrl}{separator}orderKey={Uri.EscapeDataString(payment.Reference)}&paymentStatus={status}&mac={Sign(payment.Reference, status)}";
    }

    static string Sign(string reference, string status)
    {
        return Convert.ToHexString(HMACSHA256.HashData(MacKey, Encoding.UTF8.GetBytes(reference + ":" + status)));
    }

    static async Task<string> Record(HttpContext context, string call)
    {
        using var reader = new StreamReader(context.Request.Body);
        var body = await reader.ReadToEndAsync();
        lock (Lock)
            Requests.Add(new RecordedRequest(DateTime.UtcNow, call, context.Request.Path.Value, context.Request.Headers.Authorization.ToString(), body));
        return body;
    }

    static bool HasBasicAuthorization(HttpRequest request)
    {
        var authorization = request.Headers.Authorization.ToString();
        return authorization.StartsWith("Basic ", StringComparison.Ordinal) && authorization.Length > "Basic ".Length;
    }

    static T Deserialize<T>(string body) where T : class
    {
        try
        {
            return JsonSerializer.Deserialize<T>(body, JsonOptions);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static Task Error(HttpContext context, HttpStatusCode status, int code, string message)
    {
        return Results.Json(new { Code = code, Message = message }, JsonOptions, statusCode: (int)status).ExecuteAsync(context);
    }
}
