/*
 * Registers five scene builders under names and indices 0 through 4. Each builder creates objects,
 * attaches the game's components and fills their serialized fields by name with Set. It hooks
 * buttons and toggles to those components' methods through Btn and Tog. Helper builders return the
 * root of a dialog or panel, and the scene stores that root in the field of the component that
 * opens it. Sounds holds the sound names several builders share. Press and SceneCall are small
 * components that stand where the scene would hold event triggers and persistent listeners.
 */
using System.Collections.Generic;
using CF.Ad;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Ui;

/// <summary>
/// Sound names are passed to components as plain strings.
/// </summary>
static class Sounds
{
    public const string Push = "se_push";
    /// <summary>
    /// The four game sounds, in the order given to GameController's seStringList: move, fill, batu,
    /// mark.
    /// </summary>
    public static readonly string[] Game = { "se_move", "se_fill", "se_batu", "se_mark" };
}

/// <summary>
/// One builder per scene: the objects of the scene with their serialized fields, and the buttons'
/// onClick listeners as the scene file would hold them.
/// </summary>
static class Scenes
{
    public static void Register()
    {
        // These indices are what Commands "load" accepts, 0 through 4.
        SceneManager.Register("Setup", 0, Setup);
        SceneManager.Register("Title", 1, Title);
        SceneManager.Register("StageSelect", 2, StageSelect);
        SceneManager.Register("Game", 3, Game);
        SceneManager.Register("Samples", 4, Samples);
    }

    static void Bgm(string name)
    {
        // A root object with no parent, set to play the named track as background music when it is
        // enabled.
        PlaySound bgm = Add<PlaySound>(null, "Bgm");
        Set(bgm, "_bgm", true);
        Set(bgm, "_onEnable", true);
        Set(bgm, "_name", name);
    }

    static void Setup()
    {
        // MainManager keeps its object over scene loads, so the other start-up parts live on it.
        GameObject go = Obj("MainManager");
        go.AddComponent<MainManager>();
        go.AddComponent<GeneralController>();
        go.AddComponent<PlayerDataSend>();
        go.AddComponent<LocalNotificationController>();
        // TapjoyUnityInit sits on a separate root object.
        Obj("TapjoyUnity").AddComponent<TapjoyUnity.Internal.TapjoyUnityInit>();
    }

    static void Title()
    {
        GameObject canvas = Obj("Canvas");
        Bgm("bgm_title");
        Label(canvas, "TitleText", "ロジックパズル");
        TitleManager title = Add<TitleManager>(canvas, "TitleManager");

        // The last played board, drifting between two points.
        GameObject board = Obj("TitleBoard", canvas);
        LodeTitleSprite lode = board.AddComponent<LodeTitleSprite>();
        // The title board's cells go under a 300 by 300 rect.
        Set(lode, "parent", Rt(Obj("TitleBoardCells", board).transform, 300, 300));
        Set(lode, "mass", Prefabs.Mass);
        Set(lode, "massRect", Prefabs.Mass.GetComponent<RectTransform>());
        // Three points where the first and last are the same.
        Set(lode, "Positions", new[] { new Vector3(0, 0, 0), new Vector3(0, 20, 0), new Vector3(0, 0, 0) });

        // Help returns the dialog and hands back its filter through the out parameter. The
        // HelpButton listener and TitleManager's fields both need the two objects.
        GameObject help = Help(canvas, out GameObject helpFilter);
        GameObject bonus = Bonus(canvas);
        Btn(canvas, "StartButton", title.OpenStageSerect, "title_start");
        Btn(canvas, "HelpButton", () => { help.SetActive(true); helpFilter.SetActive(true); }, "title_help");
        Set(title, "debugObj", Obj("DebugPanel", canvas, false));
        Set(title, "helpDialog", help);
        Set(title, "backFilter", helpFilter);
        Set(title, "loginBonus", bonus);

        Records(canvas);
        GameObject contact = Contact(canvas);
        Btn(canvas, "ContactButton", () => contact.SetActive(true), "title_contact");
        Update(canvas);

        SettingManager setting = Add<SettingManager>(canvas, "LanguageSetting");
        // These six toggles sit under an inactive object, so they never show or print. They only
        // fill SettingManager's toggle1 to toggle6 fields on this screen.
        GameObject unused = Obj("Toggles", setting.gameObject, false);
        for (int i = 1; i <= 6; i++)
        {
            Set(setting, "toggle" + i, Tog(unused, "Toggle" + i, null));
        }
        Button language = Btn(canvas, "LanguageButton", setting.LanguageChange, "title_language");
        Set(setting, "language", language.GetComponent<Image>());
        Set(setting, "languageSpr", Sprs("lang_japanese", "lang_english"));
        Set(setting, "se_Push", Sounds.Push);
    }

