// Stands in for the game's HTTP server: answers the game's requests on 127.0.0.1 in the game's own
// protocol (body and reply through StringCrypto and StringHelper.SwapChar), catalogue lists from the
// JSON files in data/ (or a data folder given to Start), accounts, sign-ins, scores, uploads and feedback kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public static class GameServerProgram
{
    // Usage: GameServer <port>; then start the game with GAME_SERVER_URL=http://127.0.0.1:<port>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var stopped = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.Set(); };
        using (GameServerHost.Start(port))
        {
            Console.WriteLine("Game server on " + GameServerHost.Address + " (set " + GameServerHost.UrlSetting + " to it); Ctrl+C stops.");
            stopped.WaitOne();
        }
    }
}

public static class GameServerHost
{
    public const string UrlSetting = "GAME_SERVER_URL";
    public static string Address { get; private set; }

    // State of the running server, kept in memory only.
    public static readonly List<string> Feedback = new List<string>();
    public static readonly List<JsonObject> Scores = new List<JsonObject>();
    public static readonly List<JsonObject> Uploads = new List<JsonObject>();
    // Per account: the days signed this month and the date of the last claim.
    public static readonly Dictionary<string, (int days, DateTime last)> SignIns = new Dictionary<string, (int days, DateTime last)>();
    static readonly Dictionary<string, JsonObject> accounts = new Dictionary<string, JsonObject>();
    static int lastUserId;
    static string dataFolder;

    static readonly object gate = new object();
    // Replies keep their text as it is, without \u escapes.
    static readonly JsonSerializerOptions Text = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static HttpListener listener;
    static Dictionary<string, Func<JsonObject, string>> routes;

    public static IDisposable Start(int port, string data = null)
    {
        Stop();
        dataFolder = data ?? System.IO.Path.Combine(AppContext.BaseDirectory, "data");
        Address = "http://127.0.0.1:" + port;
        lock (gate)
        {
            Feedback.Clear(); Scores.Clear(); Uploads.Clear(); SignIns.Clear(); accounts.Clear();
            lastUserId = 100000;
        }
        routes = new Dictionary<string, Func<JsonObject, string>>();
        // The routes are the game's own addresses for this server: the path constants of URLs, escaped.
        string before = Environment.GetEnvironmentVariable(UrlSetting);
        Environment.SetEnvironmentVariable(UrlSetting, Address);
        try
        {
            Route(URLs.GetLoginUrl(), Login);
            Route(URLs.GetUpdateUrl(), r => Data("update.json").ToJsonString(Text));
            Route(URLs.GetInitUrl(), r => Data("config.json").ToJsonString(Text));
            Route(URLs.GetAwardUrl(), r => Part(Data("award.json"), r, "tag"));
            Route(URLs.GetCarUrl(), r => Data("cars.json").ToJsonString(Text));
            Route(URLs.GetRacerUrl(), r => Data("racers.json").ToJsonString(Text));
            Route(URLs.GetShopUrl(), r => Part(Data("shop.json"), r, "shopType"));
            Route(URLs.GetLottery(), r => Data("lottery.json").ToJsonString(Text));
            Route(URLs.GetTaskUrl(), r => Part(Data("tasks.json"), r, "tag"));
            Route(URLs.GetNoticeUrl(), r => Part(Data("notices.json"), r, "noticeType"));
            Route(URLs.GetMailUrl(), r => Data("mail.json").ToJsonString(Text));
            Route(URLs.GetSignInURL(), SignIn);
            Route(URLs.GetUploadScore(), r => Keep(Scores, r));
            Route(URLs.GetUploadDataUrl(), r => Keep(Uploads, r));
            Route(URLs.GetFeedBackUrl(), r => { Feedback.Add(Field(r, "feedback")); return "success"; });
            Route(URLs.GetExchangeUrl(), Exchange);
        }
        finally
        {
            Environment.SetEnvironmentVariable(UrlSetting, before);
        }
        listener = new HttpListener();
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        HttpListener running = listener;
        Task.Run(() => Serve(running));
        return new Running();
    }

    public static void Stop()
    {
        HttpListener l = listener;
        listener = null;
        if (l != null)
        {
            l.Close();
        }
    }

    sealed class Running : IDisposable
    {
        public void Dispose() { Stop(); }
    }

