/*
 * Drives the game from first launch through the title screen and checks what the player sees, what
 * is saved and what is logged. Launch resets the static state that outlives a run in this process
 * and then boots with the shared prefs. Restart clears the engine but keeps those prefs, so a
 * later run can be compared with the first. Each test acts through Commands.Run and waits with
 * Until. It then reads shown objects through Shown and TextOf, static game state, or Capture logs
 * of server posts, audio and platform calls.
 */
using System;
using System.Linq;
using System.Reflection;
using JALNEDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs that start at launch and on the title screen (1-4, 12-14, 17-21), through the player.
/// </summary>
public class TitleJobTests : GameTest
{
    /// <summary>
    /// Base that every expected request line is built on; the request asserts add only the path
    /// after it.
    /// </summary>
    const string Server = "http://127.0.0.1:18080";

    /// <summary>Starts the game with the statics a new process has (they survive in this one).</summary>
    void Launch()
    {
        // These statics survive Engine.Reset, so without resetting them a run would start with the
        // language, update flag and current music left by the test before it.
        Language.NowLanguage = Language.LANGUAGE.Japanese;
        Localization.Initialize("Japanese");
        MarketInduction.ShowFlg = false;
        // The field is private and static, so it is reached by reflection; it is cleared to the
        // empty string before the title music is started.
        typeof(SoundManager).GetField("nowBgmName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
        // Boot must come after the statics above so it reads the reset values, and it gets the
        // same prefs object on every launch, which is what lets saved choices survive a Restart.
        Program.Boot(prefs);
        // Advances the engine by 2 so the title objects exist before a test starts asserting.
        Engine.Run(2);
    }

    /// <summary>The app is killed and started again with the same PlayerPrefs.</summary>
    void Restart()
    {
        // Only the running game is reset; prefs are not passed here, so saved data carries over to
        // the next Launch.
        Engine.Reset();
        Launch();
    }

    /// <summary>
    /// Returns null when no active object has the name, so Assert.Null covers both absent and
    /// hidden objects; with several matches the first in Engine.Objects wins.
    /// </summary>
    static GameObject Shown(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    /// <summary>
    /// Reads the first Text found under the object and throws if the object is not shown, which
    /// makes a missing object fail the test.
    /// </summary>
    static string TextOf(string name) => Shown(name).GetComponentInChildren<Text>().text;

    static string NewId()
    {
        // An empty id means registration has not finished yet.
        Until(() => MainManager.User.GenerateId != "");
        return MainManager.User.GenerateId;
    }

    [Fact]
    public void StartUp_NewPlayerIsRegistered_ReturningPlayerLogsInWithTheKeptId()
    {
        string id;
        using (Capture log = new Capture())
        {
            Launch();
            id = NewId();
            Assert.Contains("[Firebase] SetUserId " + id, log.ToString());
        }
        Assert.Equal("Title", SceneManager.GetActiveScene().name);

        using (Capture log = new Capture())
        {
            Restart();
            // Login runs asynchronously, so the test waits for its log line before checking what
            // was posted.
            Until(() => log.ToString().Contains("Url : " + Server + "/User/Login"));
            // The success line must come directly before the URL and the posted id, so the kept id
            // is what was sent.
            Assert.Contains("JsonController : Success\nUrl : " + Server + "/User/Login\nPost generateId : " + id, log.ToString());
            Assert.Contains("Url : " + Server + "/Referrer/SendReferrerTypeUser\nPost generateId : " + id, log.ToString());
            // A returning player must not be registered again.
            Assert.DoesNotContain("/User/Register", log.ToString());
        }
        Assert.Equal(id, MainManager.User.GenerateId);
    }

    [Fact]
    public void AppInfo_EachItemOfTheGeneralListReachesItsPlace()
    {
        // These statics are set to empty or zero first, so the Until below only passes once the
        // general list has filled them in on this run.
        RateDialog.messageStringJP = "";
        GeneralController.RateDialogShowCount = 0;
        GeneralController.RateDialogShowWin = 0;
        ExitDialog.ServerButtonUrlString2 = "";

        Launch();
        Until(() => ExitDialog.ServerButtonUrlString2 != "" && Shown("UpdateDialog") != null);

        Assert.Equal("新しいバージョンがあります。\nストアから更新してください。", TextOf("UpdateMessage"));
        // Count and win values are compared together as a tuple.
        Assert.Equal((3, 1), (GeneralController.RateDialogShowCount, GeneralController.RateDialogShowWin));
        Assert.StartsWith("いつも遊んでいただきありがとうございます。", RateDialog.messageStringJP);
        Assert.Equal((1, "https://example.com/puzzles", "Try our other puzzles!"),
            (ExitDialog.ServerUrlButtonUse2, ExitDialog.ServerButtonUrlString2, ExitDialog.ServerButtonTitleStringEN2));
        Assert.Equal(43200, SaveData.NoticeReturnTime);
        Assert.Equal("ロジックパズルの続きを遊びませんか？", LocalNotificationController.NotificationMessageReturn);
    }

    [Fact]
    public void Title_FirstRunShowsHelp_LaterRunShowsBonusAndTheLastBoard_StartOpensStageSelect()
    {
        Launch();
        Assert.NotNull(Shown("HelpDialog"));
        Assert.NotNull(Shown("HelpBackFilter"));
        Assert.Null(Shown("LoginBonus"));
        Assert.Null(Shown("Mass(Clone)"));

        // The saved board string is expected to be drawn as the title board on the next run; the
        // printout below lists it row by row.
        SaveData.NewStage = "1,0,1_0,2,0";
        Restart();
        using (Capture screen = new Capture())
        {
            Commands.Run("show");
            Assert.Contains("TitleBoardCells:\n   #  .  #\n   .  x  .\n", screen.ToString());
        }
        Assert.Null(Shown("HelpDialog"));
        Assert.Null(Shown("HelpBackFilter"));
        Assert.NotNull(Shown("LoginBonus"));

        Commands.Run("click StartButton");
        Assert.Equal("StageSelect", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Help_PagesTurnAndClamp_SkipGoesLast_ChoiceIsSavedAndSent_LaterOpensHaveFivePages()
    {
        Launch();
        string id = NewId();
        // Prev on the first page stays on page 1 of 6.
        Commands.Run("click PrevButton");
        Assert.Equal("1/6", TextOf("PageCount"));
        Commands.Run("click NextButton");
        Commands.Run("click NextButton");
        Assert.Equal("3/6", TextOf("PageCount"));
        Assert.Equal("塗らないマスには×をつけておこう。", TextOf("PageText3"));
        // Skip jumps to the last page, and the following Next stays on 6/6.
        Commands.Run("click SkipButton");
        Commands.Run("click NextButton");
        Assert.Equal("6/6", TextOf("PageCount"));

        // Turning the controller toggle on saves ControllerMode 1 and turns the touch toggle off.
        Commands.Run("toggle ControllerToggle on");
        Assert.Equal(1, SaveData.ControllerMode);
        Assert.False(Shown("TouchToggle").GetComponent<Toggle>().isOn);
        using (Capture log = new Capture())
        {
            Commands.Run("click HelpStartButton");
            Until(() => log.ToString().Contains("Url : " + Server + "/Tutorial/Send"));
            // play_time changes with each run, so the expected text stops at its key.
            Assert.Contains("JsonController : Success\nUrl : " + Server + "/Tutorial/Send\nPost generate_id : " + id
                + "\nPost ui_choice : 1\nPost help_skip : 2\nPost play_time : ", log.ToString());
        }
        Assert.Null(Shown("HelpDialog"));

        Commands.Run("click HelpButton");
        // Opened again from the title, help has 5 pages, no Skip button and a close button
        // instead.
        Assert.Equal("1/5", TextOf("PageCount"));
        Assert.Null(Shown("SkipButton"));
        Assert.NotNull(Shown("HelpCloseButton"));
        // Five clicks from page 1 would pass page 5 if paging did not clamp, so 5/5 here shows it
        // stops.
        for (int i = 0; i < 5; i++)
        {
            Commands.Run("click NextButton");
        }
        Assert.Equal("5/5", TextOf("PageCount"));
        Assert.Null(Shown("TouchToggle"));
    }

    [Fact]
    public void Language_ButtonSwitchesJapaneseAndEnglish_AndEnglishStaysAfterARestart()
    {
        Launch();
        Assert.Equal("スタート", TextOf("StartButton"));
        Assert.Equal("lang_japanese", Shown("LanguageButton").GetComponent<Image>().sprite.name);

        UnityEngine.Object.FindObjectOfType<SettingManager>().ChangeFlag(); // the title's has no game controller
        Commands.Run("click LanguageButton");
        Assert.Equal(("Start", "How to play"), (TextOf("StartButton"), TextOf("HelpTitle")));
        Assert.Equal("Fill cells using the numbers to reveal a picture.", TextOf("PageText1"));
        Assert.Equal("lang_english", Shown("LanguageButton").GetComponent<Image>().sprite.name);

        // The English choice must be read back from prefs after a restart, and the label then
        // reads Language.
        Restart();
        Assert.Equal(("Start", "Language"), (TextOf("StartButton"), TextOf("LanguageButton")));
        Assert.Equal("lang_english", Shown("LanguageButton").GetComponent<Image>().sprite.name);

        Commands.Run("click LanguageButton");
        Assert.Equal("スタート", TextOf("StartButton"));
        // Switching back to Japanese is kept across a restart as well.
        Restart();
        Assert.Equal("スタート", TextOf("StartButton"));
    }

    [Fact]
    public void Language_WithNoSavedChoiceFollowsTheDevice()
    {
        // The device language is set before launch, since it is used only when no language has
        // been saved.
        Application.systemLanguage = SystemLanguage.English;
        Launch();
        Assert.Equal("Start", TextOf("StartButton"));
    }

    [Fact]
    public void Sound_TitleBgmPlaysByName_VolumeAndMuteAreKeptOverARestart()
    {
        using (Capture log = new Capture())
        {
            Launch();
            Assert.Contains("[Audio] play bgm_title (loop) volume 1\n", log.ToString());
            SoundManager.StopBgm();
            SoundManager.PlayBgm("bgm_title");
            // Stopping and playing again by name logs a stop line followed by a fresh play line.
            Assert.EndsWith("[Audio] stop bgm_title\n[Audio] play bgm_title (loop) volume 1\n", log.ToString());
            Commands.Run("click LanguageButton");
            Assert.Contains("[Audio] play se_push volume 1\n", log.ToString());
        }

        // Volume and mute are set between runs, and the restart is expected to play the music at
        // volume 0 and the button sound muted.
        SoundManager.Volume.Bgm = 0f;
        SoundManager.Mute.Se = true;
        using (Capture log = new Capture())
        {
            Restart();
            Assert.Contains("[Audio] play bgm_title (loop) volume 0\n", log.ToString());
            Commands.Run("click LanguageButton");
            Assert.Contains("[Audio] play se_push (muted)\n", log.ToString());
        }
    }

    [Fact]
    public void Contact_EmptyGmailShowsTheErrorForTwoSeconds_ANameMakesAMailWithTheDeviceDetails()
    {
        Launch();
        string id = NewId();
        Commands.Run("click ContactButton");
        // Sending with an empty Gmail field shows the error in place of the description.
        Commands.Run("click ContactSendButton");
        Assert.NotNull(Shown("GmailError"));
        Assert.Null(Shown("ContactDescription"));
        // After one second the error is still shown; after two it is gone and no mail was opened.
        Commands.Run("wait 1s");
        Assert.NotNull(Shown("GmailError"));
        Commands.Run("wait 1s");
        Assert.Null(Shown("GmailError"));
        Assert.Empty(Application.OpenedUrls);

        // The body is expected to show the typed local part with the gmail domain, not the domain
        // that was typed.
        Commands.Run("type GmailInput taro@example.com");
        Commands.Run("select CategoryDropdown 1");
        Commands.Run("click ContactSendButton");

        string url = Assert.Single(Application.OpenedUrls);
        Assert.StartsWith("mailto:support@contact.example?subject=" + Uri.EscapeDataString("Nonogram 【その他】") + "&body=", url);
        // Skips the 6 characters of the body marker and decodes the rest.
        string body = Uri.UnescapeDataString(url.Substring(url.IndexOf("&body=") + 6));
        Assert.StartsWith("ご自由に入力してください。", body);
        Assert.Contains("Gmail    : taro@gmail.com\nUserID   : " + id + "\nVer      : 1.0.0\n", body);
        Assert.Contains("Device   : " + SystemInfo.deviceModel + "\nLanguage : Japanese\n", body);
        Assert.Null(Shown("ContactDialog"));

        // A form with no category dropdown sends the mail without one.
        Commands.Run("click ContactButton");
        // Sets the form's dropdown field to null to stand for a form without a category list.
        Ui.Set(UnityEngine.Object.FindObjectOfType<FeedBackManager>(), "dropdown", null);
        Commands.Run("type GmailInput hanako");
        Commands.Run("click ContactSendButton");
        // Index 1 is the second mail; its subject has no category.
        Assert.StartsWith("mailto:support@contact.example?subject=Nonogram&body=", Application.OpenedUrls[1]);
    }

    [Fact]
    public void Update_NewerServerVersionOpensOnce_ForcedHidesLater_YesOpensTheStore()
    {
        Launch();
        Until(() => Shown("UpdateDialog") != null);
        Assert.NotNull(Shown("UpdateLaterButton"));
        Commands.Run("click UpdateLaterButton");
        Assert.Null(Shown("UpdateDialog"));

        // Shown once a run: the same data again on a new title keeps it shut.
        Commands.Run("load Title");
        MarketInduction.DataSet("1.0.1", "更新", 1, 0, 0);
        Engine.Run(3);
        Assert.Null(Shown("UpdateDialog"));

        // The same version as installed, or the show flag off, keeps it shut too.
        MarketInduction.ShowFlg = false;
        // Same version as installed, with the show flag off.
        MarketInduction.DataSet("1.0.0", "更新", 1, 0, 0);
        Engine.Run(3);
        // A newer version but with the third value 0, which is expected to keep the dialog shut.
        MarketInduction.DataSet("1.0.1", "更新", 0, 0, 0);
        Engine.Run(3);
        Assert.Null(Shown("UpdateDialog"));

        // With the fifth value 1 the dialog must show without a Later button and with the given
        // message.
        MarketInduction.DataSet("1.0.1", "必ず更新してください", 1, 0, 1);
        Engine.Run(3);
        Assert.NotNull(Shown("UpdateDialog"));
        Assert.Null(Shown("UpdateLaterButton"));
        Assert.Equal("必ず更新してください", TextOf("UpdateMessage"));
        Commands.Run("click UpdateYesButton");
        Assert.Equal(new[] { "market://details?id=com.obveza.LogicGame" }, Application.OpenedUrls);
    }

    [Fact]
    public void Reward_PassesForTheTitleOnALaterRun_YesOpensItsUrlAndItNeverReturns_NoKeepsIt()
    {
        Launch();
        Until(() => Shown("UpdateDialog") != null);
        // On the first run only the update dialog appears.
        Assert.Null(Shown("RewardDialog"));

        Restart();
        Until(() => Shown("RewardDialog") != null);
        Assert.Equal(("おしらせ", "見る", "とじる"), (TextOf("RewardTitle"), TextOf("RewardYesButton"), TextOf("RewardNoButton")));
        // Choosing No opens nothing and lets the dialog show on the next run.
        Commands.Run("click RewardNoButton");
        Assert.Null(Shown("RewardDialog"));
        Assert.Empty(Application.OpenedUrls);

        Restart();
        Until(() => Shown("RewardDialog") != null);
        Commands.Run("click RewardYesButton");
        Assert.Equal(new[] { "https://example.com/news" }, Application.OpenedUrls);
        Assert.Null(Shown("RewardDialog"));

        // The current incentive is kept so the wait below can tell when a new one has been set on
        // the restarted run.
        Incentive judged = Incentive.DefaultIncentive;
        Restart();
        Until(() => Incentive.DefaultIncentive != judged);
        // Extra frames give the dialog time to appear, so its absence shows Yes ended it for good.
        Engine.Run(3);
        Assert.Null(Shown("RewardDialog"));
    }

    [Fact]
    public void Notifications_CancelledOnStartAndResume_ScheduledOnPauseAndQuitWithTheServersTimeAndText()
    {
        using Capture log = new Capture();
        Launch();
        // Waits for the return time from the server, so the scheduled notification uses it.
        Until(() => SaveData.NoticeReturnTime == 43200);
        Commands.Run("pause");
        Commands.Run("resume");
        Commands.Run("quit");

        const string java = "[Android] com.obveza.notification.local.LocalNotification.";
        const string set = java + "setNotification(1, \"四川省\", \"ロジックパズルの続きを遊びませんか？\", null, null, 43200, true)";
        // Expected order: a cancel with an empty list at start, a schedule on pause, a cancel of
        // id 1 on resume, and a schedule again on quit.
        Assert.Equal(new[] { java + "cancelNotification([])", set, java + "cancelNotification([1])", set },
            log.ToString().Split('\n').Where(l => l.StartsWith(java)));
    }

    [Fact]
    public void PlayerData_AReturningPlayerSendsTotals_PlayTimeKeepsCounting()
    {
        Launch();
        string id = NewId();
        Commands.Run("wait 3s");
        int played = SaveData.TotalPlayTime;
        // At least 3 seconds, since the counter may also include time from before the wait.
        Assert.True(played >= 3, "play time " + played);

        using (Capture log = new Capture())
        {
            Restart();
            Until(() => log.ToString().Contains("Url : " + Server + "/PlayerData/Send"));
            // The total saved before the restart is sent exactly, with zero play and clear counts.
            Assert.Contains("JsonController : Success\nUrl : " + Server + "/PlayerData/Send\nPost generate_id : " + id
                + "\nPost name : \nPost appVer : 1.0.0\nPost model : " + SystemInfo.deviceModel
                + "\nPost play_count : 0\nPost clear_count : 0\nPost play_time : " + played + "\nPost ui_setting : 0\n", log.ToString());
        }
        Commands.Run("wait 2s");
        // The counter keeps adding after the restart: at least 2 more seconds.
        Assert.True(SaveData.TotalPlayTime >= played + 2, "play time " + SaveData.TotalPlayTime);
    }
}
