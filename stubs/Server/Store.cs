// Stand-in for App1's backend server: the models (JSON names as the app reads them), the in-memory store and the hub /chat.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.SignalR;

public class UserModel
{
    public long id { get; set; }
    public string username { get; set; }
    [JsonIgnore] public string Password { get; set; }
    public int Role { get; set; }
    public int Sex { get; set; }
    public int Age { get; set; }
    public string Nickname { get; set; }
    public string MobilePhone { get; set; }
    public string Email { get; set; }
    public string Address { get; set; }
    public int Available { get; set; }
    [JsonIgnore] public string Name => string.IsNullOrEmpty(Nickname) ? username : Nickname;
}

public record GuaExample
{
    public long id { get; set; }
    public string UserName { get; set; }
    public string Zs { get; set; }
    public DateTime AddDate { get; set; }
    [JsonConverter(typeof(TextOrNumber))] public string Yao { get; set; }
    public string Remark { get; set; }
    public int IsAsk { get; set; }
    public int IsRead { get; set; }
    public int UIsRead { get; set; }
    public int AIsRead { get; set; }
    public decimal total_fee { get; set; }
    public long UserId { get; set; }
}

public class Replygua
{
    public long id { get; set; }
    public long guid { get; set; }
    public int Who { get; set; }
    public string TheContent { get; set; }
    public DateTime AddDate { get; set; }
}

public class Order { public string No; public long Guid, UserId; public decimal Amount; public bool Used; }

// Yao is six digits; accept it as a JSON string or a number.
public class TextOrNumber : JsonConverter<string>
{
    public override string Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) =>
        r.TokenType == JsonTokenType.Number ? Encoding.UTF8.GetString(r.ValueSpan) : r.GetString();
    public override void Write(Utf8JsonWriter w, string v, JsonSerializerOptions o) => w.WriteStringValue(v);
}

public static class Store
{
    public static readonly object Gate = new();
    public static readonly List<UserModel> Users = new();
    public static readonly List<GuaExample> Examples = new();
    public static readonly List<Replygua> Replies = new();
    public static readonly List<Order> Orders = new();
    public static readonly Dictionary<string, long> Tokens = new();
    public static readonly Dictionary<string, long> Connections = new(); // hub connection id -> user id
    public static readonly HashSet<long> Fresh = new(); // made by AddAdmin, profile not saved yet
    public static long NextUser = 6, NextExample = 1, NextReply = 1, NextOrder = 1;
    public static int FreeAsks;
    public static decimal AskPrice;

    public static void Seed(IConfiguration cfg)
    {
        Users.AddRange(cfg.GetSection("Users").Get<List<UserModel>>() ?? new());
        foreach (var u in Users) u.Password ??= "";
        FreeAsks = cfg.GetValue<int>("FreeAsks");
        AskPrice = cfg.GetValue<decimal>("AskPrice");
        NextUser = Math.Max(6, Users.Select(u => u.id).DefaultIfEmpty().Max() + 1);
    }

    public static void Say(string line) => Console.WriteLine(line);
    public static UserModel User(long id) => Users.FirstOrDefault(u => u.id == id);
    public static GuaExample Example(long id) => Examples.FirstOrDefault(g => g.id == id);
    // The owner sees and changes a record; the diviner too once it was asked.
    public static bool Sees(UserModel me, GuaExample g) => g.UserId == me.id || (me.Role == 1 && g.IsAsk == 1);
    public static GuaExample View(GuaExample g) => g with { UserName = User(g.UserId)?.Name };

    public static string NewToken(long userId)
    {
        var t = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        lock (Gate) Tokens[t] = userId;
        return t;
    }

    public static string TokenOf(HttpContext c, bool query)
    {
        string h = c.Request.Headers.Authorization;
        if (h != null && h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return h[7..].Trim();
        return query ? c.Request.Query["access_token"].ToString() : null;
    }

    public static UserModel FromToken(string t)
    {
        lock (Gate) return t != null && Tokens.TryGetValue(t, out var id) ? User(id) : null;
    }

    public static List<string> ConnectionsOf(Func<UserModel, bool> who) =>
        Connections.Where(kv => User(kv.Value) is { } u && who(u)).Select(kv => kv.Key).ToList();

    // AddReplygua: the new reply's id, 0 when not allowed, -1 when the ask needs paying; `to` gets the connections to tell.
    public static long Reply(UserModel me, long guid, string text, string orderNo, out List<string> to, out string note)
    {
        to = new(); note = "";
        var g = Example(guid);
        if (g == null || string.IsNullOrEmpty(text)) return 0;
        int who;
        if (g.UserId == me.id)
        {
            if (g.IsAsk == 0)
            {
                if (me.Available > 0) { me.Available--; g.total_fee = 0; note = " (free ask)"; }
                else
                {
                    var o = Orders.FirstOrDefault(x => x.No == orderNo && !x.Used && x.Guid == guid && x.UserId == me.id);
                    if (o == null) return -1;
                    o.Used = true; g.total_fee = o.Amount; note = $" (paid, order {o.No})";
                }
            }
            g.IsAsk = g.IsRead = g.AIsRead = 1;
            who = 1;
            to = ConnectionsOf(u => u.Role == 1);
        }
        else if (me.Role == 1 && g.IsAsk == 1)
        {
            g.IsRead = 0; g.UIsRead = 1;
            who = 0;
            to = ConnectionsOf(u => u.id == g.UserId);
        }
        else return 0;
        var r = new Replygua { id = NextReply++, guid = guid, Who = who, TheContent = text, AddDate = DateTime.Now };
        Replies.Add(r);
        return r.id;
    }
}

public class ChatHub : Hub
{
    public override Task OnConnectedAsync()
    {
        var u = Store.FromToken(Store.TokenOf(Context.GetHttpContext(), true));
        if (u == null) throw new HubException("unknown token");
        lock (Store.Gate) Store.Connections[Context.ConnectionId] = u.id;
        Store.Say($"hub: {u.username} connected");
        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception e)
    {
        UserModel u = null;
        lock (Store.Gate) if (Store.Connections.Remove(Context.ConnectionId, out var id)) u = Store.User(id);
        if (u != null) Store.Say($"hub: {u.username} disconnected");
        return base.OnDisconnectedAsync(e);
    }
}