    static void Route(string url, Func<JsonObject, string> handler)
    {
        routes[Path(url.Substring(Address.Length))] = handler;
    }

    static string Path(string rawUrl)
    {
        return Uri.UnescapeDataString(rawUrl.Split('?')[0]);
    }

    static async Task Serve(HttpListener l)
    {
        while (l.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await l.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    static void Answer(HttpListenerContext context)
    {
        HttpListenerResponse response = context.Response;
        try
        {
            Func<JsonObject, string> handler;
            string reply = null;
            if (routes.TryGetValue(Path(context.Request.RawUrl), out handler))
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                // The body is the StringCrypto text of the request JSON, as ProtocolParameter builds it.
                JsonObject request = JsonNode.Parse(StringCrypto.getValue(body.Trim())).AsObject();
                lock (gate)
                {
                    reply = handler(request);
                }
            }
            if (reply == null)
            {
                response.StatusCode = 404;
                return;
            }
            // The loaders swap the first two characters back before decrypting.
            byte[] bytes = Encoding.UTF8.GetBytes(StringHelper.SwapChar(new StringCrypto(reply).ToString(), 0, 1));
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception)
        {
            response.StatusCode = 400;
        }
        finally
        {
            response.Close();
        }
    }

    static JsonNode Data(string name)
    {
        // Each data file opens with a comment line saying what it is.
        return JsonNode.Parse(File.ReadAllText(System.IO.Path.Combine(dataFolder, name)), null,
            new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
    }

    // The entry of a catalogue file chosen by a request field (shopType, noticeType, tag).
    static string Part(JsonNode data, JsonObject request, string key)
    {
        JsonNode part = data[Field(request, key)];
        return part == null ? null : part.ToJsonString(Text);
    }

    static string Field(JsonObject o, string key)
    {
        JsonNode value = o == null ? null : o[key];
        return value == null ? string.Empty : value.ToString();
    }

    static JsonObject Account(JsonObject request)
    {
        return request["account"] as JsonObject;
    }

    static string Keep(List<JsonObject> list, JsonObject request)
    {
        list.Add(request);
        return "success";
    }

    // A device is known by the uuid the game sends in its account; a new device gets new ids.
    static string Login(JsonObject request)
    {
        JsonObject account = Account(request);
        string device = Field(account, "uuid");
        if (device.Length == 0)
        {
            device = Field(account, "UserId");
        }
        JsonObject known;
        if (device.Length == 0 || !accounts.TryGetValue(device, out known))
        {
            lastUserId++;
            known = new JsonObject
            {
                ["UserId"] = lastUserId.ToString(),
                ["NickName"] = "Racer" + lastUserId,
            };
            if (device.Length > 0)
            {
                accounts[device] = known;
            }
        }
        known["SessionId"] = Guid.NewGuid().ToString("N");
        return known.ToJsonString(Text);
    }

    // Tag "1" reports a claim with the days signed; tag "0" answers the month of data/signin.json with
    // the account's days, the day of its last claim and whether that was today.
    static string SignIn(JsonObject request)
    {
        JsonObject account = Account(request);
        string user = Field(account, "UserId");
        user = user.Length > 0 ? user : Field(account, "uuid");
        DateTime today = DateTime.Now.Date;
        if (Field(request, "tag") == "1")
        {
            SignIns[user] = (int.Parse(Field(request, "days")), today);
            return "success";
        }
        JsonNode month = Data("signin.json");
        (int days, DateTime last) signed;
        if (SignIns.TryGetValue(user, out signed) && signed.last.Year == today.Year && signed.last.Month == today.Month)
        {
            month["signInDays"] = signed.days;
            month["signInLast"] = int.Parse(signed.last.ToString("yyyyMMdd"));
            month["signInState"] = signed.last == today ? 1 : 0;
        }
        return month.ToJsonString(Text);
    }

    // The award of a code in data/exchange.json; anything else is refused with an award of nothing
    // and a message, the only reply the client shows.
    static string Refuse(string message)
    {
        return new JsonObject { ["type"] = 1, ["number"] = 0, ["description"] = message }.ToJsonString(Text);
    }

    static string Exchange(JsonObject request)
    {
        string code = Field(request, "excode").Trim();
        JsonNode award = code.Length == 0 ? null : Data("exchange.json")[code];
        if (award == null)
        {
            return Refuse("兑换码无效");
        }
        return award.ToJsonString(Text);
    }
}
