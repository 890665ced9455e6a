// Stand-in for the ElneNor API server, its OpenID Connect sign-in service and its SocketLabs mail/text delivery;
// it also serves the built Blazor WebAssembly client. Sends are written as JSON files to the outbox folder.
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using ElneNor.Shared;
using ElneNor.Shared.Models;
using ElneNor.Shared.Models.UserData;

// Runs a minimal web app that loads services, symbols, subscribers and templates from a JSON file,
// signs users in through an in-memory authorization-code flow with PKCE, and answers the client's
// API paths. Any /api request without an unexpired bearer token issued by this process gets 401.
// Authorize keeps a five-minute grant under a random code; token removes it, checks client,
// redirect and the verifier's SHA-256, then signs tokens with a key made at startup. SendAlert
// validates, picks recipients, splits email from text and writes a JSON file to the outbox, which
// GetPreviousAlert reads newest first.
var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddCors();
var app = builder.Build();
var cfg = app.Configuration;
var web = JsonSerializerOptions.Web;
string Folder(string key, string def) => Directory.CreateDirectory(Path.Combine(app.Environment.ContentRootPath, cfg[key] ?? def)).FullName;
var outbox = Folder("OutboxPath", "outbox");
var uploads = Folder("UploadsPath", "uploads");
var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "elnenor-data.json")), web)!;
var user = new User(cfg["SignIn:Sub"] ?? "1", cfg["SignIn:Name"] ?? "", cfg["SignIn:PreferredUsername"] ?? "", default);

// Sign-in service: authorization code flow with PKCE, RS256 id_token, tokens kept in memory.
var rsa = RSA.Create(2048);
var kid = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
var codes = new ConcurrentDictionary<string, Grant>();
var tokens = new ConcurrentDictionary<string, User>();
string B64(byte[] b) => Base64Url.EncodeToString(b);
string NewId() => B64(RandomNumberGenerator.GetBytes(32));
string Origin(HttpRequest r) => $"{r.Scheme}://{r.Host}{r.PathBase}";
bool Local(string uri) => Uri.TryCreate(uri, UriKind.Absolute, out var u) && u.IsLoopback && u.Scheme is "http" or "https";
string Jwt(Dictionary<string, object> claims)
{
    var head = B64(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT", kid }));
    var body = B64(JsonSerializer.SerializeToUtf8Bytes(claims));
    return $"{head}.{body}.{B64(rsa.SignData(Encoding.ASCII.GetBytes($"{head}.{body}"), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))}";
}
User? Caller(HttpRequest r)
{
    var h = r.Headers.Authorization.ToString();
    return h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && tokens.TryGetValue(h[7..].Trim(), out var u) && u.Expires > DateTimeOffset.UtcNow ? u : null;
}

app.UseCors();
app.Use(async (ctx, next) =>
{
    if (ctx.Request.Path.StartsWithSegments("/api") && Caller(ctx.Request) is null)
    {
        ctx.Response.StatusCode = 401;
        ctx.Response.Headers.WWWAuthenticate = "Bearer";
        return;
    }
    await next();
});

// CORS: the page may be opened on 127.0.0.1 while the client's Authority names localhost.
var oidc = app.MapGroup("").RequireCors(p => p.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());
oidc.MapGet("/.well-known/openid-configuration", (HttpRequest r) =>
{
    var o = Origin(r);
    return new Dictionary<string, object>
    {
        ["issuer"] = o,
        ["authorization_endpoint"] = o + "/connect/authorize",
        ["token_endpoint"] = o + "/connect/token",
        ["userinfo_endpoint"] = o + "/connect/userinfo",
        ["jwks_uri"] = o + "/connect/jwks",
        ["end_session_endpoint"] = o + "/connect/endsession",
        ["response_types_supported"] = new[] { "code" },
        ["response_modes_supported"] = new[] { "query", "fragment" },
        ["grant_types_supported"] = new[] { "authorization_code" },
        ["subject_types_supported"] = new[] { "public" },
        ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
        ["code_challenge_methods_supported"] = new[] { "S256" },
        ["token_endpoint_auth_methods_supported"] = new[] { "none" },
        ["scopes_supported"] = new[] { "openid", "profile" },
        ["claims_supported"] = new[] { "sub", "name", "preferred_username" },
    };
});
oidc.MapGet("/connect/jwks", () =>
{
    var p = rsa.ExportParameters(false);
    return new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid, n = B64(p.Modulus!), e = B64(p.Exponent!) } } };
});
oidc.MapGet("/connect/authorize", (HttpRequest r) =>
{
    var q = r.Query;
    string redirect = q["redirect_uri"].ToString(), client = q["client_id"].ToString(), challenge = q["code_challenge"].ToString();
    if (q["response_type"] != "code" || client == "" || !Local(redirect) || challenge == "" || q["code_challenge_method"] != "S256")
        return Results.Text("Invalid authorization request: response_type code, client_id, a loopback redirect_uri and PKCE S256 are required.", statusCode: 400);
    var code = NewId();
    codes[code] = new(client, redirect, challenge, q["nonce"].ToString(), q["scope"].ToString(), DateTimeOffset.UtcNow.AddMinutes(5));
    var sep = q["response_mode"] == "fragment" ? "#" : redirect.Contains('?') ? "&" : "?";
    return Results.Redirect($"{redirect}{sep}code={code}&state={Uri.EscapeDataString(q["state"].ToString())}");
});
oidc.MapPost("/connect/token", async (HttpRequest r) =>
{
    var f = r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty;
    if (f["grant_type"] != "authorization_code" || !codes.TryRemove(f["code"].ToString(), out var g) || g.Expires < DateTimeOffset.UtcNow
        || f["client_id"] != g.ClientId || f["redirect_uri"] != g.RedirectUri
        || B64(SHA256.HashData(Encoding.ASCII.GetBytes(f["code_verifier"].ToString()))) != g.Challenge)
        return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
    var now = DateTimeOffset.UtcNow;
    const int life = 3600;
    Dictionary<string, object> Claims() => new()
    {
        ["iss"] = Origin(r), ["sub"] = user.Sub, ["aud"] = g.ClientId, ["iat"] = now.ToUnixTimeSeconds(), ["nbf"] = now.ToUnixTimeSeconds(),
        ["exp"] = now.ToUnixTimeSeconds() + life, ["name"] = user.Name, ["preferred_username"] = user.PreferredUsername,
    };
    var id = Claims();
    if (g.Nonce != "") id["nonce"] = g.Nonce;
    var access = Claims();
    access["scope"] = g.Scope;
    access["jti"] = NewId();
    var at = Jwt(access);
    tokens[at] = user with { Expires = now.AddSeconds(life) };
    return Results.Json(new { id_token = Jwt(id), access_token = at, token_type = "Bearer", expires_in = life, scope = g.Scope });
});
oidc.MapMethods("/connect/userinfo", ["GET", "POST"], (HttpRequest r) => Caller(r) is { } u
    ? Results.Json(new { sub = u.Sub, name = u.Name, preferred_username = u.PreferredUsername })
    : Results.Text("", statusCode: 401));
