// Stand-in for the ObneDex web service. The real service collects pilots' schedules from the
// company, DECS and union sites and computes their pay; this one serves what data.json holds:
// tokens for its accounts, colour mappings, pilots, marketing messages, the pay pages (looked up
// by path and query), the site passwords it checks, and the forgot-password flow, whose code is
// "mailed" by printing it.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var app = WebApplication.CreateBuilder(args).Build();
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var accounts = data["accounts"].AsArray().Select(a => a.AsObject()).ToList();
var tokens = new Dictionary<string, (JsonObject Account, DateTime Expires)>();
var codes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
var verified = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
var gate = new object();

JsonObject Account(string email) => accounts.FirstOrDefault(a => string.Equals((string)a["Email"], email, StringComparison.OrdinalIgnoreCase));
JsonObject Pilot(string pilotId) => accounts.FirstOrDefault(a => a["ID"].ToString() == pilotId);
JsonArray Text(params string[] texts) => new JsonArray(texts.Select(t => (JsonNode)new JsonObject { ["text"] = t }).ToArray());

// Every address but the colour mappings, the token and the forgot-password ones needs a live token.
app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value.TrimStart('/');
    if (path == "token" || path == "GET_DeviceModeColorMappings_" || path.Contains("ForgotPassword"))
    {
        await next();
        return;
    }
    var header = context.Request.Headers.Authorization.ToString();
    lock (gate)
    {
        if (!header.StartsWith("Bearer ") || !tokens.TryGetValue(header.Substring(7), out var token) || token.Expires < DateTime.UtcNow)
        {
            context.Response.StatusCode = 401;
            return;
        }
    }
    await next();
});

app.MapPost("/token", (HttpRequest request) =>
{
    var form = request.Form;
    var account = Account(form["username"]);
    lock (gate)
    {
        if (form["grant_type"] != "password" || account == null || (string)account["password"] != form["password"])
            return Results.Json(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, statusCode: 400);
        var accessToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        var expiresIn = (int)data["tokenLifetimeSeconds"];
        tokens[accessToken] = (account, DateTime.UtcNow.AddSeconds(expiresIn));
        return Results.Json(new { access_token = accessToken, token_type = "bearer", expires_in = expiresIn });
    }
});

app.MapGet("/GET_DeviceModeColorMappings_", () => Results.Text(data["colorMappings"].ToJsonString(), "application/json"));

app.MapGet("/GET_PilotByEmail_", (string email) =>
{
    var account = Account(email);
    if (account == null)
        return Results.Json(new { code = 404 });
    var pilot = account.DeepClone().AsObject();
    pilot.Remove("password");
    pilot.Remove("sites");
    return Results.Text(new JsonObject { ["code"] = 200, ["data"] = pilot }.ToJsonString(), "application/json");
});

// The admin's pilot list: title = display name, last name, first name; the employee id in the first column.
app.MapGet("/GET_PilotList_", () =>
{
    var rows = new JsonArray();
    foreach (var pilot in accounts.Where(a => !(bool)a["universalAccess"]).OrderBy(a => (string)a["lastName"]))
    {
        rows.Add(new JsonObject
        {
            ["icon"] = "",
            ["title"] = Text($"{pilot["lastName"]}, {pilot["firstName"]}", (string)pilot["lastName"], (string)pilot["firstName"]),
            ["link"] = $"GET_PilotMonthList_?pilotID={pilot["ID"]}&isAdmin=True",
            ["columns"] = new JsonArray(new JsonObject { ["col1"] = new JsonArray(new JsonObject { ["line1"] = Text((string)pilot["employeeID"]) }) })
        });
    }
    var page = new JsonObject { ["APIresponse"] = new JsonArray(new JsonObject { ["part1BodyAndSubs"] = new JsonObject { ["BodyItem"] = rows } }) };
    return Results.Text(page.ToJsonString(), "application/json");
});

