// Stand-in for the game's server: answers every path the JALNEDOR client calls on 127.0.0.1 with
// JSON computed from the request and the small data files in Data/. Registered ids are kept in
// server-users.txt in the working folder; the rest of the state lives in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class Program
{
    class RequestError : Exception
    {
        public RequestError(string message) : base(message)
        {
        }
    }

    static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static JsonArray general, incentives, products, presents;

    // generateId -> the user's present list and history (a registered id is a key of both)
    static readonly Dictionary<string, JsonArray> presentLists = new Dictionary<string, JsonArray>();
    static readonly Dictionary<string, JsonArray> historyLists = new Dictionary<string, JsonArray>();
    static readonly HashSet<string> usedTransactions = new HashSet<string>();
    // path of a send -> the field lines it received
    static readonly Dictionary<string, List<string>> kept = new Dictionary<string, List<string>>();
    static int nextPresentId = 1;
    const string UsersFile = "server-users.txt";

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
        general = Load("general");
        incentives = Load("incentives");
        products = Load("products");
        presents = Load("presents");
        // Registered ids are kept in a file in the working folder, so a returning player can log in after a restart
        if (File.Exists(UsersFile))
        {
            foreach (string id in File.ReadAllLines(UsersFile).Where(l => l != string.Empty))
            {
                AddUser(id);
            }
        }

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // Ctrl+C and a kill (SIGTERM) stop the listener, so the loop below ends and the port is freed
        Action<PosixSignalContext> stop = signal =>
        {
            signal.Cancel = true;
            listener.Stop();
        };
        PosixSignalRegistration onInterrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
        PosixSignalRegistration onTerminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
        Console.WriteLine("[Server] listening on http://127.0.0.1:" + port);

        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                break;
            }
            Handle(context);
        }
        Console.WriteLine("[Server] stopped");
        GC.KeepAlive(onInterrupt);
        GC.KeepAlive(onTerminate);
    }

    static JsonArray Load(string name)
    {
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".json"));
        return JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsArray();
    }

    static void Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        Dictionary<string, List<string>> form = new Dictionary<string, List<string>>();
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            string key = WebUtility.UrlDecode(kv[0]);
            if (!form.ContainsKey(key))
            {
                form[key] = new List<string>();
            }
            form[key].Add(kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty);
        }
        string fields = string.Concat(form.Select(f => " " + f.Key + "=" + string.Join(",", f.Value)));
        Console.WriteLine("[Server] " + context.Request.HttpMethod + " " + path + fields);

        JsonObject reply;
        try
        {
            reply = Answer(path, form, fields);
            reply["serverDateTime"] = Japan(DateTime.UtcNow);
            reply["eof"] = true;
        }
        catch (RequestError e)
        {
            Console.WriteLine("[Server] error: " + e.Message);
            reply = new JsonObject { ["eof"] = true, ["error"] = e.Message };
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(Output));
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static JsonObject Answer(string path, Dictionary<string, List<string>> form, string fields)
    {
        switch (path)
        {
            case "/User/Register":
                {
                    string id = Guid.NewGuid().ToString("N");
                    AddUser(id);
                    File.AppendAllText(UsersFile, id + "\n");
                    Console.WriteLine("[Server] registered " + id);
                    return new JsonObject { ["user"] = new JsonObject { ["generateId"] = id } };
                }
            case "/User/Login":
                return new JsonObject { ["user"] = new JsonObject { ["generateId"] = KnownUser(form) } };
            case "/Referrer/SendReferrerTypeUser":
                KnownUser(form);
                return new JsonObject();
            case "/General/GetGeneralList":
                return new JsonObject { ["generalList"] = general.DeepClone() };
            case "/Incentive/GetIncentiveList":
                return new JsonObject { ["incentiveList"] = incentives.DeepClone() };
            case "/Purchase/GetProductList":
                return new JsonObject { ["productList"] = products.DeepClone() };
            case "/Purchase/Purchase":
                {
                    Field(form, "generateId");
                    string productId = Field(form, "productId");
                    string transactionId = string.Empty;
                    int status = 2;
                    try
                    {
                        // The store stand-in's receipt: {"Store","TransactionID","ProductId","Payload"}
                        JsonObject receipt = JsonNode.Parse(form.ContainsKey("receipt") ? form["receipt"][0] : string.Empty) as JsonObject;
                        if (receipt != null)
                        {
                            transactionId = (string)receipt["TransactionID"] ?? string.Empty;
                            if ((string)receipt["Store"] == "StandInStore" && (string)receipt["Payload"] == "paid"
                                && (string)receipt["ProductId"] == productId && products.Any(p => (string)p["productId"] == productId)
                                && transactionId != string.Empty && usedTransactions.Add(transactionId))
                            {
                                status = 1;
                            }
                        }
                    }
                    catch (Exception e) when (e is JsonException || e is InvalidOperationException)
                    {
                        // not a receipt: Failed
                    }
                    Console.WriteLine("[Server] receipt " + (status == 1 ? "accepted" : "rejected") + ": status " + status);
                    return new JsonObject { ["transactionId"] = transactionId, ["productId"] = productId, ["status"] = status };
                }
            case "/Present/LoadPresentList":
                return new JsonObject { ["presentList"] = presentLists[KnownUser(form)].DeepClone() };
            case "/Present/LoadPresentHistoryList":
                return new JsonObject { ["presentList"] = historyLists[KnownUser(form)].DeepClone() };
            case "/Present/GetPresent":
                {
                    string user = KnownUser(form);
                    if (!form.ContainsKey("presentId"))
                    {
                        throw new RequestError("missing presentId");
                    }
                    JsonArray list = presentLists[user];
                    List<JsonNode> taken = form["presentId"].Distinct().Select(i => list.FirstOrDefault(p => p["id"].ToString() == i)
                        ?? throw new RequestError("no present " + i + " in the list")).ToList();
                    foreach (JsonNode p in taken)
                    {
                        list.Remove(p);
                        historyLists[user].Add(p);
                    }
                    Console.WriteLine("[Server] " + taken.Count + " present(s) moved to the history");
                    return new JsonObject { ["presentList"] = new JsonArray(taken.Select(p => p.DeepClone()).ToArray()) };
                }
            case "/FeedBack/Send":
            case "/PlayStatus/Send":
            case "/PlayerData/Send":
            case "/Tutorial/Send":
                {
                    Field(form, "generate_id");
                    if (!kept.ContainsKey(path))
                    {
                        kept[path] = new List<string>();
                    }
                    kept[path].Add(fields);
                    Console.WriteLine("[Server] kept " + path + " #" + kept[path].Count);
                    return new JsonObject { ["result"] = kept[path].Count };
                }
            default:
                throw new RequestError("unknown path " + path);
        }
    }

    // A new user gets the data file's presents, starting now
    static void AddUser(string id)
    {
        DateTime now = DateTime.UtcNow;
        presentLists[id] = new JsonArray(presents.Select(p => (JsonNode)new JsonObject
        {
            ["id"] = nextPresentId++,
            ["itemId"] = p["itemId"].DeepClone(),
            ["count"] = p["count"].DeepClone(),
            ["title"] = p["title"].DeepClone(),
            ["description"] = p["description"].DeepClone(),
            ["start"] = Japan(now),
            ["end"] = Japan(now.AddDays((int)p["days"]))
        }).ToArray());
        historyLists[id] = new JsonArray();
    }

    static string Field(Dictionary<string, List<string>> form, string name)
    {
        if (!form.ContainsKey(name) || string.IsNullOrEmpty(form[name][0]))
        {
            throw new RequestError("missing " + name);
        }
        return form[name][0];
    }

    static string KnownUser(Dictionary<string, List<string>> form)
    {
        string id = Field(form, "generateId");
        if (!presentLists.ContainsKey(id))
        {
            throw new RequestError("unknown generateId " + id);
        }
        return id;
    }

    // Japan time (+9), yyyy-MM-dd HH:mm:ss, as the client's dates are
    static string Japan(DateTime utc)
    {
        return utc.AddHours(9).ToString("yyyy-MM-dd HH:mm:ss");
    }
}
