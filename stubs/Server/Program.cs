// Stand-in for App1's backend server: the README's "Server contract" as ASP.NET Core minimal APIs over in-memory data.
using System.Globalization;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.SignalR;
using static Store;

// appsettings.json is read next to the built server, whatever the working directory.
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
});
builder.Services.AddSignalR();
var app = builder.Build();

Seed(app.Configuration);
long versionCode = app.Configuration.GetValue<long>("VersionCode");
var package = new byte[app.Configuration.GetValue<int>("AppPackageSize")];
for (int i = 0; i < package.Length; i++) package[i] = (byte)(i % 251);
app.Lifetime.ApplicationStarted.Register(() =>
    Say($"server: listening on {string.Join(", ", app.Urls)} (VersionCode {versionCode})"));

// Calls that need no caller; every other /api call and the hub need a known token.
var open = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
{
    "/api/Account/GetTocken", "/api/Account/GuestTocken", "/api/Account/IsExist",
    "/api/Account/AddAdmin", "/api/Account/GetVersionCode", "/api/Account/DownLoadApp",
};
app.Use(async (c, next) =>
{
    var p = c.Request.Path;
    bool hub = p.StartsWithSegments("/chat");
    if ((hub || p.StartsWithSegments("/api")) && !open.Contains(p.Value))
    {
        var u = FromToken(TokenOf(c, hub));
        if (u == null) { Say($"401: {p}"); c.Response.StatusCode = 401; return; }
        c.Items["me"] = u;
    }
    await next();
});

static UserModel Me(HttpContext c) => (UserModel)c.Items["me"];
static async Task<IFormCollection> Form(HttpContext c) =>
    c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : FormCollection.Empty;
static long Num(IFormCollection f, string key) => long.TryParse(f[key], out var v) ? v : 0;

// ---- Account ----
app.MapPost("/api/Account/GetTocken", async (HttpContext c) =>
{
    var f = await Form(c);
    string n = f["UserName"], p = f["Password"];
    UserModel u;
    lock (Gate) u = Users.FirstOrDefault(x => x.username == n && x.Password == p && !string.IsNullOrEmpty(p));
    if (u == null) { Say($"login refused: {n}"); return Results.Unauthorized(); }
    Say($"login: {u.username}");
    return Results.Json(NewToken(u.id));
});

app.MapPost("/api/Account/GuestTocken", () =>
{
    UserModel g;
    lock (Gate) g = Users.First(x => x.Role == 3);
    Say($"login: {g.username} (guest)");
    return Results.Json(NewToken(g.id));
});

app.MapGet("/api/Account/GetUser", (HttpContext c) => Results.Json(Me(c)));

app.MapPost("/api/Account/IsExist", async (HttpContext c) =>
{
    string n = (await Form(c))["UserName"];
    lock (Gate) return Results.Json(Users.Any(x => x.username == n));
});

app.MapPost("/api/Account/AddAdmin", async (HttpContext c) =>
{
    var f = await Form(c);
    string n = f["UserName"], p = f["Password"];
    long id = 0;
    lock (Gate)
        if (!string.IsNullOrEmpty(n) && !string.IsNullOrEmpty(p) && !Users.Any(x => x.username == n))
        {
            id = NextUser++;
            Users.Add(new UserModel { id = id, username = n, Password = p, Role = 2, Available = FreeAsks });
            Fresh.Add(id);
        }
    Say(id > 0 ? $"register: {n} id {id}" : $"register refused: {n}");
    return Results.Json(id);
});

app.MapPost("/api/Account/UpPassword", async (HttpContext c) =>
{
    var f = await Form(c);
    long id = Num(f, "id");
    string n = f["UserName"], p = f["Password"];
    var me = Me(c);
    int r = 0;
    lock (Gate)
        if (id == me.id && me.Role != 3 && !string.IsNullOrEmpty(n) && !string.IsNullOrEmpty(p) && !Users.Any(x => x.id != id && x.username == n))
        {
            me.username = n; me.Password = p; r = 1;
        }
    Say(r > 0 ? $"password: id {id} changed ({n})" : $"password: id {id} refused");
    return Results.Json(r);
});