    /// <summary>Help dialog: five pages, a sixth (choose controls) on the first open only.</summary>
    static GameObject Help(GameObject canvas, out GameObject filter)
    {
        filter = Img(canvas, "HelpBackFilter", null, false).gameObject;
        GameObject help = Dialog(canvas, "HelpDialog", out GameObject frame);
        HelpManager manager = help.AddComponent<HelpManager>();
        Label(frame, "HelpTitle", "", "help_title");
        List<GameObject> pages = new List<GameObject>();
        // Six pages, each with a text localized by key i, from 1 to 6.
        for (int i = 1; i <= 6; i++)
        {
            GameObject page = Obj("Page" + i, frame, false);
            Text text = Label(page, "PageText" + i);
            LocalizationUGUICustom custom = text.gameObject.AddComponent<LocalizationUGUICustom>();
            custom.text = text;
            custom.key = i;
            pages.Add(page);
        }
        GameObject page6 = pages[5];
        // After the removal, pagebj holds pages 1 to 5 and page6 goes to pagebj6 on its own.
        pages.RemoveAt(5);
        // Both toggles are declared first so each listener can switch the other one off. Turning
        // one on calls the manager and clears the other. Turning one off does nothing.
        Toggle touch = null;
        Toggle controller = null;
        touch = Tog(page6, "TouchToggle", on => { if (on) { manager.SelectTouch(); controller.isOn = false; } }, "help_touch");
        controller = Tog(page6, "ControllerToggle", on => { if (on) { manager.SelectController(); touch.isOn = false; } }, "help_controller");
        // C# does not let a lambda use an out parameter, so the filter is copied into f first.
        GameObject f = filter;
        // close shuts the dialog through its DialogOpenClose and hides the filter. Both
        // HelpStartButton and HelpCloseButton use it.
        UnityEngine.Events.UnityAction close = () => { help.GetComponent<DialogOpenClose>().Close(); f.SetActive(false); };
        // The send happens before the dialog closes.
        Btn(page6, "HelpStartButton", () => { manager.Send(); close(); }, "help_send");

        Btn(frame, "PrevButton", () => manager.ChangePage(-1), "help_prev");
        Btn(frame, "NextButton", () => manager.ChangePage(1), "help_next");
        Button skip = Btn(frame, "SkipButton", manager.Skip, "help_skip");
        Button closeButton = Btn(frame, "HelpCloseButton", close, "common_close");
        Set(manager, "pageText", Label(frame, "PageCount"));
        Set(manager, "pagebj", pages);
        Set(manager, "pagebj6", page6);
        // The skip button goes in firstOnObj and the close button in firstOffObj.
        Set(manager, "firstOnObj", new[] { skip.gameObject });
        Set(manager, "firstOffObj", new[] { closeButton.gameObject });
        Set(manager, "touchToggle", touch);
        Set(manager, "controllerToggle", controller);
        return help;
    }

