/*
 * Runs one play session of a puzzle whose clues are the runs of filled cells in each column and
 * row of the stage's solution. It builds the cell grid and clue labels, restores saved progress,
 * and turns touch drags or held direction buttons into strokes that change inputData. Each stroke
 * passes through MassDraw or Hint into DrawEnd, which reruns the option passes in OptionUpdata,
 * records a history entry and checks for a solved grid. The option passes colour satisfied clues,
 * write automatic value-2 cells tracked in autoData, and flag clue errors. Progress, history, time
 * and hints are saved per stage through SaveData, and play statistics go out on clear and on each
 * save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using JALNEDOR.PlayStatus;

public class GameController : GameControllerBase
{
    /// <summary>
    /// Cell values 0 to 3 as stored in inputData. The same numbers index seStringList directly, and
    /// onObj and offObj after subtracting one, so the order of the members must not change. Value 1
    /// is the only one compared with the solution's 1 cells, and 2 is the value the option passes
    /// write and the error pass treats as a break in a line.
    /// </summary>
    enum IconType
    {
        empty,
        /// <summary>
        /// Value 1 is the only one compared with stageData's 1 cells by ClearChack, the clue runs
        /// and the hint.
        /// </summary>
        fill,
        /// <summary>
        /// Value 2 is the one CompBatuDraw, SpaceBatuDraw and ZeroLineChack write.
        /// </summary>
        batu,
        mark,
    }

    /// <summary>
    /// When true, SendPlayStatus still fills the record but skips PlayStatusManager.Send. As a
    /// static field it keeps its value across scene reloads.
    /// </summary>
    public static bool DataNotSend;

    #region Debug
    /// <summary>
    /// Shown only when DebugMode is set; Start applies the flag once per scene.
    /// </summary>
    [SerializeField] GameObject debugObj;
    /// <summary>
    /// Static, so it holds across scene loads; Start also uses it to set the debug field of the
    /// statistics record to 1.
    /// </summary>
    public static bool DebugMode = false;
    #endregion

    /// <summary>
    /// Set by Clear. While true, Update stops the timers, cursor drawing and button covers, and
    /// quitting, pausing or leaving for stage select no longer save progress.
    /// </summary>
    bool gameEnd = false;

    /// <summary>
    /// While true only the two timers stop; cursor drawing and the button covers still update each
    /// frame.
    /// </summary>
    public bool pauseFlg;

    /// <summary>
    /// Solution grid indexed [y, x]. Clue runs come from its 1 cells; CreateText counts any
    /// non-zero cell as filled when building labels.
    /// </summary>
    int[,] stageData;
    /// <summary>
    /// Player grid of the same shape holding IconType values as ints. This is the grid that is
    /// saved, stepped back and forward, and checked for a clear.
    /// </summary>
    int[,] inputData;
    /// <summary>
    /// One Mass per cell, indexed [y, x] like inputData. Its image must be kept in step with
    /// inputData, which MassInput does for every write.
    /// </summary>
    Mass[,] massData;
    /// <summary>
    /// A 1 marks a cell an option pass wrote, so ResetAutoData can clear it before the next pass;
    /// the player's own marks stay 0 here.
    /// </summary>
    int[,] autoData;

    /// <summary>
    /// Defaults used only when StageData.Instance is missing; otherwise Initilaize takes both from
    /// the stage's grid dimensions.
    /// </summary>
    int xMax = 5;
    int yMax = 5;

    /// <summary>
    /// Value written by the next stroke. It starts as fill and only the three mode buttons change
    /// it, so it is never empty.
    /// </summary>
    IconType inputMode = IconType.fill;

    /// <summary>
    /// Number of history entries currently applied. DrawEnd and Undo raise it by one, Redo lowers
    /// it by one, and it is saved with the stage.
    /// </summary>
    int moveCount = 0;

    /// <summary>
    /// Seconds on this stage including time restored from a save; onePlayTimer counts only the
    /// current session.
    /// </summary>
    float timer = 0;

    [SerializeField] private RectTransform massParent;
    [SerializeField] Mass mass;
    /// <summary>
    /// Its sizeDelta holds the current cell size. CreateMass sets it and NowCursorPos reads it
    /// every frame to size the highlight.
    /// </summary>
    [SerializeField] RectTransform massRect;

    /// <summary>
    /// select1 is the cursor cell and the start of a stroke, select2 its end; equal values mean a
    /// single cell. Both are (x, y), while the grids are indexed [y, x].
    /// </summary>
    Vector2Int select1 = new Vector2Int(0, 0);
    Vector2Int select2 = new Vector2Int(0, 0);

    /// <summary>
    /// True from a touch press on a cell until the next release, so a release with no press on a
    /// cell resets the selection instead of drawing.
    /// </summary>
    bool buttonDownFlg;

    /// <summary>
    /// Template for the outline drawn over each full 5x5 block of cells.
    /// </summary>
    [SerializeField] private RectTransform massfiveParent;

    Vector3 downPositin = Vector3.zero;
    Vector3 upPositin = Vector3.zero;

    public bool conButtonPushed = false;

    [SerializeField] private RectTransform xNumParent;
    [SerializeField] private NumberText xNum;
    [SerializeField] private RectTransform xNumRect;

    [SerializeField] private RectTransform yNumParent;
    [SerializeField] private NumberText yNum;
    [SerializeField] private RectTransform yNumRect;

    /// <summary>
    /// One clue label per column and per row, in index order. The option passes colour them and set
    /// their error flags.
    /// </summary>
    List<NumberText> xNumberTextList = new List<NumberText>();
    List<NumberText> yNumberTextList = new List<NumberText>();

    [SerializeField] private GameObject resultDialog;
    [SerializeField] private Text resultText;
    /// <summary>
    /// Index 1 is shown after clearing the last stage of a genre, index 0 otherwise.
    /// </summary>
    [SerializeField] private GameObject[] buttons;
    [SerializeField] private RectTransform resultMassParent;
    [SerializeField] private Text resultTimeText;

    [SerializeField] private Image conImage;
    [SerializeField] private RectTransform guadeCursorXRect;
    [SerializeField] private RectTransform guadeCursorYRect;

    /// <summary>
    /// Two sprites per language for each mode icon. In controller mode index 0 of the con list and
    /// index 1 of the tou list are shown; touch mode shows the reverse.
    /// </summary>
    [SerializeField] private Sprite[] conSpriteList;
    [SerializeField] private Sprite[] conSpriteListEN;
    [SerializeField] private Image touImage;
    [SerializeField] private Sprite[] touSpriteList;
    [SerializeField] private Sprite[] touSpriteListEN;

    [SerializeField] private Text keySpeedText;
    /// <summary>
    /// Indexed by SaveData.KeySpeed, so each array needs at least as many entries as speedCount.
    /// </summary>
    [SerializeField] string[] keySpeedString;
    [SerializeField] string[] keySpeedStringEn;

    [SerializeField] private GameObject cursolConObj;
    [SerializeField] private GameObject ButtonConObj;
    [SerializeField] private Text keyPosText;
    /// <summary>
    /// Indexed by SaveData.KeyPosition, which KeyPositionChange only ever sets to 0 or 1.
    /// </summary>
    [SerializeField] string[] keyPosString;
    [SerializeField] string[] keyPosStringEn;

    /// <summary>
    /// Highlight drawn over the cursor cell and stretched over the whole stroke while a selection
    /// spans several cells.
    /// </summary>
    [SerializeField] private RectTransform nowCursor;
    /// <summary>
    /// Control groups indexed by SaveData.ControllerMode: 0 for drawing by pressing cells, 1 for
    /// moving the cursor with direction buttons.
    /// </summary>
    [SerializeField] GameObject[] controllerObj;
    /// <summary>
    /// One on/off image pair per mode button, indexed by (int)inputMode - 1, so fill, batu and mark
    /// use 0, 1 and 2.
    /// </summary>
    [SerializeField] GameObject[] onObj;
    [SerializeField] GameObject[] offObj;

    /// <summary>
    /// One arrow per direction code: 0 up, 1 right, 2 down, 3 left, matching the switch in
    /// ButtonUpCheck.
    /// </summary>
    [SerializeField] GameObject[] directionObj;
    int direction = 0;
    /// <summary>
    /// Frames to wait between cursor steps while a direction is held, one entry per KeySpeed
    /// setting; larger numbers step more slowly.
    /// </summary>
    [SerializeField] int[] speedCount;
    int speedCounter = 0;

    Vector3 downPos = Vector3.zero;
    Vector3 upPos = Vector3.zero;
    /// <summary>
    /// True while a direction button is held in controller mode; ButtonUpCheck steps the cursor
    /// each frame it is set.
    /// </summary>
    bool b_DownFlg = false;

    /// <summary>
    /// Covers that disable the step-back and step-forward buttons. Initilaize and Update refresh
    /// them from moveCount, historyList and backFlg.
    /// </summary>
    [SerializeField] GameObject redo_Off;
    [SerializeField] GameObject undo_Off;
    /// <summary>
    /// One text entry per move, entry k - 1 describing move k. onemoveList collects the
    /// "new,y,x,old" groups of the move being made.
    /// </summary>
    List<string> historyList = new List<string>();
    List<string> onemoveList = new List<string>();
    /// <summary>
    /// Set by a step back and cleared by any new move, so stepping forward is offered only right
    /// after stepping back.
    /// </summary>
    bool backFlg = false;

    /// <summary>
    /// The most cells one Hint reveals.
    /// </summary>
    const int HintOpenCount = 3;
    /// <summary>
    /// Hints used on this stage; saved, restored, and sent with the statistics.
    /// </summary>
    int hintCount = 0;
    [SerializeField] GameObject hintButtonOff;

    [SerializeField] GameObject purchaseDialog;

    [SerializeField] private SaveRenderTextureToPng captureCamera;

    /// <summary>
    /// Sound names indexed by (int)inputMode for strokes; index 0 also serves as the cursor-step
    /// sound in controller mode.
    /// </summary>
    [SerializeField] string[] seStringList;

	#region JALNEDOR
	/// <summary>
	/// Statistics record created once in Start and refilled by each SendPlayStatus call.
	/// </summary>
	private JALNEDOR.PlayStatus.PlayStatus playStatus;

	/// <summary>
	/// Seconds played since this scene started, unlike timer, which includes time restored from a
	/// save.
	/// </summary>
	private float onePlayTimer;
	#endregion JALNEDOR

	// Use this for initialization
	void Start () 
	{
        LoadResultInterstitial();

		// The debug field is 1 in DebugMode and 0 otherwise; the id comes from the current user
		// and the version from the application.
		this.playStatus = new JALNEDOR.PlayStatus.PlayStatus(MainManager.User.GenerateId, (GameController.DebugMode) ? 1 : 0, Application.version);
		this.onePlayTimer = 0;
		// Counted on every scene start, including the reloads done by ResetButton and NextButton.
		SaveData.TotalPlayCount++;

		Initilaize ();
        UnityEngine.Input.multiTouchEnabled = true;

        debugObj.SetActive(DebugMode);
	}

    /// <summary>
    /// Builds the board and restores saved state, in an order that matters. ChangeController sets
    /// the control layout first. The stage size must be known before the arrays and CreateMass.
    /// massData must be filled before saved cells call SetImage on it. historyList and moveCount
    /// must both be loaded before the button covers are set.
    /// </summary>
    void Initilaize()
    {
        gameEnd = false;

        ChangeController();

        if (StageData.Instance != null)
        {
            // Stage grids are [rows, columns], so dimension 0 gives yMax and dimension 1 gives
            // xMax; a 10x15 grid gives yMax 10 and xMax 15.
            stageData = StageData.Instance.list[SaveData.DifficultLevel].stageData;
            yMax = stageData.GetLength(0);
            xMax = stageData.GetLength(1);
        }
        else
        {
            // Without StageData the board is the default 5x5 with no solution cells, so every line
            // has an empty clue.
            stageData = new int[yMax, xMax];
        }
        inputData = new int[yMax, xMax];
        massData = new Mass[yMax, xMax];
        autoData = new int[yMax, xMax];

        for (int y = 0; y < yMax; y++)
        {
            for (int x = 0; x < xMax; x++)
            {
                massData[y, x] = null;
            }
        }



        select1 = new Vector2Int(0, 0);
        select2 = new Vector2Int(0, 0);

        CreateMass();
        CreateText();

        // An empty string means no saved grid; ResetData writes one after a clear or a restart.
        string nowstage = SaveData.StageLoad(SaveData.DifficultLevel);

        if (nowstage != string.Empty)
        {
            // Rows are split on '_' and cells on ',' as Save writes them: "1,0_0,2" gives a 2x2
            // grid whose row 0 is 1,0. The saved grid must have the stage's size, since every cell
            // also indexes massData.
            string[] stagestring = nowstage.Split('_');
            int xstage = stagestring[0].Split(',').Length;
            int ystage = stagestring.Length;

            int[,] nowDataStage = new int[ystage, xstage];

            for (int y = 0; y < ystage; y++)
            {
                string[] xstring = stagestring[y].Split(',');
                for (int x = 0; x < xstring.Length; x++)
                {
                    nowDataStage[y, x] = int.Parse(xstring[x]);

                    massData[y, x].SetImage(nowDataStage[y, x]);
                }
            }
            // The parsed array replaces inputData outright. Save clears the cells flagged in
            // autoData before writing, so OptionUpdata below writes them again.
            inputData = nowDataStage;
        }
        else
        {
            for (int y = 0; y < yMax; y++)
            {
                for (int x = 0; x < xMax; x++)
                {
                    inputData[y, x] = 0;
                }
            }
        }

        // ControllerMode 1 shows the controller icon highlighted and the touch icon plain; any
        // other mode shows the reverse. Languages other than the two listed keep the scene's
        // sprites.
        if (SaveData.ControllerMode == 1)
        {
            switch (Language.NowLanguage)
            {
                case Language.LANGUAGE.Japanese:
                    conImage.sprite = conSpriteList[0];
                    touImage.sprite = touSpriteList[1];
                    break;
                case Language.LANGUAGE.English:
                    conImage.sprite = conSpriteListEN[0];
                    touImage.sprite = touSpriteListEN[1];
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (Language.NowLanguage)
            {
                case Language.LANGUAGE.Japanese:
                    conImage.sprite = conSpriteList[1];
                    touImage.sprite = touSpriteList[0];
                    break;
                case Language.LANGUAGE.English:
                    conImage.sprite = conSpriteListEN[1];
                    touImage.sprite = touSpriteListEN[0];
                    break;
                default:
                    break;
            }
        }

        // Languages other than English use the keySpeedString list.
        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                keySpeedText.text = keySpeedString[SaveData.KeySpeed];
                break;
            case Language.LANGUAGE.English:
                keySpeedText.text = keySpeedStringEn[SaveData.KeySpeed];
                break;
            default:
                keySpeedText.text = keySpeedString[SaveData.KeySpeed];
                break;
        }

        // A non-zero KeyPosition mirrors both control groups across x once here. This is the same
        // flip KeyPositionChange applies on each toggle, so the layout matches the saved setting.
        if (SaveData.KeyPosition != 0)
        {
            cursolConObj.transform.localPosition = new Vector3(cursolConObj.transform.localPosition.x * -1f,
                                                                cursolConObj.transform.localPosition.y,
                                                                cursolConObj.transform.localPosition.z);
            ButtonConObj.transform.localPosition = new Vector3(ButtonConObj.transform.localPosition.x * -1f,
                                                                ButtonConObj.transform.localPosition.y,
                                                               ButtonConObj.transform.localPosition.z);
        }

        // Languages other than English use the keyPosString list, as with the speed text.
        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                keyPosText.text = keyPosString[SaveData.KeyPosition];
                break;
            case Language.LANGUAGE.English:
                keyPosText.text = keyPosStringEn[SaveData.KeyPosition];
                break;
            default:
                keyPosText.text = keyPosString[SaveData.KeyPosition];
                break;
        }

        historyList = new List<string>();
        string history = SaveData.PreHistoryLoad(SaveData.DifficultLevel);
        // Only the last piece is skipped: Save ends every entry with "_", which leaves a trailing
        // empty piece. A move that changed no cell stores an empty entry, kept so the entries stay
        // in step with moveCount.
        if (history != string.Empty)
        {
            string[] nowHistoryList = history.Split('_');
            historyList = new List<string>();
            for (int i = 0; i < nowHistoryList.Length; i++)
            {
                if (i < nowHistoryList.Length - 1)
                {
                    historyList.Add(nowHistoryList[i]);
                }
            }
        }

        // A saved value of 0 leaves the fresh default, so a stored 0 and no save behave the same
        // for time, moves and hints.
        timer = 0;
        int nowTime = SaveData.PreTimeSaveLoad(SaveData.DifficultLevel);
        if (nowTime != 0)
        {
            timer = nowTime;
        }

        moveCount = 0;
        int nowMoveCount = SaveData.PreMoveCountLoad(SaveData.DifficultLevel);
        if (nowMoveCount != 0)
        {
            moveCount = nowMoveCount;
        }

        hintCount = 0;
        int nowHintCount = SaveData.PreHintSaveLoad(SaveData.DifficultLevel);
        if (nowHintCount != 0)
        {
            hintCount = nowHintCount;
        }
        // A hint costs 10 coins; with fewer, the disabled cover is shown from the start.
        if (SaveData.Coin - 10 < 0)
        {
            hintButtonOff.SetActive(true);
        }

        // CameBack is set to 1 by Save and to 0 by ResetData. So resuming a saved stage does not
        // count as a new challenge, while a fresh start or a start after a reset does.
        if(SaveData.CameBackLoad(SaveData.DifficultLevel) == 0)
        {
            SaveData.ChallengeCountRecord(SaveData.DifficultLevel, SaveData.ChallengeCountLoad(SaveData.DifficultLevel) + 1);
        }

        if (SaveData.DrakNum == 1)
        {
            DrakText();
        }

        // Rebuilds auto cells, clue colours and error flags for the loaded grid before play
        // begins.
        OptionUpdata();

        // The same cover rule Update applies each frame, applied here so the first frame already
        // shows it. backFlg is false after loading, so stepping forward stays disabled until a
        // step back is made.
        if (moveCount == 0)
        {
            redo_Off.SetActive(true);
        }
        else
        {
            redo_Off.SetActive(false);
        }
        if (historyList.Count <= moveCount || !backFlg)
        {
            undo_Off.SetActive(true);
        }
        else
        {
            undo_Off.SetActive(false);
        }
    }

    /// <summary>
    /// Lays out one Mass per cell, centred on massParent, then one outline per full 5x5 block. The
    /// cell size divides the parent evenly: a 500x500 parent with a 10x10 stage gives 50x50 cells.
    /// </summary>
    void CreateMass()
    {
        Vector2 parentSize = massParent.sizeDelta;

        Vector2 massSize = new Vector2(parentSize.x / xMax, parentSize.y / yMax);

        massRect.sizeDelta = massSize;

        // Centre of the top-left cell relative to the parent's centre: half the grid left and up,
        // then half a cell back. With xMax 10 and 50-wide cells, x = -250 + 25 = -225.
        Vector3 firstPosin = new Vector3(xMax * 0.5f * -massSize.x - -massSize.x * 0.5f, yMax * 0.5f * massSize.y - massSize.y * 0.5f, 0);

        for (int y = 0; y < yMax; y++)
        {
            for (int x = 0; x < xMax; x++)
            {
                Mass massClone = Instantiate(mass);

                massClone.transform.SetParent(massParent);
                massClone.SetInfo(this, x, y);
                // Rows go downward, so y is negated; cell (x, y) sits x cell widths right of and y
                // cell heights below firstPosin.
                massClone.transform.localPosition = firstPosin + new Vector3(massSize.x * x, massSize.y * -y, 0);
                massClone.transform.localScale = mass.transform.localScale;
                massClone.transform.gameObject.SetActive(true);

                // Stored [y, x] so massData lines up with inputData and stageData.
                massData[y, x] = massClone;
            }
        }

        // Each outline spans five cells in each direction. (int)(xMax / 5f) truncates, so a
        // 12-wide stage gets 2 outline columns, placed with the same centring rule using the block
        // count.
        Vector2 massFiveSize = massSize * 5;
        firstPosin = new Vector3((int)(xMax / 5f) * 0.5f * -massFiveSize.x - -massFiveSize.x * 0.5f, (int)(yMax / 5f) * 0.5f * massFiveSize.y - massFiveSize.y * 0.5f, 0);

        massfiveParent.sizeDelta = massFiveSize;

        for (int y = 0; y < (int)(yMax / 5f); y++)
        {
            for (int x = 0; x < (int)(xMax / 5f); x++)
            {
                GameObject massFiveClone = Instantiate(massfiveParent.gameObject);

                massFiveClone.transform.SetParent(massParent);
                massFiveClone.transform.localPosition = firstPosin + new Vector3(massFiveSize.x * x, massFiveSize.y * -y, 0);
                massFiveClone.transform.localScale = massfiveParent.localScale;
                massFiveClone.transform.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds one clue label per column and per row from the runs in stageData. Every label gets
    /// the same maxLength, the most runs found in any line of either direction, so all labels are
    /// laid out for the longest clue list.
    /// </summary>
    void CreateText()
    {
        Vector2 parentSize = massParent.sizeDelta;

        Vector2 massSize = new Vector2(parentSize.x / xMax, parentSize.y / yMax);

        // Taken before xNumRect is resized, so this is the template's original width measured in
        // cells; every label receives this same factor.
        float tmpF = xNumRect.sizeDelta.x / massSize.x;

        xNumRect.sizeDelta = new Vector2(massSize.x, xNumRect.sizeDelta.y);
        yNumRect.sizeDelta = new Vector2(yNumRect.sizeDelta.x, massSize.y);

        // The first two passes only find maxLength. A line's clue is its runs of non-zero cells in
        // order: column 1,1,0,1,0 gives [2, 1], and an all-empty line gives an empty list.
        int maxLength = 0;

        for (int x = 0; x < xMax; x++)
        {
            List<int> numList = new List<int>();
            int num = 0;
            for (int y = 0; y < yMax; y++)
            {
                if (stageData[y, x] != 0)
                {
                    num++;
                }
                else
                {
                    if (num != 0)
                    {
                        numList.Add(num);
                    }
                    num = 0;
                }
            }
            // A run that reaches the last cell has no following 0 to close it, so it is added
            // here.
            if (num != 0) numList.Add(num);

            if (maxLength < numList.Count)
            {
                maxLength = numList.Count;
            }
        }

        for (int y = 0; y < yMax; y++)
        {
            List<int> numList = new List<int>();
            int num = 0;
            for (int x = 0; x < xMax; x++)
            {
                if (stageData[y, x] != 0)
                {
                    num++;
                }
                else
                {
                    if (num != 0)
                    {
                        numList.Add(num);
                    }
                    num = 0;
                }
            }
            if (num != 0) numList.Add(num);

            if (maxLength < numList.Count)
            {
                maxLength = numList.Count;
            }
        }

        // Same run count again, now creating each column label placed x cell widths from
        // xNumParent's origin.
        for (int x = 0; x < xMax; x++)
        {
            List<int> numList = new List<int>();
            int num = 0;

            for (int y = 0; y < yMax; y++)
            {
                if (stageData[y, x] != 0)
                {
                    num++;
                }
                else
                {
                    if (num != 0)
                    {
                        numList.Add(num);
                    }
                    num = 0;
                }
            }
            if (num != 0) numList.Add(num);

            NumberText numberTextClone = Instantiate(xNum);

            numberTextClone.transform.SetParent(xNumParent);
            numberTextClone.SetInfo(numList.ToArray(), maxLength, tmpF);
            numberTextClone.transform.localPosition = new Vector3(massSize.x * x, 0, 0);
            numberTextClone.transform.localScale = xNum.transform.localScale;
            numberTextClone.transform.gameObject.SetActive(true);

            xNumberTextList.Add(numberTextClone);
        }

        // Row labels step down one cell height per row from yNumParent's origin.
        for (int y = 0; y < yMax; y++)
        {
            List<int> numList = new List<int>();
            int num = 0;
            for (int x = 0; x < xMax; x++)
            {
                if (stageData[y, x] != 0)
                {
                    num++;
                }
                else
                {
                    if (num != 0)
                    {
                        numList.Add(num);
                    }
                    num = 0;
                }
            }
            if (num != 0) numList.Add(num);

            NumberText numberTextClone = Instantiate(yNum);

            numberTextClone.transform.SetParent(yNumParent);
            numberTextClone.SetInfo(numList.ToArray(), maxLength, tmpF);
            numberTextClone.transform.localPosition = new Vector3(0, massSize.y * -y, 0);
            numberTextClone.transform.localScale = yNum.transform.localScale;
            numberTextClone.transform.gameObject.SetActive(true);

            yNumberTextList.Add(numberTextClone);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        base.Update();
        if (!gameEnd)
        {
            if (!pauseFlg)
            {
                timer += Time.deltaTime;

				onePlayTimer += Time.deltaTime;
			}
			NowCursorPos();

            if (SaveData.ControllerMode == 1)
            {
                ButtonUpCheck();
            }
            if (moveCount == 0)
            {
                redo_Off.SetActive(true);
            }
            else
            {
                redo_Off.SetActive(false);
            }
            if (historyList.Count <= moveCount || !backFlg)
            {
                undo_Off.SetActive(true);
            }
            else
            {
                undo_Off.SetActive(false);
            }
        }
	}

    /// <summary>
    /// The grid counts as solved when every solution cell holds 1 and no empty solution cell holds
    /// 1. Values 2 and 3 on empty cells are allowed, but any value other than 1 on a solution cell
    /// fails. For solution row 1,0, input 1,2 clears, while 1,1 and 3,0 do not.
    /// </summary>
    void ClearChack()
    {
        bool clear = true;

        for (int y = 0; y < yMax; y++)
        {
            for (int x = 0; x < xMax; x++)
            {
                if (stageData[y, x] == 1)
                {
                    if (stageData[y, x] != inputData[y, x])
                    {
                        clear = false;
                    }
                }
                if (stageData[y, x] == 0)
                {
                    if (inputData[y, x] == 1)
                    {
                        clear = false;
                    }
                }
            }
        }
        if (clear)
        {
            Clear();
        }
    }

    /// <summary>
    /// Ends the game. It counts the clear, wipes the resume records and stores the solution as the
    /// new stage text. It then fills the result dialog with the theme, the time, the next-or-last
    /// button and a drawing of the solution, and sends statistics.
    /// </summary>
    void Clear()
    {
        gameEnd = true;

		SaveData.TotalClearCount++;

        // Empties the per-stage save, so returning to this stage starts blank and counts as a new
        // challenge.
        ResetData();

        // Reads the solution straight from StageData, which must be present when a clear happens.
        int[,] nowStageData = StageData.Instance.list[SaveData.DifficultLevel].stageData;

        int y = nowStageData.GetLength(0);
        int x = nowStageData.GetLength(1);

        // Same row and cell text format as Save, e.g. "1,0_0,1".
        string massString = string.Empty;

        for (int i = 0; i < y ; i++)
        {
            for (int j = 0; j < x - 1; j++)
            {
                massString = massString + nowStageData[i, j].ToString() + ",";
            }
            massString = massString + nowStageData[i, x - 1].ToString();

            if (i < y - 1)
            {
                massString = massString + "_";
            }
        }
        SaveData.NewStage = massString;

        resultDialog.SetActive(true);
        resultText.text = StageData.Instance.list[SaveData.DifficultLevel].theme;

        // mm:ss with two digits each, built digit by digit. timer 754.3 gives minute 12 and second
        // 34, shown as "12:34". Sixty minutes or more shows "59:59".
        float result_minute = Mathf.Floor(timer / 60.0f);
        float result_sec = Mathf.Floor(timer % 60.0f);
        if (result_minute < 60f)
        {
	        resultTimeText.text = string.Empty + Mathf.Floor(result_minute / 10.0f) % 10 + result_minute % 10 + ":" + Mathf.Floor(result_sec / 10.0f) % 10 + result_sec % 10;
        }
        else
        {
	        resultTimeText.text = "59:59";
        }

        SaveData.ClearRecord(SaveData.DifficultLevel, 1);

        // Compares the current stage with the last entry of its genre's list.
        List<StageDataClass> nowStageDataList = StageData.Instance.GetGenreList(StageData.Instance.list[SaveData.DifficultLevel].categoryID);

        if (nowStageDataList[nowStageDataList.Count - 1] == StageData.Instance.list[SaveData.DifficultLevel])
        {
            buttons[1].SetActive(true);
            buttons[0].SetActive(false);              
        }
        else
        {
            buttons[0].SetActive(true);
            buttons[1].SetActive(false);
        }

        Vector2 parentSize = resultMassParent.sizeDelta;

        // Same centring layout as CreateMass, into the result area. massRect takes the result cell
        // size, and NowCursorPos no longer reads it because Update skips it once gameEnd is set.
        Vector2 massSize = new Vector2(parentSize.x / x, parentSize.y / y);

        massRect.sizeDelta = massSize;

        Vector3 firstPosin = new Vector3(x * 0.5f * -massSize.x - -massSize.x * 0.5f, y * 0.5f * massSize.y - massSize.y * 0.5f, 0);

        for (int i = 0; i < y; i++)
        {
            for (int j = 0; j < x; j++)
            {
                Mass massClone = Instantiate(mass);

                massClone.transform.SetParent(resultMassParent);
                massClone.SetInfo(this, j, i);
                massClone.transform.localPosition = firstPosin + new Vector3(massSize.x * j, massSize.y * -i, 0);
                massClone.transform.localScale = mass.transform.localScale;
                massClone.transform.gameObject.SetActive(true);

                // Only solution cells get an image; DeleteBaseImage is applied to every result
                // cell.
                if (stageData[i, j] == 1)
                {
                    massClone.SetImage(1);
                }
                massClone.DeleteBaseImage();
            }
        }
		// Result 0 marks a clear in the statistics; Save sends 1.
		SendPlayStatus(0);

        // The callback handed to ShowResultInterstitial calls RateCheck(0).
        ShowResultInterstitial(() => RateCheck(0));
    }

	/// <summary>
	/// Fills the statistics record from the current grids and sends it unless DataNotSend is set.
	/// result is 0 when called from Clear and 1 when called from Save.
	/// </summary>
	private void SendPlayStatus(int result)
	{

		int pausei_num = 0;
		int perfection_num = 0;
		int clear_num = 0;
		int hanbetu = 0;
		// pausei_num counts filled input cells, clear_num solution cells, perfection_num solution
		// cells that are filled, and hanbetu filled cells outside the solution.
		for (int i = 0; i < yMax; i++)
		{
			for (int j = 0; j < xMax; j++)
			{
				if (inputData[i, j] == 1)
				{
					pausei_num++;
				}
				if (stageData[i, j] == 1)
				{
					clear_num++;
				}
				if ((stageData[i,j] == 1)&&(inputData[i,j]== stageData[i,j]))
				{
					perfection_num++;
				}
				if ((stageData[i, j] == 0) && (inputData[i, j] == 1))
				{
					hanbetu++;
				}
			}
		}
		// Percentage of solution cells filled, truncated: 9 of 12 gives 75.
		perfection_num = (int)  (((float)perfection_num / clear_num) * 100f);

		this.playStatus.stage_level = SaveData.DifficultLevel;
		// play_time is assigned twice. The later value, this session's onePlayTimer, is the one
		// sent, while play_time_all carries the accumulated timer.
		this.playStatus.play_time = (int) timer;
		this.playStatus.result = result;
		this.playStatus.size = StageData.Instance.list[SaveData.DifficultLevel].sizeID;
		this.playStatus.paint_block_num = pausei_num;
		this.playStatus.play_time = (int) this.onePlayTimer;
		this.playStatus.play_time_all = (int) timer;
		this.playStatus.hint = hintCount;
		this.playStatus.perfection = perfection_num;
		this.playStatus.miss_count = hanbetu;
		this.playStatus.play_count = SaveData.ChallengeCountLoad(SaveData.DifficultLevel);
		this.playStatus.ui_select = SaveData.ControllerMode;
		if (DataNotSend==false) {
			// Every field of the record is passed in order, with the last two arguments null.
			PlayStatusManager.Send(this.playStatus.generate_id, this.playStatus.stage_level, this.playStatus.result, this.playStatus.size, this.playStatus.paint_block_num, this.playStatus.play_time, this.playStatus.play_time_all, this.playStatus.hint, this.playStatus.perfection, this.playStatus.miss_count, this.playStatus.play_count, this.playStatus.ui_select, this.playStatus.debug, this.playStatus.app_ver, null, null);
		}
	}

    /// <summary>
    /// Turns the current selection into one move. A single cell toggles: it becomes 0 if it already
    /// holds inputMode, otherwise inputMode. A longer selection becomes a straight line along
    /// select1's row or column, chosen by the larger distance, with a tie going vertical. Either
    /// way DrawEnd records the move.
    /// </summary>
    void MassDraw()
    {
        // Cleared so the entry DrawEnd builds holds only this move's changes plus the cells the
        // option passes write.
        onemoveList.Clear();

        if (select1.x == select2.x && select1.y == select2.y)
        {
            if (inputData[select1.y,select1.x] == (int)inputMode)
            {
                MassDataInput(select1.y, select1.x, 0);
            }
            else
            {
                MassDataInput(select1.y, select1.x, (int)inputMode);
            }
            DrawEnd();
            return;
        }

        // Example: select1 (2,3) and select2 (5,4) give distances 3 and 1, so the stroke runs
        // along row 3 from x 2 to 5 and select2's row is ignored.
        int cursorSizeX = select1.x - select2.x;
        if (cursorSizeX < 0) cursorSizeX = cursorSizeX * -1;

        int cursorSizeY = select1.y - select2.y;
        if (cursorSizeY < 0) cursorSizeY = cursorSizeY * -1;

        if (cursorSizeX > cursorSizeY)
        {
            if (select1.x > select2.x)
            {
                // Any cell in the line that is not already the mode means the stroke paints.
                bool paint = false;
                for (int x = select1.x; x >= select2.x; x--)
                {
                    if (inputData[select1.y, x] != (int)inputMode)
                    {
                        paint = true;
                    }
                }

                // Painting only writes into 0 cells, so other marks in the line stay. If every
                // cell already holds the mode, the whole line is cleared to 0 instead. In fill
                // mode a row of 1,0,2 becomes 1,1,2, and a row of 1,1,1 becomes 0,0,0.
                for (int x = select1.x; x >= select2.x; x--)
                {
                    if (!paint)
                    {
                        MassDataInput(select1.y, x, 0);
                    }
                    else
                    {
                        if (inputData[select1.y, x] == 0)
                        {
                            MassDataInput(select1.y, x, (int)inputMode);
                        }
                    }
                }
            }
            else
            {
                // Same paint-or-clear rule as the leftward case, walking right from select1 to
                // select2.
                bool paint = false;
                for (int x = select1.x; x <= select2.x; x++)
                {
                    if (inputData[select1.y, x] != (int)inputMode)
                    {
                        paint = true;
                    }
                }

                for (int x = select1.x; x <= select2.x; x++)
                {
                    if (!paint)
                    {
                        MassDataInput(select1.y, x, 0);
                    }
                    else
                    {
                        if (inputData[select1.y, x] == 0)
                        {
                            MassDataInput(select1.y, x, (int)inputMode);
                        }
                    }
                }
            }
        }
        else
        {
            // Vertical strokes use the same paint-or-clear rule along select1's column, walking
            // toward select2's row.
            if (select1.y > select2.y)
            {
                bool paint = false;
                for (int y = select1.y; y >= select2.y; y--)
                {
                    if (inputData[y, select1.x] != (int)inputMode)
                    {
                        paint = true;
                    }
                }

                for (int y = select1.y; y >= select2.y; y--)
                {
                    if (!paint)
                    {
                        MassDataInput(y, select1.x, 0);
                    }
                    else
                    {
                        if (inputData[y, select1.x] == 0)
                        {
                            MassDataInput(y, select1.x, (int)inputMode);
                        }
                    }
                }
            }
            else
            {
                bool paint = false;
                for (int y = select1.y; y <= select2.y; y++)
                {
                    if (inputData[y, select1.x] != (int)inputMode)
                    {
                        paint = true;
                    }
                }

                for (int y = select1.y; y <= select2.y; y++)
                {
                    if (!paint)
                    {
                        MassDataInput(y, select1.x, 0);
                    }
                    else
                    {
                        if (inputData[y, select1.x] == 0)
                        {
                            MassDataInput(y, select1.x, (int)inputMode);
                        }
                    }
                }
            }
        }

        DrawEnd();
    }

    /// <summary>
    /// Finishes every move. OptionUpdata runs first, so the cells the option passes write also go
    /// through MassDataInput and become part of this move's entry. The sound is chosen by
    /// inputMode.
    /// </summary>
    void DrawEnd()
    {
        OptionUpdata();

        SoundManager.PlaySe(seStringList[(int)inputMode]);

        backFlg = false;
        // moveCount now includes this move, so its entry belongs at index moveCount - 1.
        moveCount++;

        // Groups are joined with ','. Filling two cells in row 2 gives "1,2,3,0,1,2,4,0", which
        // Redo and Undo read back four fields at a time.
        string moveString = string.Empty;
        int num = 0;
        foreach(string str in onemoveList)
        {
            if(num == 0)
            {
                moveString = moveString + str;
            }
            else
            {
                moveString = moveString + "," + str;
            }
            num++;
        }

        // After a step back, a new move overwrites the entry at its slot rather than appending,
        // and the later entries are cut.
        if (historyList.Count < moveCount)
        {
            historyList.Add(moveString);
        }
        else
        {
            historyList[moveCount - 1] = moveString;
        }
        // Drops every entry after this move. When appending, Count equals moveCount and nothing is
        // removed.
        historyList.RemoveRange(moveCount, historyList.Count - moveCount);

        // The cursor moves to the stroke's end, so in controller mode the next push acts there.
        select1 = select2;
        // Runs after every stroke and every hint, so any of them can end the game.
        ClearChack();
    }

    /// <summary>
    /// Records a change as "new,y,x,old" in onemoveList before applying it. Writing a value the
    /// cell already holds records and changes nothing.
    /// </summary>
    void MassDataInput(int y,int x, int num)
    {
        if (inputData[y, x] != num)
        {
            onemoveList.Add(num.ToString() + "," + y.ToString() + "," + x.ToString() + "," + inputData[y, x].ToString());
            MassInput(y, x, num);
        }
    }

    /// <summary>
    /// Writes image and data together without touching history. ResetAutoData, ResetX and ResetY
    /// use it, so their reverts never enter an entry.
    /// </summary>
    void MassInput(int y,int x, int num)
    {
        massData[y, x].SetImage(num);
        inputData[y, x] = num;
    }

    /// <summary>
    /// Places the highlight and the two guide bars every frame. sizeDelta is reset to one cell
    /// first, so the stretches below multiply from one cell rather than growing frame after frame.
    /// </summary>
    void NowCursorPos()
    {
        Vector2 massSize = massRect.sizeDelta;
        // Top-left corner of the grid relative to its centre, without CreateMass's half-cell term;
        // cell (x, y) is placed x widths right and y heights down from it.
        Vector3 firstPosin = new Vector3(xMax * 0.5f * -massSize.x, yMax * 0.5f * massSize.y, 0);
        nowCursor.localPosition = firstPosin + new Vector3(massSize.x * select1.x, massSize.y * -select1.y, 0);
        nowCursor.gameObject.SetActive(true);
        nowCursor.sizeDelta = massSize;
        nowCursor.SetAsLastSibling();

        guadeCursorXRect.sizeDelta = new Vector2(guadeCursorXRect.sizeDelta.x, massSize.y);
        guadeCursorYRect.sizeDelta = new Vector2(massSize.x, guadeCursorYRect.sizeDelta.y);

        guadeCursorXRect.localPosition = new Vector3(guadeCursorXRect.localPosition.x, nowCursor.localPosition.y, guadeCursorXRect.localPosition.z);
        guadeCursorYRect.localPosition = new Vector3(nowCursor.localPosition.x, guadeCursorYRect.localPosition.y, guadeCursorYRect.localPosition.z);

        // A single-cell selection keeps the one-cell highlight and guides.
        if (select1.x == select2.x && select1.y == select2.y)
        { return; }

        int cursorSizeX = select1.x - select2.x;
        if (cursorSizeX < 0) cursorSizeX = cursorSizeX * -1;

        int cursorSizeY = select1.y - select2.y;
        if (cursorSizeY < 0) cursorSizeY = cursorSizeY * -1;

        // Same axis rule and tie-break as MassDraw, so the highlight covers the cells the stroke
        // will touch.
        if (cursorSizeX > cursorSizeY)
        {
            // Dragging left, the highlight starts at select2's column, cursorSizeX cells left of
            // select1, and spans cursorSizeX + 1 cells, so (5,2) to (2,2) covers columns 2 to 5.
            // The guides follow the highlight's new position.
            if (select1.x > select2.x)
            {
                nowCursor.sizeDelta = new Vector2(nowCursor.sizeDelta.x * (cursorSizeX + 1), nowCursor.sizeDelta.y);
                nowCursor.localPosition = firstPosin + new Vector3(massSize.x * select1.x - massSize.x * cursorSizeX, massSize.y * -select1.y, 0);

                guadeCursorXRect.localPosition = new Vector3(guadeCursorXRect.localPosition.x, nowCursor.localPosition.y, guadeCursorXRect.localPosition.z);
                guadeCursorYRect.localPosition = new Vector3(nowCursor.localPosition.x, guadeCursorYRect.localPosition.y, guadeCursorYRect.localPosition.z);
            }
            else
            {
                // Dragging right, the highlight stays at select1 and widens to the right, while
                // the guides jump to the far end cell.
                nowCursor.sizeDelta = new Vector2(nowCursor.sizeDelta.x * (cursorSizeX + 1), nowCursor.sizeDelta.y);
                Vector3 endPosition = firstPosin + new Vector3(massSize.x * select1.x + massSize.x * cursorSizeX, massSize.y * -select1.y, 0);

                guadeCursorXRect.localPosition = new Vector3(guadeCursorXRect.localPosition.x, endPosition.y, guadeCursorXRect.localPosition.z);
                guadeCursorYRect.localPosition = new Vector3(endPosition.x, guadeCursorYRect.localPosition.y, guadeCursorYRect.localPosition.z);
            }
        }
        else
        {
            if (select1.y > select2.y)
            {
                // Dragging up moves the highlight origin up by cursorSizeY cells, so it covers
                // select2's row through select1's.
                nowCursor.sizeDelta = new Vector2(nowCursor.sizeDelta.x, nowCursor.sizeDelta.y * (cursorSizeY + 1));
                nowCursor.localPosition = firstPosin + new Vector3(massSize.x * select1.x, massSize.y * -select1.y + massSize.y * cursorSizeY, 0);

                guadeCursorXRect.localPosition = new Vector3(guadeCursorXRect.localPosition.x, nowCursor.localPosition.y, guadeCursorXRect.localPosition.z);
                guadeCursorYRect.localPosition = new Vector3(nowCursor.localPosition.x, guadeCursorYRect.localPosition.y, guadeCursorYRect.localPosition.z);
            }
            else
            {
                // Dragging down, the highlight stays at select1 and grows downward, and the guides
                // go to the far end cell.
                nowCursor.sizeDelta = new Vector2(nowCursor.sizeDelta.x, nowCursor.sizeDelta.y * (cursorSizeY + 1));
                Vector3 endPosition = firstPosin + new Vector3(massSize.x * select1.x, massSize.y * -select1.y - massSize.y * cursorSizeY, 0);

                guadeCursorXRect.localPosition = new Vector3(guadeCursorXRect.localPosition.x, endPosition.y, guadeCursorXRect.localPosition.z);
                guadeCursorYRect.localPosition = new Vector3(endPosition.x, guadeCursorYRect.localPosition.y, guadeCursorYRect.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Touch mode only: starts a stroke at the pressed cell with both ends on it.
    /// </summary>
    public void ButtonDown(int x, int y)
    {
        if (SaveData.ControllerMode != 0) return;

        buttonDownFlg = true;
        select1 = new Vector2Int(x, y);
        select2 = new Vector2Int(x, y);

        downPositin = Input.mousePosition;
    }

    /// <summary>
    /// Touch mode only: while a press is held, the entered cell becomes the stroke's end. The
    /// mode's sound plays when the end moves to a new cell on the same row as before for a mostly
    /// horizontal stroke, or the same column for a mostly vertical one. The two direction branches
    /// in each case do the same thing.
    /// </summary>
    public void ButtonEnter(int x, int y)
    {
        if (SaveData.ControllerMode != 0) return;

        if (buttonDownFlg)
        {
            Vector2Int temp = select2;

            select2 = new Vector2Int(x, y);

            if (select1.x != select2.x || select1.y != select2.y)
            {
                if (temp != new Vector2Int(x, y))
                {
                    int cursorSizeX = select1.x - select2.x;
                    if (cursorSizeX < 0) cursorSizeX = cursorSizeX * -1;

                    int cursorSizeY = select1.y - select2.y;
                    if (cursorSizeY < 0) cursorSizeY = cursorSizeY * -1;

                    if (cursorSizeX > cursorSizeY)
                    {
                        if (temp.y == select2.y)
                        {

                            if (select1.x > select2.x)
                            {
                                if (SaveData.ControllerMode == 0)
                                {
                                    SoundManager.PlaySe(seStringList[(int)inputMode]);
                                }

                                return;
                            }
                            else
                            {
                                if (SaveData.ControllerMode == 0)
                                {
                                    SoundManager.PlaySe(seStringList[(int)inputMode]);
                                }

                                return;
                            }
                        }
                    }
                    else
                    {
                        if (temp.x == select2.x)
                        {
                            if (select1.y > select2.y)
                            {
                                if (SaveData.ControllerMode == 0)
                                {
                                    SoundManager.PlaySe(seStringList[(int)inputMode]);
                                }

                                return;
                            }
                            else
                            {
                                if (SaveData.ControllerMode == 0)
                                {
                                    SoundManager.PlaySe(seStringList[(int)inputMode]);
                                }

                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Touch mode only, and acts only on the frame the mouse button is released. Without a
    /// preceding press on a cell, the selection resets to (0,0); otherwise the held stroke is
    /// drawn.
    /// </summary>
    public void ButtonUp()
    {
        if (SaveData.ControllerMode != 0) return;

        if (Input.GetMouseButtonUp(0))
        {
            upPositin = Input.mousePosition;

            if (!buttonDownFlg)
            {
                downPositin = Vector3.zero;
                upPositin = Vector3.zero;

                buttonDownFlg = false;

                select1 = new Vector2Int(0, 0);
                select2 = new Vector2Int(0, 0);

                return;
            }

            buttonDownFlg = false;

            MassDraw();
        }
    }

    /// <summary>
    /// The three mode buttons only set inputMode and refresh the on/off images; a stroke in
    /// progress is drawn later with whatever mode is current.
    /// </summary>
    public void FillButton()
    {
        if (inputMode != IconType.fill)
        {
            inputMode = IconType.fill;
        }

        ChangeButtonSprite();
    }
    public void BatuButton()
    {
        if (inputMode != IconType.batu)
        {
            inputMode = IconType.batu;
        }

        ChangeButtonSprite();
    }
    public void MarkButton()
    {
        if (inputMode != IconType.mark)
        {
            inputMode = IconType.mark;
        }

        ChangeButtonSprite();
    }

	/// <summary>
	/// Turns every button off, then the current mode's pair on. inputMode - 1 maps fill, batu and
	/// mark to 0, 1 and 2.
	/// </summary>
	private void ChangeButtonSprite()
	{
	    foreach (GameObject obj in onObj)
	    {
	        obj.SetActive(false);
	    }
	    foreach (GameObject obj in offObj)
	    {
	        obj.SetActive(true);
	    }
	    offObj[(int)inputMode - 1].SetActive(false);
	    onObj[(int)inputMode - 1].SetActive(true);
	}

    /// <summary>
    /// Controller mode only: shows the arrow for the held direction and hides the rest.
    /// </summary>
    void ChangeCursorSprite()
    {
        if (SaveData.ControllerMode == 0) return;

        foreach (GameObject obj in directionObj)
        {
            obj.SetActive(false);
        }

        directionObj[direction].SetActive(true);

    }

    /// <summary>
    /// Controller mode only: starts holding a direction. speedCounter starts at the threshold, so
    /// the first ButtonController call already steps. With a threshold of 10 the cursor then moves
    /// every 11 frames, because the counter must pass 10 again after resetting to 0.
    /// </summary>
    public void ButtonPointerDown(int direction)
    {
        if (SaveData.ControllerMode == 0) return;

        b_DownFlg = true;
        this.direction = direction;

        // Collapses any selection, so a later push acts on one cell.
        select2 = select1;
        speedCounter = speedCount[SaveData.KeySpeed];

        downPos = Input.mousePosition;
    }

    /// <summary>
    /// Polled each frame from Update in controller mode. While a direction is held it steps the
    /// cursor, and any mouse-button release ends the hold.
    /// </summary>
    public void ButtonUpCheck()
    {
        if (SaveData.ControllerMode == 0) return;

        if (b_DownFlg)
        {
            ChangeCursorSprite();

            switch (direction)
            {
                case 0:
                    ButtonControllerUp();
                    break;
                case 1:
                    ButtonControllerRight();
                    break;
                case 2:
                    ButtonControllerDown();
                    break;
                case 3:
                    ButtonControllerLeft();
                    break;

                default:
                    break;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            ButtonPointerUp();
        }
    }

    /// <summary>
    /// Hides every arrow and clears b_DownFlg; reached through ButtonUpCheck on any mouse release
    /// as well as directly.
    /// </summary>
    public void ButtonPointerUp()
    {
        upPos = Input.mousePosition;

        foreach (GameObject obj in directionObj)
        {
            obj.SetActive(false);
        }

        if (!b_DownFlg)
        {
            downPos = Vector3.zero;
            upPos = Vector3.zero;

            b_DownFlg = false;

            return;
        }

        b_DownFlg = false;
    }

    /// <summary>
    /// In controller mode every cursor step sets select2 to select1, so this toggles the one cell
    /// under the cursor.
    /// </summary>
    public void ButtonControllerPush()
    {
        MassDraw();
    }

    /// <summary>
    /// Value at the cursor cell; select1 is (x, y) while inputData is [y, x].
    /// </summary>
    public int GetCarsolNum()
    {
        return inputData[select1.y, select1.x];
    }

    /// <summary>
    /// Each mover counts frames and steps once the count passes the KeySpeed threshold, wrapping to
    /// the opposite edge: up from row 0 lands on row yMax - 1.
    /// </summary>
    public void ButtonControllerUp()
    {
        speedCounter++;

        if (speedCounter > speedCount[SaveData.KeySpeed])
        {
            speedCounter = 0;

            select1.y--;

            if (select1.y < 0)
            {
                select1.y = yMax - 1;
            }

            // Keeps the selection to one cell so a push toggles only the cursor cell.
            select2 = select1;

            SoundManager.PlaySe(seStringList[0]);
        }
    }

    public void ButtonControllerRight()
    {
        speedCounter++;

        if (speedCounter > speedCount[SaveData.KeySpeed])
        {
            speedCounter = 0;

            // Right past the last column wraps to column 0.
            select1.x++;

            if (select1.x >= xMax)
            {
                select1.x = 0;
            }

            select2 = select1;

            SoundManager.PlaySe(seStringList[0]);
        }
    }

    public void ButtonControllerDown()
    {
        speedCounter++;

        if (speedCounter > speedCount[SaveData.KeySpeed])
        {
            speedCounter = 0;

            // Down past the last row wraps to row 0.
            select1.y++;

            if (select1.y >= yMax)
            {
                select1.y = 0;
            }

            select2 = select1;

            SoundManager.PlaySe(seStringList[0]);
        }
    }

    public void ButtonControllerLeft()
    {
        speedCounter++;

        if(speedCounter > speedCount[SaveData.KeySpeed])
        {
            speedCounter = 0;

            // Left past column 0 wraps to column xMax - 1.
            select1.x--;

            if (select1.x < 0)
            {
                select1.x = xMax - 1;
            }

            select2 = select1;

            SoundManager.PlaySe(seStringList[0]);
        }
    }

    /// <summary>
    /// Collapses the selection and shows only the control group for SaveData.ControllerMode, which
    /// must be 0 or 1 to index controllerObj.
    /// </summary>
    void ChangeController()
    {
        select2 = select1;

        foreach (var obj in controllerObj)
        {
            obj.SetActive(false);
        }

        controllerObj[SaveData.ControllerMode].SetActive(true);
        ChangeButtonSprite();
    }

    /// <summary>
    /// Switches to controller mode, stores it in SaveData, and shows the controller-mode icon pair,
    /// the reverse of the pair TouchChange shows.
    /// </summary>
    public void ControllerChange()
    {
        SaveData.ControllerMode = 1;

        ChangeController();

        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                conImage.sprite = conSpriteList[0];
                touImage.sprite = touSpriteList[1];
                break;
            case Language.LANGUAGE.English:
                conImage.sprite = conSpriteListEN[0];
                touImage.sprite = touSpriteListEN[1];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switches to touch mode, stores it in SaveData, and swaps the mode icons back.
    /// </summary>
    public void TouchChange()
    {
        SaveData.ControllerMode = 0;

        ChangeController();

        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                conImage.sprite = conSpriteList[1];
                touImage.sprite = touSpriteList[0];
                break;
            case Language.LANGUAGE.English:
                conImage.sprite = conSpriteListEN[1];
                touImage.sprite = touSpriteListEN[0];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Cycles KeySpeed through the speedCount entries, wrapping to 0: with 3 entries, 2 goes to 0.
    /// </summary>
    public void KeySpeedChange()
    {
        SaveData.KeySpeed++;

        if (SaveData.KeySpeed >= speedCount.Length)
        {
            SaveData.KeySpeed = 0;
        }

        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                keySpeedText.text = keySpeedString[SaveData.KeySpeed];
                break;
            case Language.LANGUAGE.English:
                keySpeedText.text = keySpeedStringEn[SaveData.KeySpeed];
                break;
            default:
                keySpeedText.text = keySpeedString[SaveData.KeySpeed];
                break;
        }
    }

    /// <summary>
    /// Toggles KeyPosition between 0 and 1 and mirrors both control groups across x; two toggles
    /// restore the original layout.
    /// </summary>
    public void KeyPositionChange()
    {
        if (SaveData.KeyPosition == 0)
        {
            SaveData.KeyPosition = 1;
        }
        else
        {
            SaveData.KeyPosition = 0;
        }

        cursolConObj.transform.localPosition = new Vector3(cursolConObj.transform.localPosition.x * -1f,
                                                           cursolConObj.transform.localPosition.y,
                                                           cursolConObj.transform.localPosition.z);
        ButtonConObj.transform.localPosition = new Vector3(ButtonConObj.transform.localPosition.x * -1f,
                                                           ButtonConObj.transform.localPosition.y,
                                                          ButtonConObj.transform.localPosition.z);

        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                keyPosText.text = keyPosString[SaveData.KeyPosition];
                break;
            case Language.LANGUAGE.English:
                keyPosText.text = keyPosStringEn[SaveData.KeyPosition];
                break;
            default:
                keyPosText.text = keyPosString[SaveData.KeyPosition];
                break;
        }
    }

    /// <summary>
    /// Reruns the option passes on the current grid. ResetAutoData goes first, so earlier auto
    /// cells are cleared and the passes see only the player's marks. The error pass runs after the
    /// value-2 passes, so the breaks it looks for include their cells. ZeroLineChack runs whatever
    /// the settings.
    /// </summary>
    private void OptionUpdata()
    {
        ResetAutoData();

        if (SaveData.DrakNum == 1)
        {
            DrakText();
        }
        if (SaveData.SpaceBatu == 1)
        {
            SpaceBatuDraw();
        }
        if (SaveData.CompBatu == 1)
        {
            CompBatuDraw();
        }
        if (SaveData.ErrorFlash == 1)
        {
            ErrorFlashDraw();
        }
        ZeroLineChack();
    }

    /// <summary>
    /// Colours clue numbers the player's runs already satisfy, first per column, then per row. Each
    /// finished run of 1 cells is matched against the clues that could hold it, by whether earlier
    /// clues fit before it and later ones after. Clues matched with certainty go into puted, and
    /// nowPuted records which clue each cell was given. Puted and DeletePutflag narrow the matches,
    /// and a last pass confirms neighbouring clues from the runs beside confirmed ones.
    /// </summary>
    public void DrakText()
    {
        for (int x = 0; x < xMax; x++)
        {
            // Runs count only 1 cells, so 2 and 3 split runs like empty cells.
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int y = 0; y < yMax; y++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            inputNum = 0;

            int checkNum = 0;

            // puted marks confirmed clues; putbool[run, clue] marks a clue that could hold that
            // run. nowBlack gives each filled cell its run index and -1 elsewhere, and nowPuted
            // gives each cell its assigned clue, -1 when none.
            bool[] puted = new bool[stageNumList.Count];
            bool[,] putbool = new bool[inputNumList.Count, stageNumList.Count];

            int[] nowBlack = new int[yMax];
            int[] nowPuted = new int[yMax];
            for (int i = 0; i < nowPuted.Length; i++)
            {
                nowPuted[i] = -1;
            }

            // Colours are cleared and rebuilt on each call.
            xNumberTextList[x].ResetColor();

            for (int y = 0; y < yMax; y++)
            {

                // checkNum is the index of the current input run. A run is evaluated when it
                // closes, on the next non-1 cell or at the last cell.
                if (inputData[y, x] == 1)
                {
                    nowBlack[y] = checkNum;
                    inputNum++;

                    // A run ending at the last cell ends at y + 1 rather than y, hence the y + 1
                    // terms in this copy of the checks.
                    if (y == yMax - 1)
                    {
                        for(int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < inputNumList.Count)
                            {
                                // nowMaxLength is the room the earlier clues need, each clue plus
                                // one gap; nowNextLength is the same for the later clues. For
                                // clues [2, 1, 3] and numCount 1, nowMaxLength is 3 and
                                // nowNextLength is 4.
                                int nowMaxLength = 0;

                                for(int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                // First clue: nowMaxLength is 0 only for clue 0. The first run
                                // must equal clue 0, start no lower than row clue 0, and leave
                                // room below for the later clues; the run's cells are then given
                                // clue 0.
                                if (nowMaxLength == 0 && inputNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1> y + 1 - inputNum &&
                                    nowNextLength <= yMax - (y + 1))
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y + 1 - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && inputNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > yMax - (y + 1) &&
                                    nowMaxLength <= y + 1 - inputNum)
                                {
                                    // Last clue: nowNextLength is 0 only for it. The run must
                                    // equal the last clue, end within that clue's length of the
                                    // bottom, and leave room above for the earlier clues.
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y + 1 - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if (nowMaxLength <= y + 1 - inputNum &&
                                    nowNextLength <= yMax - (y + 1) &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    // Otherwise the clue is only a candidate, and cells not yet
                                    // assigned take the run index checkNum.
                                    putbool[checkNum, numCount] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        if (nowPuted[y + 1 - 1 - i] == -1)
                                        {
                                            nowPuted[y + 1 - 1 - i] = checkNum;
                                        }
                                    }
                                }
                            }
                        }

                        // Puted confirms runs that have a single candidate of equal length. Each
                        // DeletePutflag call then drops unconfirmed candidates from runs with
                        // several, and Puted runs again, the pair repeating once per input run.
                        Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);
                        for (int i = 0; i < inputNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, inputNumList, stageNumList, ref nowPuted, yMax);
                            Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);
                        }

                        // When the line's runs equal its clues exactly, every clue is coloured;
                        // more runs than clues clears all colours again.
                        bool clear = true;

                        if (inputNumList.Count == stageNumList.Count)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                if (inputNumList[numCount] != stageNumList[numCount])
                                {
                                    clear = false;
                                }
                            }
                        }
                        else
                        {
                            clear = false;
                        }

                        if (clear)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                xNumberTextList[x].SetColor(stageNumList.Count - 1 - numCount);
                            }
                        }
                        if (inputNumList.Count > stageNumList.Count)
                        {
                            xNumberTextList[x].ResetColor();
                        }
                    }
                }
                else
                {
                    // A non-1 cell closes the run that ended at y - 1; the checks match those
                    // above with y in place of y + 1.
                    nowBlack[y] = -1;
                    if (inputNum != 0)
                    {
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < inputNumList.Count)
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                // Example: clues [1, 2] in a 5-cell column with only row 0 filled.
                                // At y 1, inputNum is 1; for clue 0, 2 > 0 and nowNextLength 3 is
                                // at most 4, so clue 0 is confirmed and later coloured with
                                // SetColor(1).
                                if (nowMaxLength == 0 && inputNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1 > y - inputNum &&
                                    nowNextLength <= yMax - y)
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && inputNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > yMax - y &&
                                    nowMaxLength <= y - inputNum)
                                {
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if(nowMaxLength <= y - inputNum &&
                                    nowNextLength <= yMax - y &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    putbool[checkNum, numCount] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        if (nowPuted[y - 1 - i] == -1)
                                        {
                                            nowPuted[y - 1 - i] = checkNum;
                                        }
                                    }
                                }
                            }
                        }
                        Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);

                        for (int i = 0; i < inputNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, inputNumList, stageNumList, ref nowPuted, yMax);
                            Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);
                        }

                        bool clear = true;

                        if (inputNumList.Count == stageNumList.Count)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                if (inputNumList[numCount] != stageNumList[numCount])
                                {
                                    clear = false;
                                }
                            }
                        }
                        else
                        {
                            clear = false;
                        }

                        if (clear)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                xNumberTextList[x].SetColor(stageNumList.Count - 1 - numCount);
                            }
                        }
                        if (inputNumList.Count > stageNumList.Count)
                        {
                            xNumberTextList[x].ResetColor();
                        }

                        // Moves on to the next input run.
                        inputNum = 0;
                        checkNum++;
                    }
                }
            }
            // Extends confirmation. For each confirmed clue, the input run just above its cells
            // confirms the previous clue when it has exactly that clue's length and sits close
            // enough. A run just below can confirm the next clue in the same way.
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    int count = 0;
                    for (int i = yMax - 1; i >= 0; i--)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            // Reached once a block given clue numCount has been passed; nowPuted[i
                            // + 1] holds numCount there, so the test needs numCount to be at least
                            // 1.
                            if (nowPuted[i + 1] - 1 >= 0)
                            {
                                int spaceLength = 0;
                                int spaceMax = 0;
                                // Scans up for the cells of the previous input run. spaceLength
                                // ends as its length, and spaceMax as the cell where the scan
                                // stopped: the one above that run, or 0. With the block at rows
                                // 5-6, a run at rows 2-3 and row 1 empty, spaceLength is 2 and
                                // spaceMax is 1.
                                for (int j = i; j >= 0; j--)
                                {
                                    spaceMax = j;
                                    if (nowBlack[i + 1] - 1 == nowBlack[j])
                                    {
                                        spaceLength++;
                                    }
                                    else if (spaceLength != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount - 1 >= 0)
                                {
                                    int tmpInt = stageNumList[numCount - 1] + 2;

                                    // Continuing that example with a previous clue of 2, tmpInt 4
                                    // is at least 4 - 1 = 3 and the lengths match. So clue
                                    // numCount - 1 is confirmed, provided any clue before it would
                                    // fit above row spaceMax.
                                    if (tmpInt >= i - spaceMax && spaceLength == stageNumList[numCount - 1])
                                    {
                                        if (numCount - 2 >= 0)
                                        {
                                            tmpInt = stageNumList[numCount - 2] + 1;
                                            if (spaceMax + 1 >= tmpInt)
                                            {
                                                // SetColor counts clues from the far end of the
                                                // list: clue k of n is SetColor(n - 1 - k).
                                                xNumberTextList[x].SetColor(stageNumList.Count - 1 - (numCount - 1));
                                                puted[numCount - 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            xNumberTextList[x].SetColor(stageNumList.Count - 1 - (numCount - 1));
                                            puted[numCount - 1] = true;
                                        }
                                    }
                                }

                            }
                        }
                    }

                    count = 0;
                    // Mirror image downward. A run right after the block with exactly the next
                    // clue's length confirms that clue when the clue after it would fit below.
                    for (int i = 0; i < yMax; i++)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            if (nowPuted[i - 1] >= 0)
                            {
                                int spaceLength2 = 0;
                                int spaceMax2 = 0;
                                for (int j = i; j < yMax; j++)
                                {
                                    spaceMax2 = j;
                                    if (nowBlack[i - 1] + 1 == nowBlack[j])
                                    {
                                        spaceLength2++;
                                    }
                                    else if (spaceLength2 != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount + 1 < stageNumList.Count)
                                {
                                    int tmpInt = stageNumList[numCount + 1] + 2;

                                    if (tmpInt >= spaceMax2 - i && spaceLength2 == stageNumList[numCount + 1])
                                    {
                                        if (numCount + 2 < stageNumList.Count)
                                        {
                                            tmpInt = stageNumList[numCount + 2] + 1;
                                            if (yMax - spaceMax2 >= tmpInt)
                                            {
                                                xNumberTextList[x].SetColor(stageNumList.Count - 1 - (numCount + 1));
                                                puted[numCount + 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            xNumberTextList[x].SetColor(stageNumList.Count - 1 - (numCount + 1));
                                            puted[numCount + 1] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Colours every clue confirmed by the steps above.
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    xNumberTextList[x].SetColor(stageNumList.Count - 1 - numCount);
                }
            }

            // A column with no clues gets SetColor(0) whatever its input.
            if (stageNumList.Count == 0)
            {
                xNumberTextList[x].SetColor(0);
            }
        }

        // Rows: the same steps with x and y swapped, colouring yNumberTextList.
        for (int y = 0; y < yMax; y++)
        {
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            inputNum = 0;

            int checkNum = 0;

            bool[] puted = new bool[stageNumList.Count];
            bool[,] putbool = new bool[inputNumList.Count, stageNumList.Count];

            int[] nowBlack = new int[xMax];
            int[] nowPuted = new int[xMax];
            for (int i = 0; i < nowPuted.Length; i++)
            {
                nowPuted[i] = -1;
            }

            yNumberTextList[y].ResetColor();

            // nowBlack and nowPuted are indexed by x here, with xMax as the line length.
            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] == 1)
                {
                    nowBlack[x] = checkNum;
                    inputNum++;

                    // A run ending at the last column closes at x + 1, as in the column pass.
                    if (x == xMax - 1)
                    {
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < inputNumList.Count)
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength == 0 && inputNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1 > x + 1 - inputNum &&
                                    nowNextLength <= xMax - (x + 1))
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x + 1 - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && inputNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > xMax - (x + 1) &&
                                    nowMaxLength <= x + 1 - inputNum)
                                {
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x + 1 - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if (nowMaxLength <= x + 1 - inputNum &&
                                    nowNextLength <= xMax - (x + 1) &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    putbool[checkNum, numCount] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        if (nowPuted[x + 1 - 1 - i] == -1)
                                        {
                                            nowPuted[x + 1 - 1 - i] = checkNum;
                                        }
                                    }
                                }
                            }
                        }

                        Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);
                        for (int i = 0; i < inputNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, inputNumList, stageNumList, ref nowPuted, xMax);
                            Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);
                        }

                        bool clear = true;

                        if (inputNumList.Count == stageNumList.Count)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                if (inputNumList[numCount] != stageNumList[numCount])
                                {
                                    clear = false;
                                }
                            }
                        }
                        else
                        {
                            clear = false;
                        }

                        if (clear)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                yNumberTextList[y].SetColor(stageNumList.Count - 1 - numCount);
                            }
                        }
                        if (inputNumList.Count > stageNumList.Count)
                        {
                            yNumberTextList[y].ResetColor();
                        }
                    }
                }
                else
                {
                    // A non-1 cell closes the run that ended at x - 1.
                    nowBlack[x] = -1;
                    if (inputNum != 0)
                    {
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < inputNumList.Count)
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength == 0 && inputNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1 > x - inputNum &&
                                    nowNextLength <= xMax - x)
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && inputNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > xMax - x &&
                                    nowMaxLength <= x - inputNum)
                                {
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if(nowMaxLength <= x - inputNum &&
                                    nowNextLength <= xMax - x &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    putbool[checkNum, numCount] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        if (nowPuted[x - 1 - i] == -1)
                                        {
                                            nowPuted[x - 1 - i] = checkNum;
                                        }
                                    }
                                }
                            }
                        }
                        Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);

                        for (int i = 0; i < inputNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, inputNumList, stageNumList, ref nowPuted, xMax);
                            Puted(ref puted, putbool, checkNum, inputNumList, stageNumList, nowBlack, nowPuted);
                        }

                        bool clear = true;

                        if (inputNumList.Count == stageNumList.Count)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                if (inputNumList[numCount] != stageNumList[numCount])
                                {
                                    clear = false;
                                }
                            }
                        }
                        else
                        {
                            clear = false;
                        }

                        if (clear)
                        {
                            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                            {
                                yNumberTextList[y].SetColor(stageNumList.Count - 1 - numCount);
                            }
                        }
                        if (inputNumList.Count > stageNumList.Count)
                        {
                            yNumberTextList[y].ResetColor();
                        }

                        inputNum = 0;
                        checkNum++;
                    }
                }
            }
            // Same neighbour confirmation as the column pass, scanning right to left and then left
            // to right along the row.
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    int count = 0;
                    for (int i = xMax - 1; i >= 0; i--)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            if (nowPuted[i + 1] - 1 >= 0)
                            {
                                int spaceLength = 0;
                                int spaceMax = 0;
                                for (int j = i; j >= 0; j--)
                                {
                                    spaceMax = j;
                                    if (nowBlack[i + 1] - 1 == nowBlack[j])
                                    {
                                        spaceLength++;
                                    }
                                    else if (spaceLength != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount - 1 >= 0)
                                {
                                    int tmpInt = stageNumList[numCount - 1] + 2;

                                    if (tmpInt >= i - spaceMax && spaceLength == stageNumList[numCount - 1])
                                    {
                                        if (numCount - 2 >= 0)
                                        {
                                            tmpInt = stageNumList[numCount - 2] + 1;
                                            if (spaceMax + 1 >= tmpInt)
                                            {
                                                yNumberTextList[y].SetColor(stageNumList.Count - 1 - (numCount - 1));
                                                puted[numCount - 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            yNumberTextList[y].SetColor(stageNumList.Count - 1 - (numCount - 1));
                                            puted[numCount - 1] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    count = 0;
                    for (int i = 0; i < xMax; i++)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            if (nowPuted[i - 1] >= 0)
                            {
                                int spaceLength2 = 0;
                                int spaceMax2 = 0;
                                for (int j = i; j < xMax; j++)
                                {
                                    spaceMax2 = j;
                                    if (nowBlack[i - 1] + 1 == nowBlack[j])
                                    {
                                        spaceLength2++;
                                    }
                                    else if (spaceLength2 != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount + 1 < stageNumList.Count)
                                {
                                    int tmpInt = stageNumList[numCount + 1] + 2;

                                    if (tmpInt >= spaceMax2 - i && spaceLength2 == stageNumList[numCount + 1])
                                    {
                                        if (numCount + 2 < stageNumList.Count)
                                        {
                                            tmpInt = stageNumList[numCount + 2] + 1;
                                            if (xMax - spaceMax2 >= tmpInt)
                                            {
                                                yNumberTextList[y].SetColor(stageNumList.Count - 1 - (numCount + 1));
                                                puted[numCount + 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            yNumberTextList[y].SetColor(stageNumList.Count - 1 - (numCount + 1));
                                            puted[numCount + 1] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Colours every confirmed row clue, and a row with no clues gets SetColor(0).
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    yNumberTextList[y].SetColor(stageNumList.Count - 1 - numCount);
                }
            }

            if (stageNumList.Count == 0)
            {
                yNumberTextList[y].SetColor(0);
            }
        }
    }

    /// <summary>
    /// Clears every clue colour in both directions.
    /// </summary>
    public void ResetDrakText()
    {
        for(int i = 0; i < xMax; i++)
        {
            xNumberTextList[i].ResetColor();
        }
        for(int i = 0; i < yMax; i++)
        {
            yNumberTextList[i].ResetColor();
        }
    }

    /// <summary>
    /// For each input run, if exactly one clue is still a candidate in putbool and its length
    /// equals the run's, that clue is marked confirmed in putedbool. Runs with no candidates or
    /// several candidates change nothing.
    /// </summary>
    void Puted(ref bool[] putedbool,bool[,] putbool, int count3, List<int> intList, List<int> intList2, int[] black,int[] puted)
    {
        for(int i = 0; i < intList.Count; i++)
        {
            bool tmp = false;
            bool tmp2 = false;
            int tmp3 = 0;
            int tmp4 = 0;

            for(int j = 0; j < intList2.Count; j++)
            {
                // tmp records a first candidate. A second one clears tmp2 and stops the scan, so
                // tmp2 stays true only when there is a single candidate.
                if (putbool[i, j] == true)
                {
                    if (tmp)
                    {
                        tmp2 = false;
                        break;
                    }
                    else
                    {
                        tmp = true;
                        tmp2 = true;
                        tmp4 = i;
                        tmp3 = j;
                    }
                }
            }

            if (tmp4 < intList.Count)
            {
                if (tmp2 && intList[tmp4] == intList2[tmp3])
                {
                    putedbool[tmp3] = true;
                }
            }
        }
    }

    /// <summary>
    /// For each input run with two or more candidate clues, drops every candidate not yet confirmed
    /// in putedbool. A run with one candidate is left alone, and a run whose candidates are all
    /// unconfirmed is left with none. Puted then sees fewer multi-candidate runs on its next call.
    /// </summary>
    void DeletePutflag(bool[] putedbool, ref bool[,] putbool, int count3, List<int> intList, List<int> intList2, ref int[] puted, int max)
    {
        for(int i = 0; i < intList.Count; i++)
        {
            bool ok = false;
            int fromMuch = 0;

            for (int j = 0; j < intList2.Count; j++)
            {
                // On the second candidate found, the clearing loop runs over every clue for this
                // run and the scan for the run ends.
                if (putbool[i, j] == true)
                {
                    if (ok)
                    {
                        for (int k = 0; k < intList2.Count; k++)
                        {
                            if (putbool[i, k] && !putedbool[k])
                            {
                                putbool[i, k] = false;
                                int itibudaketatu = 0;

                                for (int l = 0; l < intList2.Count; l++)
                                {
                                    if (putbool[i, l] == true)
                                    {
                                        itibudaketatu++;
                                    }
                                }


                                if (itibudaketatu <= 1)
                                {

                                    for (int l = 0; l < max; l++)
                                    {
                                        for (int m = 0; m < intList2.Count; m++)
                                        {
                                            if (putbool[i, m] && puted[l] == m)
                                            {
                                                puted[l] = m;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        break;
                    }
                    else
                    {
                        ok = true;
                        fromMuch = j;
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each column and then each row whose runs of 1 match its clues exactly, writes 2 into
    /// every cell that is neither 1 nor 2 and flags it in autoData. A column with clue [2] and
    /// input 1,1,0,0 becomes 1,1,2,2. The writes go through MassDataInput, so inside DrawEnd they
    /// join the move's entry.
    /// </summary>
    public void CompBatuDraw()
    {
        for (int x = 0; x < xMax; x++)
        {
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int y = 0; y < yMax; y++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            // Runs are compared only when the counts agree, so every clue has a run at the same
            // position.
            if (inputNumList.Count == stageNumList.Count)
            {
                bool clear = true;
                for (int i = 0; i < stageNumList.Count; i++)
                {
                    if (inputNumList.Count > i)
                    {
                        if (stageNumList[i] != inputNumList[i])
                        {
                            clear = false;
                        }
                    }
                    else
                    {
                        clear = false;
                    }
                }
                if (clear)
                {
                    for (int y = 0; y < yMax; y++)
                    {
                        if (inputData[y, x] != 1 && inputData[y, x] != 2)
                        {
                            MassDataInput(y, x, 2);

                            autoData[y, x] = 1;
                        }
                    }
                }
            }
        }

        // Rows: the same exact-match fill, walking x along row y.
        for (int y = 0; y < yMax; y++)
        {
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            if (inputNumList.Count == stageNumList.Count)
            {
                bool clear = true;
                for (int i = 0; i < stageNumList.Count; i++)
                {
                    if (inputNumList.Count > i)
                    {
                        if (stageNumList[i] != inputNumList[i])
                        {
                            clear = false;
                        }
                    }
                    else
                    {
                        clear = false;
                    }
                }
                if (clear)
                {
                    for (int x = 0; x < xMax; x++)
                    {
                        if (inputData[y, x] != 1 && inputData[y, x] != 2)
                        {
                            MassDataInput(y, x, 2);

                            autoData[y, x] = 1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A line with no clues gets 2 in every cell that is neither 1 nor 2, and its label gets
    /// SetColor(0). These cells are not flagged in autoData, so ResetAutoData and Save leave them
    /// in place.
    /// </summary>
    void ZeroLineChack()
    {
        for (int x = 0; x < xMax; x++)
        {
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int y = 0; y < yMax; y++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            if (stageNumList.Count == 0)
            {
                for (int i = 0; i < yMax; i++)
                {
                    if (inputData[i, x] != 1 && inputData[i, x] != 2)
                    {
                        MassDataInput(i, x, 2);
                    }
                }
                xNumberTextList[x].SetColor(0);
            }
        }

        // Rows with no clues are handled the same way.
        for (int y = 0; y < yMax; y++)
        {
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            if (stageNumList.Count == 0)
            {
                for (int i = 0; i < xMax; i++)
                {
                    if (inputData[y, i] != 1 && inputData[y, i] != 2)
                    {
                        MassDataInput(y, i, 2);
                    }
                }
                yNumberTextList[y].SetColor(0);
            }
        }
    }

    /// <summary>
    /// For each line, runs the same clue matching as DrakText without colouring. Then, for each
    /// confirmed clue whose assigned cells form a block of exactly its length, it writes 2 into the
    /// cells just before and just after the block, where those are neither 1 nor 2, and flags them
    /// in autoData. With clue [2] and rows 1-2 filled in a 5-cell column, rows 0 and 3 become 2.
    /// </summary>
    public void SpaceBatuDraw()
    {
        for (int x = 0; x < xMax; x++)
        {
            List<int> putedNumList = new List<int>();
            List<int> putNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int y = 0; y < yMax; y++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        putedNumList.Add(inputNum);
                        putNumList.Add(y);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                putedNumList.Add(inputNum);
                putNumList.Add(yMax - 1);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            inputNum = 0;

            int checkNum = 0;

            bool[] puted = new bool[stageNumList.Count];
            bool[,] putbool = new bool[putedNumList.Count, stageNumList.Count];

            int[] nowBlack = new int[yMax];
            int[] nowPuted = new int[yMax];
            for (int i = 0; i < nowPuted.Length; i++)
            {
                nowPuted[i] = -1;
            }

            for (int y = 0; y < yMax; y++)
            {

                if (inputData[y, x] == 1)
                {
                    nowBlack[y] = checkNum;
                    inputNum++;

                    if (y == yMax - 1)
                    {
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < putedNumList.Count)
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength == 0 && putedNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1 > y + 1 - inputNum &&
                                    nowNextLength <= yMax - (y + 1))
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y + 1 - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && putedNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > yMax - (y + 1) &&
                                    nowMaxLength <= y + 1 - inputNum)
                                {
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y + 1 - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if (nowMaxLength <= y + 1 - inputNum &&
                                    nowNextLength <= yMax - (y + 1) &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    // Unlike DrakText, a plain candidate assigns no cells here.
                                    putbool[checkNum, numCount] = true;
                                }
                            }
                        }

                        Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);
                        for (int i = 0; i < putedNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, putedNumList, stageNumList, ref nowPuted, yMax);
                            Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);
                        }

                        // Cells of the run are given clue i only when that clue is confirmed and
                        // its index equals the run's index checkNum.
                        for (int i = 0; i < puted.Length; i++)
                        {
                            if (puted[i] && checkNum == i)
                            {
                                for (int j = 0; j < inputNum; j++)
                                {
                                    if (nowPuted[y + 1 - 1 - j] == -1)
                                    {
                                        nowPuted[y + 1 - 1 - j] = i;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    nowBlack[y] = -1;
                    if (inputNum != 0)
                    {
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < putedNumList.Count)
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength == 0 && putedNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1 > y - inputNum &&
                                    nowNextLength <= yMax - y)
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && putedNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > yMax - y &&
                                    nowMaxLength <= y - inputNum)
                                {
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[y - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if(nowMaxLength <= y - inputNum &&
                                    nowNextLength <= yMax - y &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    putbool[checkNum, numCount] = true;
                                }
                            }
                        }
                        Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);

                        for (int i = 0; i < putedNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, putedNumList, stageNumList, ref nowPuted, yMax);
                            Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);
                        }

                        for (int i = 0; i < puted.Length; i++)
                        {
                            if (puted[i] && checkNum == i)
                            {
                                for (int j = 0; j < inputNum; j++)
                                {
                                    if (nowPuted[y - 1 - j] == -1)
                                    {
                                        nowPuted[y - 1 - j] = i;
                                    }
                                }
                            }
                        }

                        inputNum = 0;
                        checkNum++;
                    }
                }
            }
            // Same neighbour confirmation as DrakText, without colouring.
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    int count = 0;
                    for (int i = yMax - 1; i >= 0; i--)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            if (nowPuted[i + 1] - 1 >= 0)
                            {
                                int spaceLength = 0;
                                int spaceMax = 0;
                                for (int j = i; j >= 0; j--)
                                {
                                    spaceMax = j;
                                    if (nowBlack[i + 1] - 1 == nowBlack[j])
                                    {
                                        spaceLength++;
                                    }
                                    else if (spaceLength != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount - 1 >= 0)
                                {
                                    int tmpInt = stageNumList[numCount - 1] + 2;

                                    if (tmpInt >= i - spaceMax && spaceLength == stageNumList[numCount - 1])
                                    {
                                        if (numCount - 2 >= 0)
                                        {
                                            tmpInt = stageNumList[numCount - 2] + 1;
                                            if (spaceMax + 1 >= tmpInt)
                                            {
                                                puted[numCount - 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            puted[numCount - 1] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    count = 0;
                    for (int i = 0; i < yMax; i++)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            if (nowPuted[i - 1] >= 0)
                            {
                                int spaceLength2 = 0;
                                int spaceMax2 = 0;
                                for (int j = i; j < yMax; j++)
                                {
                                    spaceMax2 = j;
                                    if (nowBlack[i - 1] + 1 == nowBlack[j])
                                    {
                                        spaceLength2++;
                                    }
                                    else if (spaceLength2 != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount + 1 < stageNumList.Count)
                                {
                                    int tmpInt = stageNumList[numCount + 1] + 2;

                                    if (tmpInt >= spaceMax2 - i && spaceLength2 == stageNumList[numCount + 1])
                                    {
                                        if (numCount + 2 < stageNumList.Count)
                                        {
                                            tmpInt = stageNumList[numCount + 2] + 1;
                                            if (yMax - spaceMax2 >= tmpInt)
                                            {
                                                puted[numCount + 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            puted[numCount + 1] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Writes the 2 cells around each confirmed block of the right length, resetting count
            // after each such block.
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    int count = 0;
                    for (int i = 0; i < yMax; i++)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                            // A block ending at the last cell has no cell after it, so only the
                            // cell before it, at i - count, is written.
                            if (i == yMax - 1 && count != 0 && count == stageNumList[numCount])
                            {
                                if (nowPuted[i + 1 - 1] >= 0 &&
                                    i + 1 - 1 - count >= 0 &&
                                    inputData[i + 1 - 1 - count, x] != 1 &&
                                    inputData[i + 1 - 1 - count, x] != 2)
                                {
                                    MassDataInput(i + 1 - 1 - count, x, 2);

                                    autoData[i + 1 - 1 - count, x] = 1;
                                }
                            }
                        }
                        else if (count != 0 && count == stageNumList[numCount])
                        {
                            if (nowPuted[i - 1] >= 0)
                            {
                                if (inputData[i, x] != 1 && inputData[i, x] != 2)
                                {
                                    MassDataInput(i, x, 2);
                                    autoData[i, x] = 1;
                                }
                                // The block ends at i - 1 and starts at i - count, so the cell
                                // before it is i - 1 - count; for a block at rows 1-2, i is 3 and
                                // that cell is row 0.
                                if (i - 1 - count >= 0 &&
                                    inputData[i - 1 - count, x] != 1 &&
                                    inputData[i - 1 - count, x] != 2)
                                {
                                    MassDataInput(i - 1 - count, x, 2);

                                    autoData[i - 1 - count, x] = 1;
                                }
                            }
                            count = 0;
                        }
                    }
                }
            }
        }

        // Rows: the same matching, confirmation and 2-cell writing with x and y swapped.
        for (int y = 0; y < yMax; y++)
        {
            List<int> putedNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        putedNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                putedNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            inputNum = 0;

            int checkNum = 0;

            bool[] puted = new bool[stageNumList.Count];
            bool[,] putbool = new bool[putedNumList.Count, stageNumList.Count];

            int[] nowBlack = new int[xMax];
            int[] nowPuted = new int[xMax];
            for (int i = 0; i < nowPuted.Length; i++)
            {
                nowPuted[i] = -1;
            }

            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] == 1)
                {
                    nowBlack[x] = checkNum;
                    inputNum++;

                    if (x == xMax - 1)
                    {
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < putedNumList.Count)
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength == 0 && putedNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1 > x + 1 - inputNum &&
                                    nowNextLength <= xMax - (x + 1))
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x + 1 - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && putedNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > xMax - (x + 1) &&
                                    nowMaxLength <= x + 1 - inputNum)
                                {
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x + 1 - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if (nowMaxLength <= x + 1 - inputNum &&
                                    nowNextLength <= xMax - (x + 1) &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    putbool[checkNum, numCount] = true;
                                }
                            }
                        }

                        Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);
                        for (int i = 0; i < putedNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, putedNumList, stageNumList, ref nowPuted, xMax);
                            Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);
                        }

                        for (int i = 0; i < puted.Length; i++)
                        {
                            if (puted[i] && checkNum == i)
                            {
                                for (int j = 0; j < inputNum; j++)
                                {
                                    if (nowPuted[x + 1 - 1 - j] == -1)
                                    {
                                        nowPuted[x + 1 - 1 - j] = i;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    nowBlack[x] = -1;
                    if (inputNum != 0)
                    {
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (checkNum < putedNumList.Count)
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength == 0 && putedNumList[0] == stageNumList[0] &&
                                    stageNumList[numCount] + 1 > x - inputNum &&
                                    nowNextLength <= xMax - x)
                                {
                                    puted[0] = true;
                                    putbool[checkNum, 0] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x - 1 - i] = 0;
                                    }
                                }
                                else if (nowNextLength == 0 && putedNumList[checkNum] == stageNumList[stageNumList.Count - 1] &&
                                    stageNumList[numCount] + 1 > xMax - x &&
                                    nowMaxLength <= x - inputNum)
                                {
                                    puted[stageNumList.Count - 1] = true;
                                    putbool[checkNum, stageNumList.Count - 1] = true;

                                    for (int i = 0; i < inputNum; i++)
                                    {
                                        nowPuted[x - 1 - i] = stageNumList.Count - 1;
                                    }
                                }
                                else if(nowMaxLength <= x - inputNum &&
                                    nowNextLength <= xMax - x &&
                                    inputNum <= stageNumList[numCount])
                                {
                                    putbool[checkNum, numCount] = true;
                                }
                            }
                        }
                        Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);

                        for (int i = 0; i < putedNumList.Count; i++)
                        {
                            DeletePutflag(puted, ref putbool, checkNum, putedNumList, stageNumList, ref nowPuted, xMax);
                            Puted(ref puted, putbool, checkNum, putedNumList, stageNumList, nowBlack, nowPuted);
                        }

                        for (int i = 0; i < puted.Length; i++)
                        {
                            if (puted[i] && checkNum == i)
                            {
                                for (int j = 0; j < inputNum; j++)
                                {
                                    if (nowPuted[x - 1 - j] == -1)
                                    {
                                        nowPuted[x - 1 - j] = i;
                                    }
                                }
                            }
                        }

                        inputNum = 0;
                        checkNum++;
                    }
                }
            }
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    int count = 0;
                    for (int i = xMax - 1; i >= 0; i--)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            if (nowPuted[i + 1] - 1 >= 0)
                            {
                                int spaceLength = 0;
                                int spaceMax = 0;
                                for (int j = i; j >= 0; j--)
                                {
                                    spaceMax = j;
                                    if (nowBlack[i + 1] - 1 == nowBlack[j])
                                    {
                                        spaceLength++;
                                    }
                                    else if (spaceLength != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount - 1 >= 0)
                                {
                                    int tmpInt = stageNumList[numCount - 1] + 2;

                                    if (tmpInt >= i - spaceMax && spaceLength == stageNumList[numCount - 1])
                                    {
                                        if (numCount - 2 >= 0)
                                        {
                                            tmpInt = stageNumList[numCount - 2] + 1;
                                            if (spaceMax + 1 >= tmpInt)
                                            {
                                                puted[numCount - 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            puted[numCount - 1] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    count = 0;
                    for (int i = 0; i < xMax; i++)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                        }
                        else if (count != 0)
                        {
                            if (nowPuted[i - 1] >= 0)
                            {
                                int spaceLength2 = 0;
                                int spaceMax2 = 0;
                                for (int j = i; j < xMax; j++)
                                {
                                    spaceMax2 = j;
                                    if (nowBlack[i - 1] + 1 == nowBlack[j])
                                    {
                                        spaceLength2++;
                                    }
                                    else if (spaceLength2 != 0)
                                    {
                                        break;
                                    }
                                }

                                if (numCount + 1 < stageNumList.Count)
                                {
                                    int tmpInt = stageNumList[numCount + 1] + 2;

                                    if (tmpInt >= spaceMax2 - i && spaceLength2 == stageNumList[numCount + 1])
                                    {
                                        if (numCount + 2 < stageNumList.Count)
                                        {
                                            tmpInt = stageNumList[numCount + 2] + 1;
                                            if (xMax - spaceMax2 >= tmpInt)
                                            {
                                                puted[numCount + 1] = true;
                                            }
                                        }
                                        else
                                        {
                                            puted[numCount + 1] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Cells before and after each confirmed block in the row, at i - 1 - count and i, get
            // 2 when free.
            for (int numCount = 0; numCount < puted.Length; numCount++)
            {
                if (puted[numCount])
                {
                    int count = 0;
                    for (int i = 0; i < xMax; i++)
                    {
                        if (nowPuted[i] == numCount)
                        {
                            count++;
                            if (i == xMax - 1 && count != 0 && count == stageNumList[numCount])
                            {
                                if (nowPuted[i + 1 - 1] >= 0 &&
                                    i + 1 - 1 - count >= 0 &&
                                    inputData[y, i + 1 - 1 - count] != 1 &&
                                    inputData[y, i + 1 - 1 - count] != 2)
                                {
                                    MassDataInput(y, i + 1 - 1 - count, 2);

                                    autoData[y, i + 1 - 1 - count] = 1;
                                }
                            }
                        }
                        else if (count != 0 && count == stageNumList[numCount])
                        {
                            if (nowPuted[i - 1] >= 0)
                            {
                                if (inputData[y, i] != 1 && inputData[y, i] != 2)
                                {
                                    MassDataInput(y, i, 2);
                                    autoData[y, i] = 1;
                                }
                                if (i - 1 - count >= 0 &&
                                    inputData[y, i - 1 - count] != 1 &&
                                    inputData[y, i - 1 - count] != 2)
                                {
                                    MassDataInput(y, i - 1 - count, 2);

                                    autoData[y, i - 1 - count] = 1;
                                }
                            }
                            count = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the auto-written cells of one column back to 0, leaving any that hold 1.
    /// </summary>
    void ResetX(int x)
    {
        for (int i = 0; i < yMax; i++)
        {
            if (autoData[i, x] == 1 && inputData[i, x] != 1)
            {
                MassInput(i, x, 0);
                autoData[i, x] = 0;
            }
        }
    }

    /// <summary>
    /// Clears the auto-written cells of one row back to 0, leaving any that hold 1.
    /// </summary>
    void ResetY(int y)
    {
        for (int i = 0; i < xMax; i++)
        {
            if (autoData[y, i] == 1 && inputData[y, i] != 1)
            {
                MassInput(y, i, 0);
                autoData[y, i] = 0;
            }
        }
    }

    /// <summary>
    /// Clears every auto-written cell that does not hold 1 back to 0 and unflags it. MassInput is
    /// used, so this revert never enters the history. A flagged cell that now holds 1 keeps its
    /// value and its flag.
    /// </summary>
    public void ResetAutoData()
    {
        for (int i = 0; i < yMax; i++)
        {
            for (int j = 0; j < xMax; j++)
            {
                if (autoData[i,j] == 1 && inputData[i, j] != 1)
                {
                    MassInput(i, j, 0);
                    autoData[i, j] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Flags a clue label in error when a line's marks cannot fit its clues. After clearing every
    /// flag, it checks each column and then each row for a clue with no room between 2 cells, more
    /// filled cells than the clues add up to, or a run longer than the longest clue. With as many
    /// runs as clues, a run longer than the clue at its position is flagged too.
    /// </summary>
    public void ErrorFlashDraw()
    {
        ResetErrorFlashDraw();

        for (int x = 0; x < xMax; x++)
        {
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int y = 0; y < yMax; y++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            inputNum = 0;

            int stageNumCount = 0;
            int count = 0;
            int startCount = 0;

            bool[] stageCheck = new bool[stageNumList.Count];

            // From every start cell that is not 2, the scan runs to the next 2 cell or the last
            // cell, leaving inputNum = y2 - y + 1. While that is at least the next unplaced clue,
            // startCount advances, so one stretch can take several clues in turn. Clues [2, 3]
            // with no 2 cells in a 5-cell column: from y 0 inputNum is 5, which passes both.
            for (int y = 0; y < yMax; y++)
            {
                if (inputData[y, x] != 2)
                {
                    for (int y2 = y; y2 < yMax; y2++)
                    {
                        if (inputData[y2, x] == 2 || y2 == yMax - 1)
                        {
                            inputNum++;

                            for (int count3 = startCount ; count3 < stageNumList.Count; count3++)
                            {
                                if (inputNum - stageNumList[count3] >= 0)
                                {
                                    startCount++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            inputNum = 0;
                            break;
                        }
                        inputNum++;
                    }
                }

                // Each finished run of 1 cells is matched with equal-length clues that fit around
                // it, using the same room checks as DrakText, and the first such clue is marked in
                // stageCheck.
                if (inputData[y, x] == 1)
                {
                    count++;

                    if (y == yMax - 1)
                    {
                        bool used = false;
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (stageNumCount < inputNumList.Count && inputNumList[stageNumCount] == stageNumList[numCount])
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength <= y + 1 - count &&
                                    nowNextLength <= yMax - (y + 1) &&
                                    !stageCheck[numCount])
                                {
                                    if (used)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        stageCheck[numCount] = true;
                                        used = true;
                                    }
                                }

                                if (!used && inputNumList[stageNumCount] > stageNumList[numCount])
                                {
                                    if (nowMaxLength > y - count)
                                    {
                                        xNumberTextList[x].SetErrer(true);
                                    }
                                    if (nowNextLength > yMax - y)
                                    {
                                        xNumberTextList[x].SetErrer(true);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (count != 0)
                    {
                        bool used = false;
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (stageNumCount < inputNumList.Count && inputNumList[stageNumCount] == stageNumList[numCount])
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength <= y - count &&
                                    nowNextLength <= yMax - y &&
                                    !stageCheck[numCount])
                                {
                                    if (used)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        stageCheck[numCount] = true;
                                        used = true;
                                    }
                                }

                                if (!used && inputNumList[stageNumCount] > stageNumList[numCount])
                                {
                                    if (nowMaxLength > y - count)
                                    {
                                        xNumberTextList[x].SetErrer(true);
                                    }
                                    if (nowNextLength > yMax - y)
                                    {
                                        xNumberTextList[x].SetErrer(true);
                                    }
                                }
                            }
                        }

                        count = 0;
                        stageNumCount++;
                    }
                }
            }

            // Some clue was never reached by any stretch, so the column is flagged.
            if (startCount < stageNumList.Count)
            {
                xNumberTextList[x].SetErrer(true);
            }

            // Filled cells exceed the clue total: clues [2, 1] allow 3, so a fourth filled cell
            // flags the column.
            int tmpInt1 = 0;
            for (int numCount = 0; numCount < inputNumList.Count; numCount++)
            {
                tmpInt1 += inputNumList[numCount];
            }
            int tmpInt2 = 0;
            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
            {
                tmpInt2 += stageNumList[numCount];
            }
            if (tmpInt1 > tmpInt2)
            {
                xNumberTextList[x].SetErrer(true);
            }

            // A run longer than the longest clue flags the column, e.g. a run of 3 against clues
            // [2, 1].
            int tmpInt_1 = 0;
            for (int numCount = 0; numCount < inputNumList.Count; numCount++)
            {
                if (tmpInt_1 < inputNumList[numCount])
                {
                    tmpInt_1 = inputNumList[numCount];
                }
            }
            int tmpInt_2 = 0;
            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
            {
                if (tmpInt_2 < stageNumList[numCount])
                {
                    tmpInt_2 = stageNumList[numCount];
                }
            }
            if (tmpInt_1 > tmpInt_2)
            {
                xNumberTextList[x].SetErrer(true);
            }
            // With equal run and clue counts, a run longer than the clue at the same position
            // flags the column: runs [2, 1] against clues [1, 2].
            if (inputNumList.Count == stageNumList.Count && tmpInt_1 >= tmpInt_2)
            {
                for (int count3 = 0; count3 < stageNumList.Count; count3++)
                {
                    if (count3 < inputNumList.Count &&inputNumList[count3] > stageNumList[count3])
                    {
                        xNumberTextList[x].SetErrer(true);
                        break;
                    }
                }
            }
        }
        // Rows: the same checks with x and y swapped, flagging yNumberTextList.
        for (int y = 0; y < yMax; y++)
        {
            List<int> inputNumList = new List<int>();
            List<int> stageNumList = new List<int>();

            int inputNum = 0;
            int stageNum = 0;

            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] == 1)
                {
                    inputNum++;
                }
                else
                {
                    if (inputNum != 0)
                    {
                        inputNumList.Add(inputNum);
                    }
                    inputNum = 0;
                }

                if (stageData[y, x] == 1)
                {
                    stageNum++;
                }
                else
                {
                    if (stageNum != 0)
                    {
                        stageNumList.Add(stageNum);
                    }
                    stageNum = 0;
                }
            }
            if (inputNum != 0)
            {
                inputNumList.Add(inputNum);
            }
            if (stageNum != 0) stageNumList.Add(stageNum);

            inputNum = 0;

            int stageNumCount = 0;
            int count = 0;
            int startCount = 0;

            bool[] stageCheck = new bool[stageNumList.Count];

            for (int x = 0; x < xMax; x++)
            {
                if (inputData[y, x] != 2)
                {
                    for (int x2 = x; x2 < xMax; x2++)
                    {
                        if (inputData[y, x2] == 2 || x2 == xMax - 1)
                        {
                            inputNum++;

                            for (int count3 = startCount; count3 < stageNumList.Count; count3++)
                            {
                                if (inputNum - stageNumList[count3] >= 0)
                                {
                                    startCount++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            inputNum = 0;
                            break;
                        }
                        inputNum++;
                    }
                }

                if (inputData[y, x] == 1)
                {
                    count++;

                    if (x == xMax - 1)
                    {
                        bool used = false;
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (stageNumCount < inputNumList.Count && inputNumList[stageNumCount] == stageNumList[numCount])
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength <= x + 1 - count &&
                                    nowNextLength <= xMax - (x + 1) &&
                                    !stageCheck[numCount])
                                {
                                    if (used)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        stageCheck[numCount] = true;
                                        used = true;
                                    }
                                }

                                if (!used && inputNumList[stageNumCount] > stageNumList[numCount])
                                {
                                    if (nowMaxLength > x - count)
                                    {
                                        yNumberTextList[y].SetErrer(true);
                                    }
                                    if (nowNextLength > xMax - x)
                                    {
                                        yNumberTextList[y].SetErrer(true);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (count != 0)
                    {
                        bool used = false;
                        for (int numCount = 0; numCount < stageNumList.Count; numCount++)
                        {
                            if (stageNumCount < inputNumList.Count && inputNumList[stageNumCount] == stageNumList[numCount])
                            {
                                int nowMaxLength = 0;

                                for (int numCount2 = numCount - 1; numCount2 >= 0; numCount2--)
                                {
                                    nowMaxLength += stageNumList[numCount2] + 1;
                                }

                                int nowNextLength = 0;
                                for (int numCount2 = numCount + 1; numCount2 < stageNumList.Count; numCount2++)
                                {
                                    nowNextLength += stageNumList[numCount2] + 1;
                                }

                                if (nowMaxLength <= x - count &&
                                    nowNextLength <= xMax - x &&
                                    !stageCheck[numCount])
                                {
                                    if (used)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        stageCheck[numCount] = true;
                                        used = true;
                                    }
                                }

                                if (!used && inputNumList[stageNumCount] > stageNumList[numCount])
                                {
                                    if (nowMaxLength > x - count)
                                    {
                                        yNumberTextList[y].SetErrer(true);
                                    }
                                    if (nowNextLength > xMax - x)
                                    {
                                        yNumberTextList[y].SetErrer(true);
                                    }
                                }
                            }
                        }

                        count = 0;
                        stageNumCount++;
                    }
                }
            }

            if (startCount < stageNumList.Count)
            {
                yNumberTextList[y].SetErrer(true);
            }

            int tmpInt1 = 0;
            for (int numCount = 0; numCount < inputNumList.Count; numCount++)
            {
                tmpInt1 += inputNumList[numCount];
            }
            int tmpInt2 = 0;
            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
            {
                tmpInt2 += stageNumList[numCount];
            }
            if (tmpInt1 > tmpInt2)
            {
                yNumberTextList[y].SetErrer(true);
            }

            int tmpInt_1 = 0;
            for (int numCount = 0; numCount < inputNumList.Count; numCount++)
            {
                if (tmpInt_1 < inputNumList[numCount])
                {
                    tmpInt_1 = inputNumList[numCount];
                }
            }
            int tmpInt_2 = 0;
            for (int numCount = 0; numCount < stageNumList.Count; numCount++)
            {
                if (tmpInt_2 < stageNumList[numCount])
                {
                    tmpInt_2 = stageNumList[numCount];
                }
            }
            if (tmpInt_1 > tmpInt_2)
            {
                yNumberTextList[y].SetErrer(true);
            }
            if (inputNumList.Count == stageNumList.Count && tmpInt_1 >= tmpInt_2)
            {
                for (int count3 = 0; count3 < stageNumList.Count; count3++)
                {
                    if (count3 < inputNumList.Count && inputNumList[count3] > stageNumList[count3])
                    {
                        yNumberTextList[y].SetErrer(true);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the error flag on every label. ErrorFlashDraw calls it first, so flags from an
    /// earlier grid are not kept when it runs.
    /// </summary>
    public void ResetErrorFlashDraw()
    {
        for (int i = 0; i < xMax; i++)
        {
            xNumberTextList[i].SetErrer(false);
        }

        for (int i = 0; i < yMax; i++)
        {
            yNumberTextList[i].SetErrer(false);
        }
    }

    /// <summary>
    /// Saves unless the game has ended, then reapplies the option passes that Save's ResetAutoData
    /// removed. It remembers the genre for the selection screen and loads it.
    /// </summary>
    public void StageSelect()
    {
        if (!gameEnd)
        {
            Save();
        }

        OptionUpdata();

        int num = StageData.Instance.list[SaveData.DifficultLevel].categoryID;

        SaveData.SelectBack = num;

        SceneManager.LoadScene("StageSelect");
    }

    /// <summary>
    /// Wipes the saved progress and reloads the game scene, so Start rebuilds a blank board and
    /// counts a new challenge.
    /// </summary>
    public void ResetButton()
    {
        ResetData();
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Blanks every per-stage resume record; CameBack 0 makes the next Initilaize count a new
    /// challenge.
    /// </summary>
    void ResetData()
    {
        SaveData.StageRecord(SaveData.DifficultLevel, string.Empty);
        SaveData.PreHistoryRecord(SaveData.DifficultLevel, string.Empty);
        SaveData.PreMoveCountRecord(SaveData.DifficultLevel, 0);
        SaveData.PreTimeSaveRecord(SaveData.DifficultLevel, 0);
        SaveData.PreHintSaveRecord(SaveData.DifficultLevel, 0);
        SaveData.CameBackRecord(SaveData.DifficultLevel, 0);
    }

    /// <summary>
    /// Moves to the next stage of the current genre and reloads. On the last stage the index does
    /// not advance, so the same stage reloads; a stage missing from the list gives -1 and then the
    /// genre's first stage. DifficultLevel is an index into StageData.list, so the genre position
    /// is mapped back through FindIndex.
    /// </summary>
    public void NextButton()
    {
        List<StageDataClass> nowStageDataList = new List<StageDataClass>();
        nowStageDataList = StageData.Instance.GetGenreList(StageData.Instance.list[SaveData.DifficultLevel].categoryID);

        int tmp = nowStageDataList.FindIndex(x => x == StageData.Instance.list[SaveData.DifficultLevel]);

        if (tmp + 1 < nowStageDataList.Count)
        {
            tmp++;
        }

        int tmp2 = StageData.Instance.list.FindIndex(x => x == nowStageDataList[tmp]);

        SaveData.DifficultLevel = tmp2;
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Steps back one move. It sets the cells in entry moveCount - 1 to 0 and reapplies the option
    /// passes. When moveCount is still above 0, each cell is then restored to the old value in its
    /// group and the passes run again. Entry "1,2,3,0" puts cell [2,3] back to 0. backFlg lets Undo
    /// step forward afterwards.
    /// </summary>
    public void Redo()
    {
        if (moveCount == 0) return;

        backFlg = true;

        moveCount--;

        // Groups are four fields wide, "new,y,x,old", so field i + 3 is the value before the move.
        // A move that changed no cell has an empty entry and no groups.
        string[] nowHistory = historyList[moveCount].Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < nowHistory.Length; i = i + 4)
        {
            int massY = int.Parse(nowHistory[i + 1]);
            int massX = int.Parse(nowHistory[i + 2]);

            massData[massY, massX].SetImage(0);

            inputData[massY, massX] = 0;
        }
        OptionUpdata();

        // Stepping back from the first move leaves its cells at 0.
        if (moveCount == 0) return;

        for (int i = 0; i < nowHistory.Length; i = i + 4)
        {
            int massY = int.Parse(nowHistory[i + 1]);
            int massX = int.Parse(nowHistory[i + 2]);

            massData[massY, massX].SetImage(int.Parse(nowHistory[i + 3]));

            inputData[massY, massX] = int.Parse(nowHistory[i + 3]);
        }
        OptionUpdata();
    }

    /// <summary>
    /// Steps forward one move after a step back, applying the new value, field i, of each group in
    /// entry moveCount - 1. Nothing happens unless a step back has been made since the last new
    /// move and an entry exists past moveCount.
    /// </summary>
    public void Undo()
    {
            if (historyList.Count <= moveCount || !backFlg) return;

            moveCount++;

            string[] nowHistory = historyList[moveCount - 1].Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < nowHistory.Length; i = i + 4)
            {
                int massY = int.Parse(nowHistory[i + 1]);
                int massX = int.Parse(nowHistory[i + 2]);

                massData[massY, massX].SetImage(int.Parse(nowHistory[i]));

                inputData[massY, massX] = int.Parse(nowHistory[i]);
            }
            OptionUpdata();
        
    }

    /// <summary>
    /// Fills up to HintOpenCount solution cells that are not yet 1, chosen at random, as a move of
    /// its own. It costs 10 coins and counts a hint. With no such cells it returns before charging.
    /// </summary>
    public void Hint()
    {
        

        if (SaveData.Coin - 10 < 0)
        {
            hintButtonOff.SetActive(true);
            purchaseDialog.SetActive(true);
            return;
        }

        // The cover is removed here even if the next check finds nothing to reveal.
        hintButtonOff.SetActive(false);

        List<Vector2Int> tempMassList = new List<Vector2Int>();

        for (int y = 0; y < yMax; y++)
        {
            for (int x = 0; x < xMax; x++)
            {
                if (stageData[y,x] == 1)
                {
                    if (stageData[y,x] != inputData[y,x])
                    {
                        tempMassList.Add(new Vector2Int(x, y));
                    }
                }
            }
        }

        if (tempMassList.Count == 0) return;

        SaveData.Coin -= 10;

        // Rechecked after paying, so the cover shows once fewer than 10 coins remain.
        if (SaveData.Coin - 10 < 0)
        {
            hintButtonOff.SetActive(true);
        }

        hintCount++;
        onemoveList.Clear();

        // Shuffles with Count random swaps, so any cell can land in the first HintOpenCount slots.
        for (int i = 0; i < tempMassList.Count; i++)
        {
            int count = UnityEngine.Random.Range(0, tempMassList.Count);
            int count2 = UnityEngine.Random.Range(0, tempMassList.Count);

            Vector2Int tmp = tempMassList[count];

            tempMassList[count] = tempMassList[count2];
            tempMassList[count2] = tmp;
        }

        // Takes min(HintOpenCount, Count) cells: 5 missing cells reveal 3, and 2 reveal both.
        // DrawEnd records them, runs the option passes and may clear the puzzle.
        if (tempMassList.Count >= HintOpenCount)
        {
            for (int i = 0; i < HintOpenCount; i++)
            {
                MassDataInput(tempMassList[i].y, tempMassList[i].x, 1);
            }
            DrawEnd();
        }
        else
        {
            for (int i = 0; i < tempMassList.Count; i++)
            {
                MassDataInput(tempMassList[i].y, tempMassList[i].x, 1);
            }
            DrawEnd();
        }
    }

    /// <summary>
    /// Saves unfinished progress on quit; the option passes are not reapplied afterwards.
    /// </summary>
    void OnApplicationQuit()
    {
        if (!gameEnd)
        {
            Save();
        }
    }

    /// <summary>
    /// Unity calls this on both pausing and resuming. Each call saves unfinished progress, then
    /// reapplies the option passes that Save's ResetAutoData removed.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!gameEnd)
        {
            Save();
        }

        OptionUpdata();
    }

    /// <summary>
    /// Writes this stage's resume state: grid text, history, move count, time and hint count. It
    /// sets CameBack to 1 and sends statistics with result 1.
    /// </summary>
    public void Save()
    {
        // inputData is null until Initilaize runs, so a quit or pause before then saves nothing.
        if (inputData == null) return;

        // Auto-written cells are cleared first so only the player's marks are stored; StageSelect
        // and OnApplicationPause run OptionUpdata afterwards to restore them.
        ResetAutoData();

        // Rows are joined by '_' and cells by ','. A 2x2 grid of 1,0 over 0,2 becomes "1,0_0,2",
        // the format Initilaize parses.
        string massString = string.Empty;

        for (int y = 0; y < yMax; y++)
        {
            for (int x = 0; x < xMax - 1; x++)
            {
                massString = massString + inputData[y, x].ToString() + ",";
            }
            massString = massString + inputData[y, xMax - 1].ToString();

            if (y < yMax - 1)
            {
                massString = massString + "_";
            }
        }

        SaveData.StageRecord(SaveData.DifficultLevel, massString);

        SaveData.NewStage = massString;

        string history = string.Empty;

        // Every entry, empty ones included, is followed by '_', giving the trailing empty piece
        // that Initilaize skips.
        foreach (string historyEntry in historyList)
        {
            history = history + historyEntry + "_";
        }

        SaveData.PreHistoryRecord(SaveData.DifficultLevel, history);

        SaveData.PreMoveCountRecord(SaveData.DifficultLevel, moveCount);

        // Stored as whole seconds, so the fraction is dropped on each save.
        SaveData.PreTimeSaveRecord(SaveData.DifficultLevel, (int)timer);

        SaveData.PreHintSaveRecord(SaveData.DifficultLevel, hintCount);

        // Marks the stage as resumable, so the next Initilaize does not count a new challenge.
        SaveData.CameBackRecord(SaveData.DifficultLevel, 1);

		SendPlayStatus(1);

	}

    /// <summary>
    /// Toggles ControllerMode between 0 and 1 and shows the matching control group, without
    /// changing the mode icons.
    /// </summary>
    public void DebugChangeController()
    {
        if (SaveData.ControllerMode == 0)
        {
            SaveData.ControllerMode = 1;
        }
        else
        {
            SaveData.ControllerMode = 0;
        }
        ChangeController();
    }
    /// <summary>
    /// Adds 50 coins; the hint cover is not refreshed until Hint or the next Initilaize checks the
    /// balance.
    /// </summary>
    public void DebugGetCoin()
    {
        SaveData.Coin += 50;
    }
}