oidc.MapGet("/connect/endsession", (HttpRequest r) =>
{
    var to = r.Query["post_logout_redirect_uri"].ToString();
    if (!Local(to)) return Results.Text("Signed out.");
    var state = r.Query["state"].ToString();
    return Results.Redirect(state == "" ? to : to + (to.Contains('?') ? "&" : "?") + "state=" + Uri.EscapeDataString(state));
});

// API
WebService? Service(int id) => data.Services.FirstOrDefault(s => s.ServiceId == id);
app.MapGet(ApiPaths.GetAppInfo, (HttpRequest r) =>
{
    var name = cfg["ConnectionName"] ?? "";
    var cs = cfg.GetConnectionString(name);
    var u = Caller(r)!;
    return new IssHelpAbout
    {
        Version = typeof(Program).Assembly.GetName().Version?.ToString() ?? "",
        ConnectionName = name,
        IsValidConnectionName = cs != null,
        IsAppConnectionStringFromAppConfig = cs != null,
        AppDbConnectionNoPW = Regex.Replace(cs ?? "", @"(?i)\b(Password|Pwd)=[^;]*;?", ""),
        IsAppRunningInTestMode = cfg.GetValue<bool>("TestMode"),
        RetrievedDts = DateTime.Now,
        IssEmployee = new() { EmployeeUi = u.Name, UserPrincipalNameServer = u.PreferredUsername },
    };
});
app.MapGet(ApiPaths.GetUserServiceRequest, () => new UserServiceRequest { LiWebServices = data.Services, LiTradeSymbols = data.TradeSymbols });
app.MapGet(ApiPaths.GetDistributionList + "{serviceId:int}", (int serviceId) =>
    Service(serviceId) is null ? Results.NotFound() : Results.Ok(data.Subscribers.GetValueOrDefault(serviceId) ?? []));
app.MapGet(ApiPaths.GetSlTemplates + "{serviceId:int}", (int serviceId) =>
    Service(serviceId) is null ? Results.NotFound() : Results.Ok(data.SlTemplates.GetValueOrDefault(serviceId) ?? []));
