/*
 * Drives the game through Boot, Commands.Run and Engine frames, then checks engine objects,
 * SaveData, PlayerPrefs, console output and server replies. Shop, present and purchase-sample
 * tests wait on real replies from the running server with Until, while
 * StandInStore.PayNextPurchases decides whether the next store purchases are paid. Scene-change
 * tests record the active scene and the fade's opacity frame by frame through Trace and Alpha. The
 * last tests build single components with Make, so their fields are set before they are enabled,
 * and advance time with Engine.Run without booting the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JALNEDOR;
using JALNEDOR.Json;
using JALNEDOR.Purchase2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Ui;

/// <summary>
/// Buying coins (15), the present, purchase and notification samples (22-24), scene changes with a
/// fade (25) and the small behaviours (26).
/// </summary>
public class SampleJobTests : GameTest
{
    /// <summary>Starts the game as the player does (Boot, then a second of frames as its Main does)
    /// and waits for the new player's id.</summary>
    void Boot()
    {
        // prefs names a file that GameTest deleted, so the game starts with no saved player.
        Program.Boot(prefs);
        // After the second of frames, Until keeps stepping until User reports a non-empty
        // GenerateId, which arrives with the server's reply.
        Commands.Run("wait 1s");
        Until(() => new User().GenerateId != "");
    }

    /// <summary>The first object of that name, shown or not.</summary>
    static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);

    /// <summary>
    /// Only objects active in the hierarchy count, so hidden copies are ignored. Press uses the
    /// first of these in Engine.Objects order.
    /// </summary>
    static List<GameObject> Shown(string name) => Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).ToList();

    /// <summary>
    /// Picks the child whose direct parent is the first object with the parent name, so "Price"
    /// under Shop1 is told apart from "Price" under Shop2.
    /// </summary>
    static string TextOf(string parent, string child) =>
        Engine.Objects.First(o => o.name == child && o.transform.parent.gameObject == Named(parent)).GetComponent<Text>().text;

    /// <summary>
    /// Invokes the button's onClick listeners directly, without a pointer event or a click command.
    /// </summary>
    static void Press(string button) => Shown(button)[0].GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Rounds to four places so rect values such as 0.21875 compare as 0.2188.
    /// </summary>
    static float R(float v) => MathF.Round(v, 4);

    /// <summary>What the game prints while the action runs (and, given a condition, until it holds).</summary>
    static string Captured(Action action, Func<string, bool> until = null)
    {
        // Console output is redirected only inside this block and is restored on Dispose, even
        // when the action throws.
        using (Capture log = new Capture())
        {
            action();
            // Without a condition, Until checks it once and returns without stepping. Otherwise
            // frames run until the captured text passes, or the ten-second limit fails the test.
            Until(() => until == null || until(log.ToString()));
            return log.ToString();
        }
    }

    /// <summary>A new object with the component, its fields set before the engine enables it.</summary>
    static T Make<T>(string name, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name);
        // The object is inactive while the component is added and set up, so the enable-time code
        // sees the configured fields only once SetActive(true) runs.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void BuyCoins_ShopShowsServerProducts_UnpaidPurchaseFails_PaidOneAddsCoins_ReplayRefused()
    {
        Boot();
        // Reads the server's product list directly, so the shop's texts can be compared with it.
        PurchaseProduct server = null;
        new PurchaseProduct(p => server = p, null);
        Until(() => server != null);
        Commands.Run("load Game");
        Commands.Run("click HintButton"); // a new player's 5 coins are too few for a hint: the shop opens
        // The dialog shows with a loading indicator first. Once the indicator hides, the products
        // are filled in.
        Until(() => Named("PurchaseDialog").activeSelf && !Named("PurchaseLoading").activeSelf);
        for (int i = 0; i < 6; i++)
        {
            // Shop buttons 1 to 6 match products 0 to 5 in list order: the price with a yen sign,
            // the volume with an "x".
            Assert.Equal("￥" + server.ProductList[i].price, TextOf("Shop" + (i + 1), "Price"));
            Assert.Equal("x" + server.ProductList[i].volume, TextOf("Shop" + (i + 1), "Coins"));
        }
        Assert.Equal(("", "+470%"), (TextOf("Shop1", "Bonus"), TextOf("Shop6", "Bonus")));

        // Taken before the click, so the count can show that the unpaid purchase confirmed
        // nothing.
        int confirmed = StandInStore.ConfirmedPurchases.Count;
        Commands.Run("click Shop1");
        // PayNextPurchases is still false from the constructor, so the failure dialog is already
        // shown without waiting for frames.
        Assert.True(Named("PurchaseFailureDialog").activeSelf && !Named("PurchaseSuccessDialog").activeSelf);
        Assert.Equal((5, confirmed), (SaveData.Coin, StandInStore.ConfirmedPurchases.Count));

        Commands.Run("click PurchaseFailureOkButton");
        StandInStore.PayNextPurchases = true;
        Commands.Run("click Shop2");
        // The coins change only after the server has checked the paid receipt.
        Until(() => SaveData.Coin != 5);
        // The new player's 5 coins plus the 65 expected from the second product.
        Assert.Equal(5 + 65, SaveData.Coin);
        Assert.True(Named("PurchaseSuccessDialog").activeSelf);
        Product paid = StandInStore.ConfirmedPurchases.Last();
        Assert.Equal("logicpuzzle_coin_2", paid.definition.storeSpecificId);

        // The same receipt sent again is refused.
        PurchaseJson replay = null;
        // Sends the receipt of the purchase just confirmed, with the same form fields as the game,
        // to the purchase URL.
        new JsonController<PurchaseJson>(Url.Purchase("Purchase"), j => replay = j, null, "generateId", new User().GenerateId,
            "productId", "logicpuzzle_coin_2", "language", "Japanese", "receipt", paid.receipt, "appVer", "1.0.0", "model", "x");
        Until(() => replay != null);
        Assert.Equal((int)PurchaseStatus.Failed, replay.status);
    }

    [Fact]
    public void Presents_SampleLoadsListAndHistory_ReceivingMovesAPresentOnce()
    {
        Boot();
        // Each load is logged as a success line followed by its URL. The list's and history's URLs
        // differ only in the action name.
        string list0 = "JsonController : Success\nUrl : " + Url.Present("LoadPresentList");
        string history0 = "JsonController : Success\nUrl : " + Url.Present("LoadPresentHistoryList");
        // Loading the Samples scene makes both requests. The capture lasts until both success
        // lines are in the log.
        string log = Captured(() => Commands.Run("load Samples"), text => text.Contains(list0) && text.Contains(history0));
        // Only text after the list's success line is searched, so the Japanese greeting must come
        // from that reply or from later output.
        Assert.Contains("ようこそ", log.Substring(log.IndexOf(list0)));

        string id = new User().GenerateId;
        Present present = new Present();
        PresentJson list = null, history = null;
        present.LoadPresentList(id, j => list = j);
        Until(() => list != null);
        Assert.Equal(2, list.presentList.Count);
        PresentDto first = list.presentList[0];
        int second = list.presentList[1].id;
        // The first present's window, End minus Start, is 30 days.
        Assert.Equal(30, (first.End - first.Start).Days);

        JsonBase received = null;
        present.GetPresent(id, first.id, j => received = j);
        Until(() => received != null);
        // Reset so that Until waits for the new list reply and not the one already held.
        list = null;
        present.LoadPresentHistoryList(id, j => history = j);
        present.LoadPresentList(id, j => list = j);
        Until(() => history != null && list != null);
        // After receiving, the first present moves to the history and only the second remains in
        // the list.
        Assert.Equal(new[] { first.id }, history.presentList.Select(p => p.id));
        Assert.Equal(new[] { second }, list.presentList.Select(p => p.id));

        bool refused = false; // a present is received once
        // No success callback is given. The second receive of the same present must call the
        // failure callback.
        present.GetPresent(id, first.id, null, () => refused = true);
        Until(() => refused);
    }

    [Fact]
    public void PurchaseSample_LogsInOrRegisters_ListsAButtonPerProduct_LogsResults()
    {
        Boot();
        string registered = new User().GenerateId;
        Commands.Run("load Samples");
        // The sample creates one button clone per product, so six shown clones mean the list has
        // arrived.
        Until(() => Shown("ProductButton(Clone)").Count == 6);
        // A kept id is reused: logging in registers no new player.
        Assert.Equal(registered, new User().GenerateId);
        // Each button shows its product's store id, from logicpuzzle_coin_1 to _6 in order.
        Assert.Equal(Enumerable.Range(1, 6).Select(i => "logicpuzzle_coin_" + i),
            Shown("ProductButton(Clone)").Select(b => b.GetComponentInChildren<Text>().text));

        // The first click is unpaid and the second paid, so the numbered log reads success for the
        // products, then failure, then success.
        Commands.Run("click ProductButton(Clone)#1");
        StandInStore.PayNextPurchases = true;
        Commands.Run("click ProductButton(Clone)#2");
        Text log = Named("Log").GetComponent<Text>();
        Until(() => log.text.Contains("3."));
        Assert.Contains("1.Purchase2Sample.GetProductSuccess\n2.Purchase2Sample.PurchaseFailure\n3.Purchase2Sample.PurchaseSuccess", log.text);

        PlayerPrefs.DeleteKey("GenerateId"); // no kept id: the sample registers a new player first
        Commands.Run("load Samples");
        Until(() => Shown("ProductButton(Clone)").Count == 6);
        // Registration with the server must have produced an id, and it must differ from the
        // earlier player's.
        Assert.NotEqual("", new User().GenerateId);
        Assert.NotEqual(registered, new User().GenerateId);
    }

    [Fact]
    public void NotificationSample_SetsRemovesLastInReverseAndRemovesAll()
    {
        // PlayerPrefs key under which the notification sample keeps its ids.
        const string Ids = "JALNEDOR.LocalNotification.IdsKey";
        // Prefix of the lines printed in place of the Android notification calls.
        const string Java = "[Android] com.obveza.notification.local.LocalNotification.";
        Boot();
        Commands.Run("load Samples");
        string output = Captured(() =>
        {
            // Three sets give ids 1, 2 and 3. The two RemoveLast clicks cancel 3, then 2, which
            // leaves "1" stored.
            for (int i = 0; i < 3; i++) Commands.Run("click SetNotificationButton");
            Commands.Run("click RemoveLastButton");
            Commands.Run("click RemoveLastButton");
        });
        Assert.Contains(Java + "setNotification(3, \"title : 3\", \"text : 3\", \"sub Text : 3\", \"info : 3\", 5, true)", output);
        Assert.True(output.IndexOf(Java + "cancelNotification(3)") < output.IndexOf(Java + "cancelNotification(2)"));
        Assert.Equal("1", PlayerPrefs.GetString(Ids));

        // With only id 1 kept, this set takes id 2. RemoveAll then cancels both in one call and
        // deletes the key.
        Commands.Run("click SetNotificationButton");
        output = Captured(() => Commands.Run("click RemoveAllButton"));
        Assert.Contains(Java + "cancelNotification([1, 2])", output);
        Assert.False(PlayerPrefs.HasKey(Ids));
    }

    /// <summary>Presses a Samples button and records, frame by frame, the scene and the fade's
    /// opacity (-1 when no fade shows) until the loader is done; at frame 5 comes another request.</summary>
    static List<(string scene, float alpha)> Trace(string button, Action midway)
    {
        Commands.Run("load Samples");
        Press(button);
        List<(string, float)> trace = new List<(string, float)>();
        // Frame 0 is always recorded, even before SceneLoader turns active. After the loop, one
        // more sample records the state once the loader is done.
        for (int frame = 0; SceneLoader.IsActive || frame == 0; frame++)
        {
            Assert.True(frame < 300, "the change never ends");
            trace.Add((SceneManager.GetActiveScene().name, Alpha()));
            // The extra request arrives mid-change. The assertions below check that the scene
            // still ends as Title, so it was ignored.
            if (frame == 5) midway();
            Engine.Step();
        }
        trace.Add((SceneManager.GetActiveScene().name, Alpha()));
        return trace;
    }

    /// <summary>
    /// Opacity of the first active object with a FadeInOut component. With none active,
    /// DefaultIfEmpty gives -1.
    /// </summary>
    static float Alpha() =>
        Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<SceneChangeEffect.FadeInOut>() != null)
            .Select(o => o.GetComponent<Image>().color.a).DefaultIfEmpty(-1).First();

    [Fact]
    public void SceneChange_FadesOutBeforeTheSwitchAndInAfter_IgnoresRequestsMeanwhile()
    {
        Boot();
        foreach (string button in new[] { "FadeInOutButton", "FadeInOutAsyncButton" })
        {
            var trace = Trace(button, () => { SceneChange.FadeInOut("StageSelect"); SceneChange.FadeInOutAsync("StageSelect"); });
            // Index of the first frame at which Title is active. Frames before it must still show
            // Samples under a fade between 0 and 1.
            int switched = trace.FindIndex(t => t.scene == "Title");
            Assert.True(switched > 5, button);
            Assert.All(trace.Take(switched), t => Assert.True(t.scene == "Samples" && t.alpha >= 0 && t.alpha <= 1));
            // The fade darkens between frame 1 and the last frame before the switch.
            Assert.True(trace[switched - 1].alpha > trace[1].alpha);
            Assert.Equal(1f, trace[switched].alpha); // black at the switch
            Assert.All(trace.Skip(switched), t => Assert.Equal("Title", t.scene));
            Assert.Equal((0f, -1f), (trace[trace.Count - 2].alpha, trace.Last().alpha)); // cleared, then gone
        }

        // Fade in: the new scene is there at once under black, which then clears.
        var fadeIn = Trace("FadeInButton", () => { });
        // At frame 0 the Title scene is already active under full black.
        Assert.Equal(("Title", 1f), fadeIn[0]);
        Assert.True(fadeIn[10].alpha > 0 && fadeIn[10].alpha < 1);
        Assert.Equal(-1f, fadeIn.Last().alpha);
    }

    [Fact]
    public void TitleDialogAndRecordPages_CloseAnimated_MarksFollowPageAfterRelease_TapClicksDragDoesNot()
    {
        Boot();
        Commands.Run("click SkipButton");
        Commands.Run("click HelpStartButton");
        GameObject help = Named("HelpDialog");
        // The controller's name tells which animation, opening or closing, the frame has.
        Animator frame = help.transform.FindChild("Frame").GetComponent<Animator>();
        Assert.False(help.activeSelf);
        Commands.Run("click HelpButton");
        Assert.Equal("DialogFrameOpen", frame.runtimeAnimatorController.name);
        Press("HelpCloseButton");
        Engine.Run(20); // the close animation plays for half a second
        Assert.True(help.activeSelf);
        Assert.Equal("DialogFrameClose", frame.runtimeAnimatorController.name);
        // 20 plus 12 frames is 32 frames, about 0.53 s at 60 frames a second, which is past the
        // half-second close.
        Engine.Run(12);
        Assert.False(help.activeSelf);

        int clicks = 0;
        Named("RecordPage1").GetComponent<ScrollRectEx>().onClicked.AddListener(e => clicks++);
        foreach (string release in new[] { "up RecordPage1", "up RecordPage3" }) // a tap, then a drag of 40+ px
        {
            Commands.Run("down RecordPage1");
            Commands.Run(release);
        }
        // Only the release on the same page counted as a click. The drag to RecordPage3 did not.
        Assert.Equal(1, clicks);

        bool[] Marks() => Enumerable.Range(1, 3).Select(i => Named("RecordPage" + i + "Mark").activeSelf).ToArray();
        Assert.Equal(new[] { true, false, false }, Marks());
        // While a finger is down on a page, the page button's request is held back. The release
        // then applies it, so mark 3 turns on.
        Commands.Run("down RecordPage2");
        Commands.Run("click RecordPage3Button");
        Assert.Equal(new[] { true, false, false }, Marks()); // not while a finger is down
        Commands.Run("up RecordPage2");
        Assert.Equal(new[] { false, false, true }, Marks());
        Commands.Run("click RecordPage2Button");
        Assert.Equal(new[] { false, true, false }, Marks());
    }

    [Fact]
    public void TimedBehaviours_HideDestroyTurnAndCycleOnTime()
    {
        // Set writes the named field before the component is enabled: a 0.5 s countdown here.
        GameObject timer = Make<TimerActiveFalseObject>("Timer", c => Set(c, "timer", 0.5f)).gameObject;
        // The animator's controller lasts 0.5 s, the same span as the timer and the destroy delay.
        GameObject animated = Make<AnimationActiveFalseToObject>("Animated", c => (c.anim = c.gameObject.AddComponent<Animator>())
            .runtimeAnimatorController = new RuntimeAnimatorController { length = 0.5f }).gameObject;
        GameObject doomed = Make<DestroyObject>("Doomed", c => Set(c, "destroyTime", 0.5f)).gameObject;
        Transform spinner = Make<LoadingObj>("Loading", c => c.loadingImage = new GameObject("Image")).loadingImage.transform;
        Sprite[] sprites = Sprs("a", "b", "c");
        // The image steps through a, b, c every 0.25 s.
        Image image = Make<ImageChange>("Motion", c => { c.gameObject.AddComponent<Image>(); Set(c, "motionList", sprites.ToList()); Set(c, "coolTime", 0.25f); })
            .GetComponent<Image>();

        // 24 frames are 0.4 s, before any 0.5 s span ends. The spinner stands at 24 degrees, and
        // one 0.25 s step has moved the image to b.
        Engine.Run(24); // 0.4 s
        Assert.True(timer.activeSelf && animated.activeSelf && doomed != null);
        Assert.Equal(24f, spinner.eulerAngles.z, 3);
        Assert.Same(sprites[1], image.sprite);
        // 36 frames in all are 0.6 s. Each 0.5 s span has ended, the destroyed object compares
        // equal to null, and the image has moved on to c.
        Engine.Run(12); // 0.6 s
        Assert.True(!timer.activeSelf && !animated.activeSelf && doomed == null);
        Assert.Same(sprites[2], image.sprite);

        // Turning the timer back on restarts its countdown from zero: 0.4 s later it is still
        // shown, 0.6 s later it is hidden.
        timer.SetActive(true); // a new countdown
        Engine.Run(24);
        Assert.True(timer.activeSelf);
        Assert.Same(sprites[0], image.sprite); // round to the first again
        Engine.Run(12);
        Assert.False(timer.activeSelf);
    }

    [Fact]
    public void ButtonBehaviours_SetActiveOpenUrlAndPressedSprite()
    {
        GameObject other = new GameObject("Other");
        ObjectSetActive hider = Make<ObjectSetActive>("Hider", c => Set(c, "target", other));
        // OnClick hides the target while the button's own object stays active.
        hider.OnClick();
        Assert.True(hider.gameObject.activeSelf && !other.activeSelf);

        // Open records the URL in Application.OpenedUrls, which must hold just this one.
        Make<OpenUrl>("Link", c => Set(c, "url", "https://example.com/x")).Open();
        Assert.Equal(new[] { "https://example.com/x" }, Application.OpenedUrls);

        Sprite[] sprites = Sprs("up", "down");
        SpriteChanger changer = Make<SpriteChanger>("Changer", c => { Set(c, "image", c.gameObject.AddComponent<Image>()); Set(c, "spriteList", sprites); });
        Image image = changer.GetComponent<Image>();
        Language.NowLanguage = Language.LANGUAGE.English; // no English list: the Japanese one is used
        Engine.Run(1);
        Input.SetMouseButton(0, true);
        // While mouse button 0 is down, pointer down shows the second sprite of the list.
        changer.OnPointerDown(new PointerEventData());
        Assert.Same(sprites[1], image.sprite);
        Input.SetMouseButton(0, false); // released anywhere
        // A frame with the button up restores the first sprite, wherever the release happened.
        Engine.Run(1);
        Assert.Same(sprites[0], image.sprite);

        changer.OnPointerDown(new PointerEventData());
        // Leaving the button restores the first sprite at once, without a frame.
        changer.OnPointerExit(new PointerEventData()); // dragged off the button
        Assert.Same(sprites[0], image.sprite);
        // Sets the language back to Japanese for the tests that follow.
        Language.NowLanguage = Language.LANGUAGE.Japanese;
    }

    [Fact]
    public void SetupBehaviours_KeepOnLoad_SortingLayer_ColorList_Letterbox_SavePng()
    {
        // An empty scene to load, so the test can see which objects survive a scene change.
        SceneManager.Register("SampleJobTestsEmpty", 90, () => { });
        GameObject kept = Make<DontDestroyObject>("Kept").gameObject;
        GameObject plain = new GameObject("Plain");
        ParticleSortingLayer sorting = Make<ParticleSortingLayer>("Particles", c =>
        {
            c.gameObject.AddComponent<Renderer>().sortingLayerName = "UI";
            Set(c, "particleSystem", c.gameObject.AddComponent<ParticleSystem>());
        });
        Engine.Run(1);
        // After one frame the particle renderer is on the "Default" layer, no longer the "UI"
        // layer set during setup.
        Assert.Equal("Default", sorting.GetComponent<Renderer>().sortingLayerName);
        SceneManager.LoadScene("SampleJobTestsEmpty");
        // Only the object with DontDestroyObject outlives the load. The plain one is destroyed.
        Assert.True(kept != null && plain == null);

        // The editor's tick box records the image colour, cut to two decimals, alpha 1, and clears itself.
        ImageColorListSet colors = Make<ImageColorListSet>("Colors", c => c.gameObject.AddComponent<Image>().color = new Color(0.567f, 0.5f, 0.129f, 0.3f));
        Set(colors, "set", true);
        // Invokes the private OnValidate through reflection, as the editor would after the tick
        // box changes.
        typeof(ImageColorListSet).GetMethod("OnValidate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(colors, null);
        // Colour parts are cut, not rounded: 0.567 gives 0.56 and 0.129 gives 0.12, and alpha 0.3
        // becomes 1.
        Assert.Equal(new[] { new Color(0.56f, 0.5f, 0.12f, 1f) }, colors.ColorList);
        Assert.False((bool)Get(colors, "set"));

        // A square design on the 1080x1920 screen: full width, letterboxed top and bottom.
        Camera camera = Make<Cross.Adjust3dCamera>("Camera3d", c => { c.gameObject.AddComponent<Camera>(); Set(c, "origin", new Vector2(800, 800)); })
            .GetComponent<Camera>();
        Rect r = camera.rect;
        // The 800 square scaled to 1080 wide fills 1080 of 1920 px, so the height is 0.5625 and
        // the top band is (1 - 0.5625) / 2 = 0.21875.
        Assert.Equal((4f, 0f, 0.2188f, 1f, 0.5625f), (camera.orthographicSize, R(r.x), R(r.y), R(r.width), R(r.height)));

        // The new and the reference shots are written as PNG files into Resources/SavePng.
        string folder = Application.dataPath + "/Resources/SavePng";
        Directory.CreateDirectory(folder);
        string shot = folder + "/SavedScreen7.png", fresh = folder + "/SavedScreen-1.png";
        // Old files are deleted first, so the checks below can only pass on files written by this
        // run.
        Array.ForEach(new[] { shot, fresh }, File.Delete);
        // The files are checked right after Make with no frames run, so they are written when the
        // component is enabled. The number 7 names the reference shot, and -1 the new one.
        SaveRenderTextureToPng saver = Make<SaveRenderTextureToPng>("Shooter", c =>
        {
            c.camera = c.gameObject.AddComponent<Camera>();
            c.RenderTextureRef = new RenderTexture(8, 4, 24);
            c.RenderTextureNew = new RenderTexture(2, 2, 24);
            c.newSave = true;
            c.Number = 7;
        });
        byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        Assert.All(new[] { shot, fresh }, file => Assert.Equal(signature, File.ReadAllBytes(file).Take(8)));
        // In a PNG the IHDR width takes bytes 16 to 19, big-endian, so byte 19 holds 8 for the
        // 8-pixel-wide reference texture.
        Assert.Equal(8, File.ReadAllBytes(shot)[19]); // IHDR width of the reference shot
        Engine.Run(1);
        Assert.False(saver.gameObject.activeSelf); // the camera turns itself off after its render
    }
}