app.MapPost("/api/Account/UpAdmin", (HttpContext c, UserModel m) =>
{
    var me = Me(c);
    long r = 0;
    lock (Gate)
    {
        var u = User(m.id);
        if (u != null && (u.id == me.id || Fresh.Contains(u.id)))
        {
            (u.Sex, u.Age, u.Nickname, u.MobilePhone, u.Email, u.Address) = (m.Sex, m.Age, m.Nickname, m.MobilePhone, m.Email, m.Address);
            Fresh.Remove(u.id);
            r = u.id;
        }
    }
    Say(r > 0 ? $"profile: id {r} saved" : $"profile: id {m.id} refused");
    return Results.Json(r);
});

app.MapGet("/api/Account/GetVersionCode", () => Results.Json(versionCode));

app.MapGet("/api/Account/DownLoadApp", () =>
{
    Say($"download: {package.Length} bytes");
    return Results.Bytes(package, "application/vnd.android.package-archive", "App1.apk");
});

// ---- Gua ----
IResult Page(Func<GuaExample, bool> which, int? pageIndex, int? pageSize)
{
    int i = Math.Max(pageIndex ?? 1, 1), s = pageSize is > 0 ? pageSize.Value : 10;
    lock (Gate)
    {
        var all = Examples.Where(which).OrderByDescending(g => g.id).ToList();
        return Results.Json(new { total = all.Count, data = all.Skip((i - 1) * s).Take(s).Select(View).ToList() });
    }
}

app.MapGet("/api/Gua/GetGuaExamples", (HttpContext c, int? pageIndex, int? pageSize) =>
    Page(g => g.UserId == Me(c).id, pageIndex, pageSize));

app.MapGet("/api/Gua/GetAskGuaExamples", (HttpContext c, int? pageIndex, int? pageSize) =>
    Me(c).Role != 1 ? Results.StatusCode(403) : Page(g => g.IsAsk == 1, pageIndex, pageSize));

app.MapGet("/api/Gua/GetGuaExample", (HttpContext c, long id) =>
{
    lock (Gate)
    {
        var g = Example(id);
        return g != null && Sees(Me(c), g) ? Results.Json(View(g)) : Results.NotFound();
    }
});

app.MapPost("/api/Gua/AddGuaExample", (HttpContext c, GuaExample b) =>
{
    var me = Me(c);
    long id;
    lock (Gate)
    {
        id = NextExample++;
        Examples.Add(new GuaExample
        {
            id = id, UserId = me.id, Zs = b.Zs, Yao = b.Yao, Remark = "",
            AddDate = b.AddDate == default ? DateTime.Now : b.AddDate,
        });
    }
    Say($"record: {id} added by {me.username}");
    return Results.Json(id);
});

app.MapPost("/api/Gua/ExampDelete", async (HttpContext c) =>
{
    long id = Num(await Form(c), "id");
    int r = 0;
    lock (Gate)
    {
        var g = Example(id);
        if (g != null && Sees(Me(c), g)) { Examples.Remove(g); Replies.RemoveAll(x => x.guid == id); r = 1; }
    }
    Say(r > 0 ? $"record: {id} deleted by {Me(c).username}" : $"record: {id} delete refused for {Me(c).username}");
    return Results.Json(r);
});

app.MapPost("/api/Gua/UpExampRemark", async (HttpContext c) =>
{
    var f = await Form(c);
    long id = Num(f, "id");
    int r = 0;
    lock (Gate)
    {
        var g = Example(id);
        if (g != null && Sees(Me(c), g)) { g.Remark = f["Remark"]; r = 1; }
    }
    Say(r > 0 ? $"record: {id} remark by {Me(c).username}" : $"record: {id} remark refused for {Me(c).username}");
    return Results.Json(r);
});

