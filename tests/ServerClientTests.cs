/*
 * Checks three things: version comparison through theory cases, Incentive.Judge, and
 * JsonController. Judge runs against the server's reward list, replaced by crafted rewards.
 * JsonController runs against an HttpListener on port 18181, started once by the static
 * constructor. That listener answers each path with a fixed reply and records the method and body
 * of the last request to each path, so the tests can check both the callbacks and what was sent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using JALNEDOR;
using JALNEDOR.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Version compare, the reward judge (job 19) and the server client's paths (job 28).
/// </summary>
public class ServerClientTests : GameTest
{
    // ---- ApplicationExtensions.CompareVersion ----

    [Theory]
    [InlineData("1.0.1", "1.0.0", 1)]
    [InlineData("1.0.0", "1.0.0", 0)]
    [InlineData("1.0.0", "1.0.1", -1)]
    [InlineData("1.10.0", "1.9.2", 1)]
    [InlineData("1.9.2", "1.10.0", -1)]
    [InlineData("1.0", "1.0.0", 0)]
    [InlineData("1.0.0.1", "1.0", 1)]
    [InlineData("2", "2.0.1", -1)]
    public void CompareVersion_ComparesEachNumberWithMissingPartsAsZero(string a, string b, int expected)
    {
        // Parts are compared as numbers, so 10 beats 9. A missing part counts as zero, so "2"
        // against "2.0.1" compares 0 with 1 and gives -1.
        Assert.Equal(expected, ApplicationExtensions.CompareVersion(a, b));
    }

    // ---- Incentive.Judge ----

    sealed class Recorder : IIncentiveEvent
    {
        /// <summary>
        /// One entry per OnJudge call, in call order.
        /// </summary>
        public readonly List<bool> Judged = new List<bool>();
        public void OnJudge(bool judge, IncentiveController incentiveController) { Judged.Add(judge); }
        public void Last() { }
    }

    /// <summary>Loads the server's list through SetDefaultIncentive, then replaces it with the given rewards.</summary>
    Incentive LoadIncentive(params IncentiveDto[] dtos)
    {
        // Reads and writes PlayerPrefs in this test's own file, which the base class deleted.
        PlayerPrefs.FilePath = prefs;
        bool loaded = false;
        // Loads the list from the game server, then swaps its contents in place, so Judge sees
        // only the given rewards.
        Incentive.SetDefaultIncentive(json => loaded = true, null);
        Until(() => loaded);
        Incentive incentive = Incentive.DefaultIncentive;
        incentive.IncentiveDtoList.Clear();
        incentive.IncentiveDtoList.AddRange(dtos);
        return incentive;
    }

    /// <summary>A reward open to every language, version and period, from the first view, every time.</summary>
    static IncentiveDto Open(int id, int spot = 1) =>
        new IncentiveDto { id = id, spot = spot, active = true, firstView = 0, interval = 1, language = "", appVer = "", start = "", end = "" };

    /// <summary>Now in Japan time, moved by minutes, as the server writes it.</summary>
    static string Jst(int minutes) => DateTime.UtcNow.AddHours(9).AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm:ss");

    /// <summary>
    /// Each case changes one field of an open reward. The system language is Japanese, so "english,
    /// japanese" passes, and "!" excludes the named language.
    /// </summary>
    public static TheoryData<string, Action<IncentiveDto>, bool> Variations => new TheoryData<string, Action<IncentiveDto>, bool>
    {
        { "open", d => { }, true },
        { "inactive", d => d.active = false, false },
        { "other spot", d => d.spot = 2, false },
        { "other language", d => d.language = "english", false },
        { "language in list", d => d.language = "english, japanese", true },
        { "language negated", d => d.language = "!japanese", false },
        { "other language negated", d => d.language = "!english", true },
        { "version not in list", d => d.appVer = "0.9.0,2.0.0", false },
        { "version in list", d => d.appVer = "0.9.0, 1.0.0", true },
        { "started a minute ago in Japan time", d => d.start = Jst(-1), true },
        { "starts later", d => d.start = Jst(60), false },
        { "ended a minute ago in Japan time", d => d.end = Jst(-1), false },
        { "ends later", d => d.end = Jst(60), true },
    };

    [Theory]
    [MemberData(nameof(Variations))]
    public void Judge_PassesOnlyRewardsForThisSpotLanguageVersionAndPeriod(string name, Action<IncentiveDto> change, bool expected)
    {
        IncentiveDto dto = Open(1);
        change(dto);
        Incentive incentive = LoadIncentive(dto);
        Recorder recorder = new Recorder();

        // Judge reports the same verdict to every event, and sets got to the reward on success or
        // to null.
        Assert.True(expected == incentive.Judge(1, out IncentiveDto got, new[] { recorder }, null), name);
        Assert.Same(expected ? dto : null, got);
        Assert.Equal(new[] { expected }, recorder.Judged);
    }

    [Fact]
    public void Judge_CountsViewsPerSpotFromFirstViewByInterval()
    {
        IncentiveDto everyOther = Open(1, spot: 1);
        everyOther.firstView = 2;
        everyOther.interval = 2;
        IncentiveDto onlyOnce = Open(2, spot: 2);
        onlyOnce.firstView = 1;
        onlyOnce.interval = 0;
        Incentive incentive = LoadIncentive(everyOther, onlyOnce);
        Recorder recorder = new Recorder();

        List<bool> spot1 = new List<bool>();
        List<bool> spot2 = new List<bool>();
        // Seven views per spot. Spot 1 first passes at view index 2, then every second view:
        // indexes 2, 4 and 6. Spot 2 passes once, at index 1, because its interval is 0.
        for (int i = 0; i < 7; i++)
        {
            spot1.Add(incentive.Judge(1, out _, new[] { recorder }, null));
            spot2.Add(incentive.Judge(2, out _, new IIncentiveEvent[0], null));
        }

        Assert.Equal(new[] { false, false, true, false, true, false, true }, spot1);
        Assert.Equal(new[] { false, true, false, false, false, false, false }, spot2);
        // Only spot 1's calls have the recorder, so it holds exactly spot 1's results.
        Assert.Equal(spot1, recorder.Judged);
    }

    [Fact]
    public void Judge_SkipsALastRewardOnceTakenEvenAfterRestart()
    {
        IncentiveDto last = Open(1);
        last.last = true;
        IncentiveDto repeated = Open(2);
        Incentive incentive = LoadIncentive(last, repeated);
        IIncentiveEvent[] none = new IIncentiveEvent[0];

        // The last reward is offered first.
        incentive.Last(null);
        Assert.True(incentive.Judge(1, out IncentiveDto first, none, null));
        Assert.Same(last, first);

        // Once Last receives it, the reward is marked as taken. Setting FilePath again reloads the
        // prefs, as a restart would, and the reward stays skipped.
        incentive.Last(first);
        PlayerPrefs.FilePath = prefs;
        Assert.True(incentive.Judge(1, out IncentiveDto second, none, null));
        Assert.Same(repeated, second);

        // A reward without the last flag keeps being offered after Last.
        incentive.Last(second);
        Assert.True(incentive.Judge(1, out IncentiveDto third, none, null));
        Assert.Same(repeated, third);
    }

    // ---- JsonController, against a small local server with crafted replies ----

    const string Base = "http://127.0.0.1:18181";
    /// <summary>
    /// Static, so the listener and the request log are shared by all tests in this class. A later
    /// request to the same path overwrites the earlier entry.
    /// </summary>
    static readonly HttpListener listener = new HttpListener();
    static readonly ConcurrentDictionary<string, string> requests = new ConcurrentDictionary<string, string>();

    static ServerClientTests()
    {
        listener.Prefixes.Add(Base + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                // Each request is answered on its own task, so the slow reply holds up no other
                // request.
                _ = Task.Run(() => Answer(context));
            }
        });
    }

    static async Task Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        requests[path] = context.Request.HttpMethod + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
        string reply = path switch
        {
            "/notjson" => "<html>busy</html>",
            "/error" => "{\"eof\":true,\"error\":\"unknown id\"}",
            "/noeof" => "{\"serverDateTime\":\"2024-01-01 00:00:00\"}",
            _ => "{\"eof\":true,\"serverDateTime\":\"2024-01-01 00:00:00\"}",
        };
        if (path == "/slow")
        {
            // A 3 s wait, well past the 0.5 s limit given for this path, so the controller times
            // out first.
            await Task.Delay(3000);
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
    }

    [Theory]
    [InlineData("/notjson", 5f, JsonConnectionStatus.JsonLack)]
    [InlineData("/error", 5f, JsonConnectionStatus.Failure)]
    [InlineData("/noeof", 5f, JsonConnectionStatus.Failure)]
    [InlineData("/slow", 0.5f, JsonConnectionStatus.TimeOut)]
    public void JsonController_BadOrLateReplyCallsFailure(string path, float timeLimit, JsonConnectionStatus status)
    {
        int successes = 0;
        int failures = 0;
        JsonController<JsonBase> controller = new JsonController<JsonBase>(Base + path, timeLimit, json => successes++, () => failures++);

        Until(() => controller.IsComplete);

        // Every bad or late reply must end in exactly one failure call and no success.
        Assert.Equal((0, 1), (successes, failures));
        Assert.Equal(status, controller.CurrentStatus);
    }

    [Theory]
    [InlineData(false, "GET ")]
    [InlineData(true, "POST generateId=abc&tags=a&tags=b&tags=")]
    public void JsonController_GoodReplyCallsSuccessAfterGetOrFormPost(bool post, string received)
    {
        string path = post ? "/post" : "/get";
        // Fields come as name and value pairs. The expected body shows nested arrays flattened
        // into repeated "tags" entries and a null inside an array sent as an empty value, while
        // the top-level null pair is left out. With no fields, the request is a GET with an empty
        // body.
        object[] fields = post
            ? new object[] { "generateId", "abc", "tags", new object[] { "a", new object[] { "b", null } }, "skipped", null }
            : new object[0];
        JsonBase result = null;
        bool failed = false;
        JsonController<JsonBase> controller = new JsonController<JsonBase>(Base + path, 5f, json => result = json, () => failed = true, fields);

        Until(() => controller.IsComplete);

        Assert.False(failed);
        Assert.Equal("2024-01-01 00:00:00", result.serverDateTime);
        Assert.Equal(JsonConnectionStatus.Success, controller.CurrentStatus);
        Assert.Equal(received, requests[path]);
    }
}