app.MapGet("/GET_PilotMarketingMessage_", (string pilotID) =>
    Results.Text((data["marketingMessages"][pilotID] ?? new JsonArray()).ToJsonString(), "application/json"));

// The sites accept the passwords data.json gives them; a password not given is the stored one.
app.MapGet("/GET_ChangeCompanyPassword_", (string pilotID, string companyPassword, string decsPassword) =>
{
    lock (gate)
    {
        var sites = Pilot(pilotID)?["sites"];
        if (sites == null)
            return Results.NotFound();
        var company = string.IsNullOrEmpty(companyPassword) ? (string)sites["companyPassword"] : companyPassword;
        var decs = string.IsNullOrEmpty(decsPassword) ? (string)sites["decsPassword"] : decsPassword;
        string status = company != (string)sites["companySiteAccepts"] ? "invalidCompanyPassword"
            : decs != (string)sites["decsSiteAccepts"] ? "invalidDecsPassword"
            : "success";
        if (status != "invalidCompanyPassword")
            sites["companyPassword"] = company;
        if (status == "success")
            sites["decsPassword"] = decs;
        return Results.Json(new[] { new { accountStatus = status } });
    }
});

app.MapGet("/GET_ChangeUnionPassword_", (string pilotID, string unionPassword) =>
{
    lock (gate)
    {
        var sites = Pilot(pilotID)?["sites"];
        if (sites == null)
            return Results.NotFound();
        var status = unionPassword == (string)sites["unionSiteAccepts"] ? "success" : "invalidUnionPassword";
        if (status == "success")
            sites["unionPassword"] = unionPassword;
        return Results.Json(new[] { new { accountStatus = status } });
    }
});

app.MapGet("/GET_ForgotPasswordSendVerificationCode_", (string email) =>
{
    if (Account(email) == null)
        return Results.Json(new { code = 404, data = "No account was found for this e-mail address." });
    var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
    lock (gate)
    {
        codes[email] = code;
        verified.Remove(email);
    }
    Console.WriteLine($"MAIL to {email}: {code}");
    return Results.Json(new { code = 200, data = "Verification code sent" });
});

app.MapGet("/GET_ForgotPasswordVerifyCode_", (string email, string code) =>
{
    lock (gate)
    {
        if (!codes.TryGetValue(email, out var sent) || sent != code)
            return Results.Json(new { code = 400, data = "The verification code is not valid." });
        verified.Add(email);
        return Results.Json(new { code = 200, data = "Code verified" });
    }
});

app.MapPost("/POST_ForgotPassword_", (ForgotPassRequest request) =>
{
    lock (gate)
    {
        var account = Account(request.Email);
        if (account == null || !verified.Contains(request.Email))
            return Results.Json(new { code = 400, data = "Please verify your e-mail address first." });
        if (request.NewPassword != request.ConfirmPassword)
            return Results.Json(new { code = 400, data = "The passwords do not match." });
        if (request.NewPassword == null || request.NewPassword.Length < 8 || !Regex.IsMatch(request.NewPassword, "[a-z]")
            || !Regex.IsMatch(request.NewPassword, "[A-Z]") || !Regex.IsMatch(request.NewPassword, "[0-9]") || !Regex.IsMatch(request.NewPassword, "[^a-zA-Z0-9]"))
            return Results.Json(new { code = 400, data = "The password does not meet the rules." });
        account["password"] = request.NewPassword;
        verified.Remove(request.Email);
        codes.Remove(request.Email);
        return Results.Json(new { code = 200, data = "Password updated" });
    }
});

// The pay pages, looked up by the request's path and query; a page may name another page it equals.
app.MapFallback((HttpRequest request) =>
{
    var key = request.Path.Value.TrimStart('/') + request.QueryString.Value;
    var page = data["pages"][key];
    if (page is JsonValue alias)
        page = data["pages"][alias.GetValue<string>()];
    return page == null ? Results.NotFound() : Results.Text(page.ToJsonString(), "application/json");
});

app.Run();

record ForgotPassRequest(string Email, string NewPassword, string ConfirmPassword);