app.MapGet("/api/Gua/GetReplyguas", (HttpContext c, long guid) =>
{
    lock (Gate)
    {
        var g = Example(guid);
        return g != null && Sees(Me(c), g)
            ? Results.Json(Replies.Where(x => x.guid == guid).OrderBy(x => x.id).ToList())
            : Results.NotFound();
    }
});

app.MapPost("/api/Gua/AddReplygua", async (HttpContext c, IHubContext<ChatHub> hub) =>
{
    var f = await Form(c);
    long guid = Num(f, "guid");
    string text = f["TheContent"];
    var me = Me(c);
    long r;
    List<string> to;
    string note;
    lock (Gate) r = Reply(me, guid, text, f["out_trade_no"], out to, out note);
    Say(r > 0 ? $"reply: {r} on record {guid} by {me.username}{note}"
        : r < 0 ? $"reply: record {guid} by {me.username} needs paying" : $"reply: record {guid} by {me.username} refused");
    if (r > 0)
    {
        await hub.Clients.Clients(to).SendAsync("ReceiveMessage", me.Name, text, guid.ToString());
        Say($"send: ReceiveMessage for record {guid} to {to.Count} connection(s)");
    }
    return Results.Json(r);
});

app.MapPost("/api/Gua/GetPayOrder", async (HttpContext c) =>
{
    long guid = Num(await Form(c), "guid");
    var me = Me(c);
    string no;
    lock (Gate)
    {
        if (Example(guid)?.UserId != me.id) { Say($"order: record {guid} refused for {me.username}"); return Results.NotFound(); }
        no = $"{DateTime.Now:yyyyMMddHHmmss}{NextOrder++:D4}";
        Orders.Add(new Order { No = no, Guid = guid, UserId = me.id, Amount = AskPrice });
    }
    Say($"order: {no} for record {guid} by {me.username}");
    return Results.Json($"out_trade_no={no}&total_amount={AskPrice.ToString(CultureInfo.InvariantCulture)}&subject=问卦&guid={guid}");
});

app.MapPost("/api/Gua/UpReadReplygua", async (HttpContext c) =>
{
    var f = await Form(c);
    long guid = Num(f, "guid"), who = Num(f, "who");
    int read = (int)Num(f, "read"), r = 0;
    var me = Me(c);
    lock (Gate)
    {
        var g = Example(guid);
        if (g != null && who == 1 && g.UserId == me.id) { g.UIsRead = read; r = 1; }
        else if (g != null && who == 0 && me.Role == 1 && g.IsAsk == 1) { g.AIsRead = read; r = 1; }
    }
    Say(r > 0 ? $"read: record {guid} who {who} set to {read} by {me.username}" : $"read: record {guid} who {who} refused for {me.username}");
    return Results.Json(r);
});

app.MapGet("/api/Gua/GetStatistical", (HttpContext c) =>
{
    var me = Me(c);
    lock (Gate)
    {
        var mine = Examples.Where(g => g.UserId == me.id).ToList();
        bool diviner = me.Role == 1;
        return Results.Json(new
        {
            YaoGuaCount = mine.Count,
            AskGuaCount = diviner ? Examples.Count(g => g.IsAsk == 1) : mine.Count(g => g.IsAsk == 1),
            IsReadCount = diviner ? Examples.Count(g => g.IsAsk == 1 && g.AIsRead == 1) : mine.Count(g => g.UIsRead == 1),
        });
    }
});

// ---- the pages the app fetches itself, and the hub ----
static IResult Html(string title) => Results.Content(
    $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head>" +
    $"<body><h1>{title}</h1><p>This is a placeholder page served by the stub server.</p></body></html>",
    "text/html; charset=utf-8");
app.MapGet("/yszc.html", () => Html("隐私政策"));
app.MapGet("/grjs.html", () => Html("个人介绍"));
app.MapHub<ChatHub>("/chat");

app.Run();
