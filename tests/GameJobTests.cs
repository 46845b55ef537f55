using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Stage select, play by touch and d-pad, assists and sound settings, undo/redo, hint, save and resume, rating and
/// feedback, and the result ad (jobs 5-12, 16, 27), each played through the console player.
/// </summary>
public class GameJobTests : GameTest, IDisposable
{
    readonly Capture screen = new Capture();

    void IDisposable.Dispose()
    {
        screen.Dispose();
        Dispose();
    }

    static void Run(params string[] lines) => Array.ForEach(lines, line => Commands.Run(line));

    static bool Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);

    static string[] Texts(string name) =>
        Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Text>().text).ToArray();

    static string Scene => SceneManager.GetActiveScene().name;
    static GameController Game => Object.FindObjectOfType<GameController>();
    static int[,] Board => (int[,])Ui.Get(Game, "inputData");
    static int Moves => (int)Ui.Get(Game, "moveCount");
    static Vector2Int Cursor => (Vector2Int)Ui.Get(Game, "select1");
    static int Fills => Board.Cast<int>().Count(v => v == 1);

    /// <summary>The row clue's error mark (ErrorFlash) is showing.</summary>
    static bool RowError(int y) => ((RectTransform)Ui.Get(RowClue(y), "errerObj")).gameObject.activeSelf;

    /// <summary>Every number of the row clue shows in the satisfied colour (DrakNum).</summary>
    static bool RowDim(int y) => ((List<Text>)Ui.Get(RowClue(y), "numTextlist")).All(t => t.color == ((Color[])Ui.Get(RowClue(y), "color"))[2]);

    static NumberText RowClue(int y) => ((List<NumberText>)Ui.Get(Game, "yNumberTextList"))[y];

    int[] Row(int y) => Enumerable.Range(0, 5).Select(x => Board[y, x]).ToArray();

    /// <summary>A new player starts the game, skips the dialogs and goes to stage select.</summary>
    void ToStageSelect()
    {
        Program.Boot(prefs);
        // As the player does after Boot: the title's Start shows the help for a new player.
        Commands.Frames(60);
        Assert.True(Shown("HelpDialog"));
        Run("click SkipButton", "click HelpStartButton", "click UpdateLaterButton", "click StartButton");
        Assert.Equal("StageSelect", Scene);
    }

    /// <summary>Opens the Beginner genre and taps its n-th stage tile.</summary>
    void OpenStage(int tile)
    {
        ToStageSelect();
        Run("down GenreItem(Clone)#1", "up GenreItem(Clone)#1", "down StageItem(Clone)#" + tile, "up StageItem(Clone)#" + tile);
        Assert.Equal("Game", Scene);
    }

    /// <summary>Taps every solution cell of the 5x5 stage not yet filled.</summary>
    static void Solve()
    {
        int[,] solution = StageData.Instance.list[SaveData.DifficultLevel].stageData;
        for (int i = 0; i < 25; i++)
        {
            if (solution[i / 5, i % 5] == 1 && Board[i / 5, i % 5] != 1)
            {
                Run("tap " + i % 5 + " " + i / 5);
            }
        }
    }

    [Fact]
    public void StageSelect_GenreCounts_TapOpensStage_DragDoesNot_BackWalksOut_ReturnReopensGenre()
    {
        ToStageSelect();
        Assert.Equal(new[] { "0/4", "0/4", "0/4", "0/4" }, Texts("ClearCount"));

        Run("down GenreItem(Clone)#1", "up GenreItem(Clone)#1");
        Assert.False(Shown("GenreItem(Clone)"));
        Assert.Equal(new[] { "5×5", "5×5", "5×5", "5×5" }, Texts("Size"));

        // Pressed on one tile, let go over another: a scroll, not a tap.
        Run("down StageItem(Clone)#1", "up StageItem(Clone)#3");
        Assert.Equal("StageSelect", Scene);

        Run("down StageItem(Clone)#2", "up StageItem(Clone)#2");
        Assert.Equal("Game", Scene);
        Assert.Equal(1, SaveData.DifficultLevel);

        Run("click StageSelectButton");
        Assert.Equal("StageSelect", Scene);
        Assert.True(Shown("StageItem(Clone)"));
        Assert.False(Shown("GenreItem(Clone)"));

        Run("click BackButton");
        Assert.True(Shown("GenreItem(Clone)"));
        Assert.False(Shown("StageItem(Clone)"));
        Run("click BackButton");
        Assert.Equal("Title", Scene);
    }

    [Fact]
    public void TouchPlay_CluesTapAndDrag_SolvingShowsResultAndRecordsClear()
    {
        OpenStage(1);
        Assert.Equal(0, SaveData.DifficultLevel);
        string opened = screen.ToString();
        Assert.Contains("      2  4  4  4  2", opened);
        Assert.Contains("1 1   .  .  .  .  .  0", opened);
        Assert.Contains("  3   .  .  .  .  .  3", opened);

        Run("tap 1 0");
        Assert.Equal(1, Board[0, 1]);
        Assert.Equal(1, Moves);
        Run("drag 0 1 4 1");
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, Row(1));
        Assert.Equal(2, Moves);

        Solve();
        Assert.True(Shown("ResultDialog"));
        Assert.Equal(new[] { "ハート" }, Texts("ResultTheme"));
        Assert.Equal(1, SaveData.ClearLoad(0));
        Assert.Equal("0,1,0,1,0_1,1,1,1,1_1,1,1,1,1_0,1,1,1,0_0,0,1,0,0", SaveData.NewStage);
        Until(() => screen.ToString().Contains("/PlayStatus/Send"));

        // Back at stage select the genre reopens, the tile shows the picture, the genre counts it.
        Run("wait 2s", "click ResultSelectButton");
        Assert.Equal("StageSelect", Scene);
        Assert.Contains("{.#.#./#####/#####/.###./..#..}", screen.ToString());
        Run("click BackButton");
        Assert.Equal("1/4", Texts("ClearCount")[0]);
    }

    [Fact]
    public void DPad_SwitchScheme_CursorWraps_HeldFillPaintsAlongTheWay()
    {
        OpenStage(1);
        Run("click ControllerButton");
        Assert.Equal(1, SaveData.ControllerMode);
        Assert.True(Shown("ControllerControls"));
        Assert.False(Shown("TouchControls"));
        Run("tap 0 0");
        Assert.Equal(0, Fills);

        Run("down PadUp", "up PadUp");
        Assert.Equal(new Vector2Int(0, 4), Cursor);
        Run("down PadDown", "up PadDown", "down PadDown", "up PadDown", "down PadLeft", "up PadLeft");
        Assert.Equal(new Vector2Int(4, 1), Cursor);

        // Fill held while the cursor runs left along row 1.
        Run("down FillAction", "down PadLeft");
        Until(() => Cursor.x == 0);
        Run("up PadLeft");
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, Row(1));
        Assert.Equal(5, Moves);
        Run("wait 20");
        Assert.Equal(new Vector2Int(0, 1), Cursor);
        Assert.Equal(5, Fills);

        // Dragged off the held button: the game no longer counts it as held.
        Run("down FillAction");
        Engine.Objects.First(o => o.name == "FillAction").GetComponent<SpritePointer>().OnPointerExit(new PointerEventData());
        Assert.False(Game.conButtonPushed);
    }

    [Fact]
    public void Assists_TogglesTurnCrossesDimmingAndErrorFlagsOnAndOff()
    {
        OpenStage(1);
        Run("tap 1 0", "tap 3 0");
        // CompBatu is on for a new player: the finished row gets crosses.
        Assert.Equal(new[] { 2, 1, 2, 1, 2 }, Row(0));
        Run("toggle CompBatuToggle off");
        Assert.Equal(0, SaveData.CompBatu);
        Assert.Equal(new[] { 0, 1, 0, 1, 0 }, Row(0));
        Run("toggle CompBatuToggle on");
        Assert.Equal(new[] { 2, 1, 2, 1, 2 }, Row(0));

        Assert.False(RowDim(0));
        Run("toggle DrakNumToggle on");
        Assert.True(RowDim(0));
        Run("toggle DrakNumToggle off");
        Assert.False(RowDim(0));

        // A wrong fill is flagged only while ErrorFlash is on.
        Run("tap 0 0");
        Assert.False(RowError(0));
        Run("toggle ErrorFlashToggle on");
        Assert.Equal(1, SaveData.ErrorFlash);
        Assert.True(RowError(0));
        Run("toggle ErrorFlashToggle off");
        Assert.False(RowError(0));
    }

    [Fact]
    public void Settings_BgmAndSeTogglesReachTheSoundManager()
    {
        OpenStage(1);
        Run("toggle BgmToggle off", "toggle SeToggle off");
        Assert.Equal(0f, SoundManager.Volume.Bgm);
        Assert.Equal(0f, SoundManager.Volume.Se);
        Assert.Equal(0f, SaveData.BgmVolume);

        Run("toggle BgmToggle on", "toggle SeToggle on");
        Assert.Equal(1f, SoundManager.Volume.Bgm);
        Assert.Equal(1f, SoundManager.Volume.Se);
    }

    [Fact]
    public void UndoRedo_StepsBackAndForward_NewMoveCutsTheForwardSteps()
    {
        OpenStage(1);
        Assert.True(Shown("UndoOff"));
        Run("tap 0 1", "tap 1 1", "tap 2 1");
        Assert.Equal(3, Moves);

        Run("click UndoButton", "click UndoButton");
        Assert.Equal(1, Moves);
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Row(1));
        Run("click RedoButton");
        Assert.Equal(new[] { 1, 1, 0, 0, 0 }, Row(1));
        Run("click UndoButton");

        // New move D after stepping back from A,B,C: B and C are gone for good.
        Run("tap 3 3");
        Assert.True(Shown("RedoOff"));
        Run("click UndoButton", "click RedoButton", "click RedoButton");
        Assert.Equal(2, Moves);
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Row(1));
        Assert.Equal(1, Board[3, 3]);
        Assert.Equal(2, Fills);

        // A fill stroke over crosses only changes no cell; stepping back and forward over it works.
        Run("click BatuButton", "tap 4 3", "tap 4 4", "click FillButton", "drag 4 3 4 4");
        Assert.Equal(5, Moves);
        Run("click UndoButton", "click RedoButton");
        Assert.Equal(5, Moves);
        Assert.DoesNotContain("[Exception]", screen.ToString());
    }

    [Fact]
    public void Hint_WithoutCoinsOpensShop_BoughtCoinsFillThreeCellsAsOneMove()
    {
        OpenStage(1);
        Assert.Equal(5, SaveData.Coin);
        Run("click HintButton");
        Assert.True(Shown("PurchaseDialog"));
        Assert.Equal(5, SaveData.Coin);
        Assert.Equal(0, Moves);
        Assert.Equal(0, Fills);

        StandInStore.PayNextPurchases = true;
        Until(() => !Shown("PurchaseLoading"));
        Run("click Shop1");
        Until(() => SaveData.Coin > 5);
        int coins = SaveData.Coin;
        Run("click PurchaseSuccessOkButton", "click PurchaseCloseButton");

        Run("tap 1 0");
        int[,] afterStroke = (int[,])Board.Clone();
        Run("click HintButton");
        Assert.Equal(coins - 10, SaveData.Coin);
        Assert.Equal(2, Moves);
        Assert.Equal(4, Fills);
        int[,] solution = StageData.Instance.list[0].stageData;
        Assert.All(Enumerable.Range(0, 25), i => Assert.True(Board[i / 5, i % 5] != 1 || solution[i / 5, i % 5] == 1));

        Run("click UndoButton");
        Assert.Equal(1, Moves);
        Assert.Equal(afterStroke, Board);
    }

    [Fact]
    public void SaveResume_LeavingSavesBoardMovesTimeHistory_ResetStartsFresh()
    {
        OpenStage(1);
        // The cross drag over two fills changes no cell but is a move.
        Run("tap 1 0", "tap 0 2", "tap 1 2", "click BatuButton", "drag 0 2 1 2", "click FillButton", "tap 2 2");
        Run("click StageSelectButton");
        Assert.Equal("0,1,0,0,0_0,0,0,0,0_1,1,1,0,0_0,0,0,0,0_0,0,0,0,0", SaveData.StageLoad(0));
        int saved = SaveData.PreTimeSaveLoad(0);
        Assert.True(saved > 0);
        // The tile shows the saved progress.
        Assert.Contains("{.#.../...../###../...../.....}", screen.ToString());

        Run("down StageItem(Clone)#1", "up StageItem(Clone)#1");
        Assert.Equal("Game", Scene);
        Assert.Equal(1, Board[0, 1]);
        Assert.Equal(1, Board[2, 2]);
        Assert.Equal(5, Moves);
        Assert.True((float)Ui.Get(Game, "timer") >= saved);
        Run("click UndoButton");
        Assert.Equal((0, 4), (Board[2, 2], Moves));
        Run("click UndoButton", "click UndoButton");
        Assert.Equal((1, 0, 2), (Board[2, 0], Board[2, 1], Moves));

        Run("click ResetButton");
        Assert.Equal("Game", Scene);
        Assert.Equal(0, Fills);
        Assert.Equal(0, Moves);
        Assert.True(Shown("UndoOff"));
        Assert.Equal(string.Empty, SaveData.StageLoad(0));
    }

    /// <summary>Clears Beginner stages 1, 2 and 3 one after another through the result's next
    /// button, letting each result ad finish; stops right after the third clear.</summary>
    void ClearThreeStages()
    {
        SecondRateDialog.ServerSecondRateUseFlg = 1;
        OpenStage(2);
        for (int i = 0; i < 3; i++)
        {
            if (i > 0)
            {
                Run("wait 2s");
                Assert.Equal(i, SaveData.AppRateCount);
                Assert.False(Shown("SurveyDialog"));
                Run("click ResultNextButton");
                Assert.Equal(1 + i, SaveData.DifficultLevel);
                Assert.Equal(0, Fills);
            }
            Solve();
            Assert.True(Shown("ResultDialog"));
        }
        // The genre's last stage offers no next stage.
        Assert.False(Shown("ResultNextButton"));
        Assert.True(Shown("ResultSelectButton"));
    }

    [Fact]
    public void ThirdClear_AdThenSurvey_NoLeadsToFeedback_EmptyRefused_TextSent()
    {
        ClearThreeStages();
        // The ad's loading overlay is up and holds back the rating check.
        int mark = screen.ToString().Length;
        Assert.True(Shown("Loading"));
        Assert.Equal(2, SaveData.AppRateCount);
        Assert.False(Shown("SurveyDialog"));
        Until(() => !Shown("Loading"));
        Assert.Contains("[Ad] AdLauncher ShowAd: opened, closed", screen.ToString().Substring(mark));
        Run("wait 5");
        Assert.Equal(3, SaveData.AppRateCount);
        Assert.True(Shown("SurveyDialog"));

        Run("click SurveyNoButton");
        Assert.False(Shown("SurveyDialog"));
        Assert.True(Shown("FeedbackDialog"));
        Run("click FeedbackSendButton");
        Assert.True(Shown("FeedbackDialog"));
        Assert.False(Shown("ThanksDialog"));

        Run("type FeedbackInput more stages please");
        mark = screen.ToString().Length;
        Run("click FeedbackSendButton");
        Assert.False(Shown("FeedbackDialog"));
        Assert.True(Shown("ThanksDialog"));
        Until(() => screen.ToString().Substring(mark).Contains("/FeedBack/Send"));
        Assert.Contains(" : more stages please", screen.ToString().Substring(mark));
    }

    [Fact]
    public void ThirdClear_SurveyYes_RatingDialogOpensStoreUrl()
    {
        Application.OpenedUrls.Clear();
        ClearThreeStages();
        Until(() => Shown("SurveyDialog"));
        Run("click SurveyYesButton");
        Assert.True(Shown("RateDialog"));
        Run("click RateButton");
        Assert.False(Shown("RateDialog"));
        Assert.Equal(-1, SaveData.AppRateFlg);
        Assert.Equal(new[] { "market://details?id=com.obveza.LogicGame" }, Application.OpenedUrls);
    }
}