    /// <summary>Login bonus: the reward check for the title spot and its dialog.</summary>
    static GameObject Bonus(GameObject canvas)
    {
        // The bonus root starts inactive, with the reward dialog inside it.
        GameObject bonus = Obj("LoginBonus", canvas, false);
        IncentiveManager2 manager = bonus.AddComponent<IncentiveManager2>();
        GameObject dialog = Dialog(bonus, "RewardDialog", out GameObject frame);
        Set(manager, "_spot", 1);
        Set(manager, "incentiveDialog", dialog);
        Set(manager, "titleText", Label(frame, "RewardTitle"));
        Set(manager, "messageText", Label(frame, "RewardMessage"));
        // The labels are made on the buttons, and Label returns the Text that gets stored.
        Set(manager, "yesButtonText", Label(Btn(frame, "RewardYesButton", manager.Yes).gameObject, "Label"));
        Set(manager, "noButtonText", Label(Btn(frame, "RewardNoButton", manager.No).gameObject, "Label"));
        return bonus;
    }

    static void Records(GameObject canvas)
    {
        GameObject panel = Obj("RecordPanel", canvas);
        RecordScrollManager records = panel.AddComponent<RecordScrollManager>();
        Label(panel, "RecordTitle", "", "record_title");
        // Three pages side by side in a snapping scroll; each page is a list that reports taps.
        SnapScrollRect snap = Add<SnapScrollRect>(panel, "RecordScroll");
        // A 1000-wide view over 3000-wide content holds three 1000-wide pages side by side.
        Rt(snap, 1000, 400);
        snap.content = Rt(Obj("RecordContent", snap.gameObject).transform, 3000, 400);
        List<GameObject> pages = new List<GameObject>();
        List<GameObject> marks = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // The index is copied because a for loop has one shared variable. Without the copy,
            // all three buttons would snap to page 3.
            int page = i;
            ScrollRectEx list = Add<ScrollRectEx>(snap.content.gameObject, "RecordPage" + (i + 1));
            list.content = Rt(Obj("RecordList", list.gameObject).transform);
            pages.Add(list.gameObject);
            marks.Add(Img(panel, "RecordPage" + (i + 1) + "Mark", "page_mark").gameObject);
            Label(Btn(panel, "RecordPage" + (i + 1) + "Button", () => records.SnapScrollRect(page)).gameObject, "Label", "" + (i + 1));
        }
        Btn(panel, "RecordResetButton", records.Reset, "record_reset");
        Set(records, "recordList", pages);
        // The same page list goes into both fields.
        Set(records, "recordUseList", pages);
        Set(records, "recordButtonList", marks);
        Set(records, "content", snap.content);
        Set(records, "snapScrollRect", snap);
    }

    static GameObject Contact(GameObject canvas)
    {
        GameObject form = Obj("ContactDialog", canvas, false);
        FeedBackManager manager = form.AddComponent<FeedBackManager>();
        Label(form, "ContactTitle", "", "contact_title");
        Label(form, "CategoryLabel", "", "contact_category");
        Dropdown dropdown = Add<Dropdown>(form, "CategoryDropdown");
        dropdown.captionText = Label(dropdown.gameObject, "Caption");
        // A category change calls DropDownChange and drops the new index.
        dropdown.onValueChanged.AddListener(i => manager.DropDownChange());
        Label(form, "MailLabel", "", "contact_mail");
        InputField gmail = Add<InputField>(form, "GmailInput");
        Set(manager, "dropdown", dropdown);
        Set(manager, "gmailInputField", gmail);
        Set(manager, "defaultLabel", Label(gmail.gameObject, "Placeholder"));
        Set(manager, "desLabel", Label(form, "ContactDescription"));
        Set(manager, "errorLabel", Label(form, "GmailError"));
        Btn(form, "ContactSendButton", manager.OpenMailer, "contact_send");
        // Close only deactivates the form.
        Btn(form, "ContactCloseButton", () => form.SetActive(false), "common_close");
        return form;
    }

    /// <summary>Update notice: MarketInduction stays active to watch for the server's data.</summary>
    static void Update(GameObject canvas)
    {
        GameObject market = Obj("MarketInduction", canvas);
        MarketInduction manager = market.AddComponent<MarketInduction>();
        GameObject dialog = Dialog(market, "UpdateDialog", out GameObject frame);
        Set(manager, "dialogObject", dialog);
        Set(manager, "titleText", Label(frame, "UpdateTitle", "", "update_title"));
        Set(manager, "titleSubText", Label(frame, "UpdateMessage"));
        Button yes = Btn(frame, "UpdateYesButton", manager.YesButton, "update_yes");
        // The yes text is the first Text found under the button.
        Set(manager, "yesButtonText", yes.GetComponentInChildren<Text>());
        Set(manager, "closeButton", Btn(frame, "UpdateLaterButton", manager.NoButton, "update_later").gameObject);
    }

    static void StageSelect()
    {
        GameObject canvas = Obj("Canvas");
        Bgm("bgm_select");
        Label(canvas, "SelectTitle", "", "select_title");
        StageSelectManager manager = Add<StageSelectManager>(canvas, "StageSelectManager");
        GameObject genres = Obj("GenreList", canvas);
        Set(manager, "genreObj", genres);
        // The genre template gets one icon sprite per entry in StageData.stringGenreData.
        Set(manager, "genreItem", Prefabs.Genre(genres, StageData.stringGenreData.Length));
        Set(manager, "stageObj", Prefabs.StagePage);
        Set(manager, "stageParent", Obj("StagePages", canvas).transform);
        Set(manager, "se_Push", Sounds.Push);
        Set(manager, "buttonSprite1", Spr("genre_button"));
        Set(manager, "buttonSprite2", Spr("genre_button_pressed"));
        Set(manager, "beginnerSprite1", Spr("genre_button_beginner"));
        Set(manager, "beginnerSprite2", Spr("genre_button_beginner_pressed"));
        Btn(canvas, "BackButton", manager.BackButton, "common_back");
    }

    static void Game()
    {
        GameObject canvas = Obj("Canvas");
        Bgm("bgm_game");
        GameController game = Add<GameController>(canvas, "GameController");
        Set(game, "debugObj", Obj("DebugPanel", canvas, false));

        // Board, block frames, clues, cursor and guide bars.
        GameObject board = Obj("Board", canvas);
        // The 500 by 500 board rect is also what Commands.Board checks to spot the main board.
        Set(game, "massParent", Rt(board.transform, 500, 500));
        Set(game, "mass", Prefabs.Mass);
        Set(game, "massRect", Prefabs.Mass.GetComponent<RectTransform>());
        Set(game, "massfiveParent", Rt(Img(canvas, "BlockFrame", null, false)));
        Set(game, "xNumParent", Rt(Obj("ColumnClues", canvas).transform));
        Set(game, "xNum", Prefabs.ColumnClue);
        Set(game, "xNumRect", Prefabs.ColumnClue.GetComponent<RectTransform>());
        Set(game, "yNumParent", Rt(Obj("RowClues", canvas).transform));
        Set(game, "yNum", Prefabs.RowClue);
        Set(game, "yNumRect", Prefabs.RowClue.GetComponent<RectTransform>());
        Set(game, "nowCursor", Rt(Img(canvas, "Cursor", null, false)));
        Set(game, "guadeCursorXRect", Rt(Img(canvas, "GuideX")));
        Set(game, "guadeCursorYRect", Rt(Img(canvas, "GuideY")));

        // Controls: touch mode buttons, or the d-pad and the action buttons.
        GameObject touch = Obj("TouchControls", canvas);
        GameObject pad = Obj("ControllerControls", canvas);
        // The order is touch controls first, then the d-pad controls.
        Set(game, "controllerObj", new[] { touch, pad });
        string[] modes = { "Fill", "Batu", "Mark" };
        GameObject[] on = new GameObject[3];
        GameObject[] off = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The index is copied for the listener: 0 is fill, 1 is batu, 2 is mark.
            int mode = i;
            Button b = Btn(touch, modes[i] + "Button", () =>
            {
                if (mode == 0) game.FillButton();
                if (mode == 1) game.BatuButton();
                if (mode == 2) game.MarkButton();
            });
            on[i] = Img(b.gameObject, modes[i] + "On", modes[i].ToLower() + "_on").gameObject;
            off[i] = Img(b.gameObject, modes[i] + "Off", modes[i].ToLower() + "_off").gameObject;
        }
        Set(game, "onObj", on);
        Set(game, "offObj", off);
        GameObject dpad = Obj("DPad", pad);
        // The d-pad sits at (-200,-300) and the action buttons at (200,-300).
        dpad.transform.localPosition = new Vector3(-200, -300, 0);
        string[] directions = { "Up", "Right", "Down", "Left" };
        GameObject[] lit = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            int direction = i;
            Press press = Add<Press>(dpad, "Pad" + directions[i]);
            // Direction indices 0 to 3 are Up, Right, Down and Left. Every key's up calls the same
            // ButtonPointerUp.
            press.Down = () => game.ButtonPointerDown(direction);
            press.Up = game.ButtonPointerUp;
            // The lit images start hidden.
            lit[i] = Img(press.gameObject, "Pad" + directions[i] + "Lit", "pad_lit", false).gameObject;
        }
        Set(game, "directionObj", lit);
        Set(game, "cursolConObj", dpad);
        GameObject actions = Obj("ActionButtons", pad);
        actions.transform.localPosition = new Vector3(200, -300, 0);
        Set(game, "ButtonConObj", actions);
        for (int i = 0; i < 3; i++)
        {
            SpritePointer action = Add<SpritePointer>(actions, modes[i] + "Action");
            Image image = action.gameObject.AddComponent<Image>();
            string s = modes[i].ToLower() + "_action";
            Set(action, "gm", game);
            // Action buttons use modes 1 to 3, one higher than the touch buttons' indices.
            Set(action, "mode", i + 1);
            Set(action, "image", image);
            Set(action, "spriteList", Sprs(s, s + "_pressed"));
            Set(action, "spriteListEN", Sprs(s + "_en", s + "_pressed_en"));
            Set(action, "seString", Sounds.Push);
        }
        // Three speed values, one for each of the three key-speed labels.
        Set(game, "speedCount", new[] { 12, 6, 2 });
        Set(game, "seStringList", Sounds.Game);

        // Step back / forward, hint, reset, leave.
        // Redo() steps back and Undo() steps forward; the buttons are named after what they show.
        Button back = Btn(canvas, "UndoButton", game.Redo, "game_undo");
        // Each off image goes to the field named after the method its own button calls.
        Set(game, "redo_Off", Img(back.gameObject, "UndoOff", "undo_off").gameObject);
        Button forward = Btn(canvas, "RedoButton", game.Undo, "game_redo");
        Set(game, "undo_Off", Img(forward.gameObject, "RedoOff", "redo_off").gameObject);
        Button hint = Btn(canvas, "HintButton", game.Hint, "game_hint");
        // The hint-off image starts hidden.
        Set(game, "hintButtonOff", Img(hint.gameObject, "HintOff", "hint_off", false).gameObject);
        Btn(canvas, "ResetButton", game.ResetButton, "game_reset");
        Btn(canvas, "StageSelectButton", game.StageSelect, "game_stage_select");

        // Scheme buttons and the control settings.
        Button con = Btn(canvas, "ControllerButton", game.ControllerChange, "game_controller");
        Button tou = Btn(canvas, "TouchButton", game.TouchChange, "game_touch");
        Set(game, "conImage", con.GetComponent<Image>());
        Set(game, "touImage", tou.GetComponent<Image>());
        Set(game, "conSpriteList", Sprs("controller_selected", "controller"));
        Set(game, "conSpriteListEN", Sprs("controller_selected_en", "controller_en"));
        Set(game, "touSpriteList", Sprs("touch_selected", "touch"));
        Set(game, "touSpriteListEN", Sprs("touch_selected_en", "touch_en"));
        Button speed = Btn(canvas, "KeySpeedButton", game.KeySpeedChange, "game_key_speed");
        Set(game, "keySpeedText", Label(speed.gameObject, "KeySpeed"));
        // Japanese and English labels for the three key speeds and, below, the two key positions,
        // index-aligned.
        Set(game, "keySpeedString", new[] { "おそい", "ふつう", "はやい" });
        Set(game, "keySpeedStringEn", new[] { "Slow", "Normal", "Fast" });
        Button position = Btn(canvas, "KeyPositionButton", game.KeyPositionChange, "game_key_pos");
        Set(game, "keyPosText", Label(position.gameObject, "KeyPosition"));
        Set(game, "keyPosString", new[] { "左", "右" });
        Set(game, "keyPosStringEn", new[] { "Left", "Right" });

        Settings(canvas, game);
        Result(canvas, game);
        Set(game, "purchaseDialog", Purchase(canvas));
        Set(game, "secondRateDialog", Rate(canvas));

        // The result interstitial and its loading overlay.
        AdLauncher ad = Add<AdLauncher>(canvas, "AdLauncher");
        // The GameController is this ad launcher's only listener.
        Set(ad, "listeners", new List<AdEventBase> { game });
        Set(game, "adLancherResultIntersitital", ad);
        // The loading overlay starts inactive.
        LoadingObj loading = Add<LoadingObj>(canvas, "Loading", false);
        loading.loadingImage = Img(loading.gameObject, "LoadingImage", "loading").gameObject;
        Set(game, "adloadingObject", loading.gameObject);
    }

    static void Settings(GameObject canvas, GameController game)
    {
        GameObject panel = Obj("SettingPanel", canvas);
        SettingManager setting = panel.AddComponent<SettingManager>();
        // The setting button sits on the canvas, outside the panel it opens.
        Btn(canvas, "SettingButton", setting.ChangeFlag, "game_setting");
        Label(panel, "SettingTitle", "", "setting_title");
        Set(setting, "gameController", game);
        Set(setting, "animator", panel.AddComponent<Animator>());
        Set(setting, "cover", Img(canvas, "SettingCover", null, false).gameObject);
        // Each toggle drops its new value and calls its own ChangeValue method.
        Set(setting, "toggle1", Tog(panel, "CompBatuToggle", on => setting.CompBatuChangeValue(), "setting_comp_batu"));
        Set(setting, "toggle2", Tog(panel, "SpaceBatuToggle", on => setting.SpaceBatuChangeValue(), "setting_space_batu"));
        Set(setting, "toggle3", Tog(panel, "DrakNumToggle", on => setting.DrakNumChangeValue(), "setting_drak_num"));
        Set(setting, "toggle4", Tog(panel, "ErrorFlashToggle", on => setting.ErrorFlashChangeValue(), "setting_error_flash"));
        Set(setting, "toggle5", Tog(panel, "BgmToggle", on => setting.BGMChangeValue(), "setting_bgm"));
        Set(setting, "toggle6", Tog(panel, "SeToggle", on => setting.SEChangeValue(), "setting_se"));
        Button language = Btn(panel, "LanguageButton", setting.LanguageChange, "setting_language");
        Set(setting, "language", language.GetComponent<Image>());
        Set(setting, "languageSpr", Sprs("lang_japanese", "lang_english"));
        Set(setting, "se_Push", Sounds.Push);
    }

    static void Result(GameObject canvas, GameController game)
    {
        GameObject dialog = Dialog(canvas, "ResultDialog", out GameObject frame);
        // Plays se_clear each time the result dialog is enabled.
        PlaySound clear = dialog.AddComponent<PlaySound>();
        Set(clear, "_onEnable", true);
        Set(clear, "_name", "se_clear");
        Label(frame, "ResultTitle", "", "result_title");
        Set(game, "resultText", Label(frame, "ResultTheme"));
        Label(frame, "ResultTimeLabel", "", "result_time");
        Set(game, "resultTimeText", Label(frame, "ResultTime"));
        Set(game, "resultMassParent", Rt(Obj("ResultBoard", frame).transform, 200, 200));
        // Buttons for a stage with a next one in its genre, and for the genre's last stage.
        GameObject next = Obj("NextButtons", frame);
        Btn(next, "ResultNextButton", game.NextButton, "result_next");
        Btn(next, "ResultSelectButton", game.StageSelect, "result_select");
        GameObject last = Obj("LastButtons", frame);
        Btn(last, "ResultSelectButton", game.StageSelect, "result_select");
        Set(game, "buttons", new[] { next, last });
        Set(game, "resultDialog", dialog);
    }

    static GameObject Purchase(GameObject canvas)
    {
        GameObject dialog = Dialog(canvas, "PurchaseDialog", out GameObject frame);
        PurchaseDialog purchase = dialog.AddComponent<PurchaseDialog>();
        Label(frame, "PurchaseTitle", "", "purchase_title");
        List<PurchaseShop> shops = new List<PurchaseShop>();
        for (int i = 0; i < 6; i++)
        {
            PurchaseShop shop = Add<PurchaseShop>(frame, "Shop" + (i + 1));
            // Each shop's own Button calls PurchaseButton. Its product id is cast from its index,
            // 0 to 5.
            shop.gameObject.AddComponent<Button>().onClick.AddListener(shop.PurchaseButton);
            Set(shop, "purchaseShopManager", purchase);
            Set(shop, "billingProductId", (PurchaseDialog.BillingProductId)i);
            Set(shop, "priceNumText", Label(shop.gameObject, "Price"));
            Set(shop, "getNumText", Label(shop.gameObject, "Coins"));
            Set(shop, "bonusNumText", Label(shop.gameObject, "Bonus"));
            shops.Add(shop);
        }
        Btn(frame, "PurchaseCloseButton", Close(dialog), "common_close");
        Set(purchase, "purchaseShopButtonList", shops);
        // The purchase loading panel starts inactive.
        GameObject loading = Obj("PurchaseLoading", frame, false);
        Label(loading, "PurchaseLoadingText", "", "purchase_loading");
        Set(purchase, "loadObj", loading);
        GameObject success = Dialog(canvas, "PurchaseSuccessDialog", out GameObject successFrame);
        Label(successFrame, "PurchaseSuccessText", "", "purchase_success");
        Btn(successFrame, "PurchaseSuccessOkButton", Close(success), "common_ok");
        Set(purchase, "succesDialog", success);
        GameObject failure = Dialog(canvas, "PurchaseFailureDialog", out GameObject failureFrame);
        Label(failureFrame, "PurchaseFailureText", "", "purchase_failure");
        Btn(failureFrame, "PurchaseFailureOkButton", Close(failure), "common_ok");
        Set(purchase, "failureDialog", failure);
        return dialog;
    }

    /// <summary>The survey after clears: question, written feedback, thanks, and the rating dialog.</summary>
    static SecondRateDialog Rate(GameObject canvas)
    {
        SecondRateDialog survey = Add<SecondRateDialog>(canvas, "SecondRate");
        // Three chained dialogs: the question, the written feedback and the thanks. The
        // SecondRateDialog's positive and negative methods drive the moves between them.
        GameObject d1 = Dialog(canvas, "SurveyDialog", out GameObject f1);
        Set(survey, "secondRateMeesageText", Label(f1, "SurveyQuestion", "", "rate_question"));
        Set(survey, "secondRateButtonYText", Btn(f1, "SurveyYesButton", survey.DialogPositive1, "rate_yes").GetComponentInChildren<Text>());
        Set(survey, "secondRateButtonNoText", Btn(f1, "SurveyNoButton", survey.Dialognegative1, "rate_no").GetComponentInChildren<Text>());
        GameObject d2 = Dialog(canvas, "FeedbackDialog", out GameObject f2);
        Label(f2, "FeedbackTitle", "", "feedback_title");
        Set(survey, "inputField", Add<InputField>(f2, "FeedbackInput"));
        Btn(f2, "FeedbackSendButton", survey.DialogPositive2, "feedback_send");
        Btn(f2, "FeedbackCancelButton", survey.Dialognegative2, "feedback_cancel");
        GameObject d3 = Dialog(canvas, "ThanksDialog", out GameObject f3);
        Label(f3, "ThanksText", "", "feedback_thanks");
        Btn(f3, "ThanksOkButton", survey.DialogPositive3, "common_ok");
        Set(survey, "dialog1", d1);
        Set(survey, "dialog2", d2);
        Set(survey, "dialog3", d3);

        GameObject rate = Dialog(canvas, "RateDialog", out GameObject f4);
        RateDialog rating = rate.AddComponent<RateDialog>();
        Set(rating, "titleText", Label(f4, "RateTitle"));
        Set(rating, "messageText", Label(f4, "RateMessage"));
        Set(rating, "rateButtonText", Label(Btn(f4, "RateButton", rating.RatePositive).gameObject, "Label"));
        Set(rating, "laterButtonText", Label(Btn(f4, "RateLaterButton", rating.RateNeutral).gameObject, "Label"));
        Set(rating, "refuseButtonText", Label(Btn(f4, "RateRefuseButton", rating.RateNegative).gameObject, "Label"));
        Set(rating, "rateDialog", rate);
        // The rating dialog is referenced from both components.
        Set(survey, "rateDialog", rate);
        return survey;
    }

    /// <summary>The three sample components, and the fade scene changes back to the title.</summary>
    static void Samples()
    {
        GameObject canvas = Obj("Canvas");
        Purchase2Sample purchase = Add<Purchase2Sample>(canvas, "Purchase2Sample");
        Button product = Btn(canvas, "ProductButton", null, null, false);
        // Commands "click" invokes this SceneCall after onClick. It calls OnClickProduct on the
        // sample with the ProductId label as argument.
        SceneCall call = product.gameObject.AddComponent<SceneCall>();
        call.target = purchase;
        call.method = "OnClickProduct";
        call.argument = Label(product.gameObject, "ProductId");
        Set(purchase, "_productButton", product.gameObject);
        Set(purchase, "_log", Label(canvas, "Log"));
        Add<PresentSample>(canvas, "PresentSample");
        LocalNotificationSample notification = Add<LocalNotificationSample>(canvas, "LocalNotificationSample");
        Btn(canvas, "SetNotificationButton", notification.Set);
        Btn(canvas, "RemoveLastButton", notification.RemoveLast);
        Btn(canvas, "RemoveAllButton", notification.RemoveAll);
        // All three fade buttons return to the Title scene.
        Btn(canvas, "FadeInButton", () => SceneChange.FadeIn("Title"));
        Btn(canvas, "FadeInOutButton", () => SceneChange.FadeInOut("Title"));
        Btn(canvas, "FadeInOutAsyncButton", () => SceneChange.FadeInOutAsync("Title"));
    }
}

/// <summary>Pointer press and release on a d-pad key, as an EventTrigger in the scene would call
/// GameController.ButtonPointerDown/ButtonPointerUp.</summary>
class Press : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
{
    /// <summary>
    /// Game sets both delegates before any pointer event reaches the key.
    /// </summary>
    public System.Action Down;
    public System.Action Up;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Down();
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Up();
    }
}

/// <summary>A listener kept in the scene file (Unity's persistent call): copies of the button keep it,
/// with the argument pointing into the copy.</summary>
class SceneCall : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    public Object argument;

    public void Invoke()
    {
        // GetMethod finds the public method named by method on target's runtime type. It is called
        // with one argument, the argument object.
        target.GetType().GetMethod(method).Invoke(target, new object[] { argument });
    }
}