app.MapGet(ApiPaths.GetPreviousAlert + "{serviceId:int}/{alertTemplateId:int}", (int serviceId, int alertTemplateId) =>
{
    foreach (var file in Directory.GetFiles(outbox, "*.json").OrderDescending())
    {
        var m = JsonSerializer.Deserialize<Sent>(File.ReadAllText(file), web)?.Message;
        if (m?.ServiceId == serviceId && m.AlertTemplateId == alertTemplateId && m.TestOrResendAlertInd != 1) return Results.Ok(m);
    }
    return Results.NoContent();
});
app.MapPost(ApiPaths.SendAlert, (WebAlertMessage m) =>
{
    var s = Service(m.ServiceId ?? 0);
    var ind = m.TestOrResendAlertInd;
    var why = s is null ? "The service is missing or unknown."
        : !s.LiAlertTemplates.Any(t => t.Id == m.AlertTemplateId) ? "The alert type is missing or unknown."
        : string.IsNullOrWhiteSpace(m.EmailSubject) ? "The email subject is missing."
        : s.IsUsingSlTemplates && string.IsNullOrWhiteSpace(m.TemplateName) ? "The template name is missing."
        : ind == 3 ? "View Subscribers sends nothing."
        : ind is 1 or 2 && !m.LiDistributionList.Any(x => x.IsSelected) ? "No recipient is selected."
        : null;
    if (why != null) return Results.Text(why, statusCode: 400);
    var list = ind is 1 or 2 ? m.LiDistributionList.Where(x => x.IsSelected).ToList() : data.Subscribers.GetValueOrDefault(s!.ServiceId) ?? [];
    var separate = s!.IsSocketLabsUsingSeparateTextDistList == true;
    var email = list.Where(x => !separate || !x.IsTextNumber).ToList();
    var text = separate && m.IsTextingEnabledOverride ? list.Where(x => x.IsTextNumber).ToList() : [];
    var test = ind == 1 ? "TEST: " : "";
    var now = DateTime.UtcNow;
    var sent = new Sent(now, m, new(email, test + m.EmailSubject, m.MessageBody, m.TemplateName), new(text, test + m.TextSubject, m.TextMessage), m.LiAttachments);
    File.WriteAllText(Path.Combine(outbox, $"{now:yyyyMMdd-HHmmss-fffffff}-{m.ServiceId}-{m.AlertTemplateId}.json"),
        JsonSerializer.Serialize(sent, new JsonSerializerOptions(web) { WriteIndented = true }));
    return Results.Text($"Notification sent to {email.Count} email subscribers and {text.Count} text subscribers.");
});
app.MapPost(ApiPaths.UploadSave, async (HttpRequest r) =>
{
    if (!r.HasFormContentType) return Results.Text("Expected multipart form data with field 'files'.", statusCode: 400);
    foreach (var f in (await r.ReadFormAsync()).Files.GetFiles("files"))
    {
        var name = Path.GetFileName(f.FileName);
        if (name.Trim('.') == "") continue;
        await using var fs = File.Create(Path.Combine(uploads, name));
        await f.CopyToAsync(fs);
    }
    return Results.Ok();
});
app.MapPost(ApiPaths.UploadRemove, async (HttpRequest r) =>
{
    foreach (var n in r.HasFormContentType ? (await r.ReadFormAsync())["files"] : default)
    {
        var path = Path.Combine(uploads, Path.GetFileName(n ?? ""));
        if (File.Exists(path)) File.Delete(path);
    }
    return Results.Ok();
});

// The client
app.MapStaticAssets();
foreach (var p in new[] { "/api", "/connect" }) app.Map(p + "/{**rest}", () => Results.NotFound());
app.MapFallbackToFile("index.html");
app.Run();

record User(string Sub, string Name, string PreferredUsername, DateTimeOffset Expires);
record Grant(string ClientId, string RedirectUri, string Challenge, string Nonce, string Scope, DateTimeOffset Expires);
record Data(List<WebService> Services, List<WebTradeSymbol> TradeSymbols, Dictionary<int, List<WebBulkRecipient>> Subscribers, Dictionary<int, List<SlTemplate>> SlTemplates);
record EmailOut(List<WebBulkRecipient> To, string Subject, string Body, string TemplateName);
record TextOut(List<WebBulkRecipient> To, string Subject, string Message);
record Sent(DateTime Time, WebAlertMessage Message, EmailOut Email, TextOut Text, List<string> Attachments);
public partial class Program;
