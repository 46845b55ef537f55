/*
 * Runs a text-driven session against the game's UI. Loop reads one line at a time from standard
 * input, and Run echoes it and passes its words to Do. Do acts on a component found by name
 * through Find, or on a board cell found through Cell, then runs frames through Frames. Run then
 * prints the screen through Show, which draws any grids through Board, Icon and Clue. Pointer
 * keeps two pieces of shared state: points gives each object a fixed mouse position, and pressed
 * holds the object of the last down so the next up can end its drag. Private game fields are read
 * with Get, by field name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Ui;
using Object = UnityEngine.Object;

/// <summary>
/// The command loop (one command a line on stdin) and the screen printer.
/// </summary>
static class Commands
{
    /// <summary>
    /// Frames run after a command that changes something, before the screen prints. down, enter,
    /// wait and show return early, so they skip this.
    /// </summary>
    const int Settle = 40;
    /// <summary>
    /// The load check accepts indices 0 through 4, which matches the "(Samples = 4)" note.
    /// </summary>
    const string Help =
        "click <button>            press a button (name#2 = the second of that name)\n" +
        "down|enter|up <object>    pointer down / enter / up on an object\n" +
        "down|enter|up <x> <y>     the same on board cell x,y (0,0 = top left)\n" +
        "tap <x> <y>               down and up on a cell\n" +
        "drag <x1> <y1> <x2> <y2>  a straight drag over the board\n" +
        "type <field> <text>       type into an input field\n" +
        "toggle <name> on|off      set a toggle\n" +
        "select <dropdown> <index> choose a dropdown option\n" +
        "wait <frames> | <sec>s    let time pass\n" +
        "pause | resume | quit     the app goes to the background, comes back, ends\n" +
        "load <scene>              load a scene by name or index (Samples = 4)\n" +
        "show | help";

    /// <summary>
    /// A mouse position is handed out the first time an object gets a pointer event. It is kept for
    /// the rest of the run, so that object's down, enter and up all share one position.
    /// </summary>
    static readonly Dictionary<GameObject, Vector3> points = new Dictionary<GameObject, Vector3>();
    /// <summary>
    /// The object that got the last down. The next up sends end-drag to this object, whatever
    /// object the up itself lands on, and then clears it.
    /// </summary>
    static GameObject pressed;

    /// <summary>Runs frames; each lets real time pass too, so server replies arrive as in play.</summary>
    public static void Frames(int n)
    {
        // Each frame steps the engine and then sleeps 2 ms. So "wait 1s", which is 60 frames,
        // takes at least 120 ms of real time.
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
            Thread.Sleep(2);
        }
    }

    public static void Loop()
    {
        string line;
        // The loop ends at end of input, when ReadLine returns null, or when Run returns false
        // after quit. All the work happens in Run, so the body is empty.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>Carries out one typed line and prints the screen; false after quit.</summary>
    public static bool Run(string line)
    {
        // Removing empty entries lets repeated spaces act as one separator. Blank lines and lines
        // starting with # are skipped without an echo.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#"))
        {
            return true;
        }
        // The echo shows the words rejoined with single spaces, not the raw line.
        Console.WriteLine("> " + string.Join(" ", a));
        // quit is handled before the try block, so it never reaches Do and no screen is printed.
        if (a[0] == "quit")
        {
            Engine.ApplicationQuit();
            return false;
        }
        // An exception from Do is printed and the loop goes on. Examples are a bad number in
        // select or wait, or a handler that throws. Run still returns true in that case.
        try
        {
            if (Do(a))
            {
                Show();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("[Exception] " + e);
        }
        return true;
    }

    /// <summary>Carries out one command; false when nothing changed (so nothing is printed).</summary>
    static bool Do(string[] a)
    {
        // arg is the first argument, or empty when there is none. An empty name then fails in Find
        // or Cell, which print their own message.
        string arg = a.Length > 1 ? a[1] : "";
        switch (a[0])
        {
            case "help":
                Console.WriteLine(Help);
                return false;
            case "show":
                return true;
            case "click":
                // Invokes the onClick listeners first, then every SceneCall component on the
                // button's own object.
                Button button = Find<Button>(arg);
                if (button == null) return false;
                button.onClick.Invoke();
                On<SceneCall>(button.gameObject).ForEach(call => call.Invoke());
                break;
            case "down":
            case "enter":
            case "up":
                // With two or more arguments the target is a board cell, so "down 3 2" uses
                // Cell("3", "2"). With one argument it is the first active object of that name
                // carrying any event-system handler.
                GameObject target = a.Length > 2 ? Cell(a[1], a[2]) : Find<IEventSystemHandler>(arg) is Component c ? c.gameObject : null;
                if (target == null) return false;
                Pointer(a[0], target);
                // down and enter run just one frame and skip Settle, so a hand-written drag stays
                // close in time. up falls through to Settle.
                if (a[0] != "up")
                {
                    Frames(1);
                    return true;
                }
                break;
            case "tap":
                // A missing y becomes "", which Cell rejects with a message.
                GameObject cell = Cell(arg, a.Length > 2 ? a[2] : "");
                if (cell == null) return false;
                Pointer("down", cell);
                Frames(1);
                Pointer("up", cell);
                break;
            case "drag":
                // Cell checks both endpoints with TryParse and range tests first, so the int.Parse
                // calls below cannot fail.
                if (a.Length < 5 || Cell(a[1], a[2]) == null || Cell(a[3], a[4]) == null) return false;
                int x1 = int.Parse(a[1]), y1 = int.Parse(a[2]), x2 = int.Parse(a[3]), y2 = int.Parse(a[4]);
                // steps is the larger of the two axis distances. For a drag from 0,0 to 3,1, steps
                // is 3 and the entered cells are (1,0), (2,0) and (3,1), because 1*1/3 and 2*1/3
                // truncate to 0. When start equals end, steps is 0, the loop is skipped and only
                // down and up are sent.
                int steps = Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1));
                Pointer("down", Cell(a[1], a[2]));
                for (int i = 1; i <= steps; i++)
                {
                    Frames(1);
                    // Integer division truncates toward zero, so a backwards drag from 3 to 0
                    // enters x = 3 + (-3)*1/3 = 2 first.
                    Pointer("enter", Cell("" + (x1 + (x2 - x1) * i / steps), "" + (y1 + (y2 - y1) * i / steps)));
                }
                Frames(1);
                // up goes to the end cell, while end-drag goes to the start cell held in pressed.
                Pointer("up", Cell(a[3], a[4]));
                break;
            case "type":
                InputField field = Find<InputField>(arg);
                if (field == null) return false;
                // The text is every word after the field name joined by single spaces. With no
                // words the field is emptied.
                field.text = string.Join(" ", a.Skip(2));
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(arg);
                if (toggle == null) return false;
                // Any value other than "on", including a missing value, turns the toggle off.
                toggle.isOn = a.Length > 2 && a[2] == "on";
                break;
            case "select":
                Dropdown dropdown = Find<Dropdown>(arg);
                if (dropdown == null) return false;
                // A missing or non-numeric index throws, and Run prints the exception.
                dropdown.value = int.Parse(a[2]);
                break;
            case "wait":
                // A trailing s means seconds at 60 frames each, rounded up: "2s" gives 120 frames
                // and "0.5s" gives 30. A bare number is a frame count. wait returns without
                // Settle.
                Frames(arg.EndsWith("s") ? (int)Math.Ceiling(float.Parse(arg.TrimEnd('s')) * 60) : int.Parse(arg));
                return true;
            case "pause":
            case "resume":
                Engine.ApplicationPause(a[0] == "pause");
                break;
            case "load":
                // If the argument parses as a number it must be 0 through 4. Otherwise it must be
                // one of the five scene names.
                if (int.TryParse(arg, out int index) ? index < 0 || index > 4 : !new[] { "Setup", "Title", "StageSelect", "Game", "Samples" }.Contains(arg))
                {
                    Console.WriteLine("no scene " + arg);
                    return false;
                }
                // Parsing again picks the overload, by index or by name.
                if (int.TryParse(arg, out index)) SceneManager.LoadScene(index); else SceneManager.LoadScene(arg);
                break;
            default:
                Console.WriteLine("unknown command (try help)");
                return false;
        }
        Frames(Settle);
        return true;
    }

    /// <summary>The active object with that name (name#2: the second one) carrying a T.</summary>
    static T Find<T>(string id)
    {
        string name = id;
        int hash = id.LastIndexOf('#');
        int n = 0;
        // hash > 0 means a lone "#2" is treated as a plain name. So is a suffix that is not a
        // number, as in "a#b". "Cell#2" becomes name "Cell" with n = 2.
        bool numbered = hash > 0 && int.TryParse(id.Substring(hash + 1), out n);
        if (numbered)
        {
            name = id.Substring(0, hash);
        }
        List<GameObject> named = Engine.Objects.Where(o => o.activeInHierarchy && o.name == name).ToList();
        // A numbered id checks only the n-th active object with that name. An unnumbered id
        // returns the first object, in Engine.Objects order, that carries a T.
        IEnumerable<GameObject> pick = numbered ? named.Skip(n - 1).Take(1) : named;
        foreach (GameObject o in pick)
        {
            T t = o.GetComponent<T>();
            if (t != null)
            {
                return t;
            }
        }
        // Interface lookups, the IEventSystemHandler used by down, enter and up, are reported as
        // "touch target".
        Console.WriteLine("no " + (typeof(T).IsInterface ? "touch target" : typeof(T).Name) + " named " + id + " here");
        return default;
    }

    /// <summary>The touch area of board cell x,y.</summary>
    static GameObject Cell(string xs, string ys)
    {
        // Needs a GameController in the scene. massData is indexed [y, x], so dimension 0 is rows
        // and dimension 1 is columns. On a 5 by 5 board "4 0" is accepted and "5 0" is rejected.
        GameController game = Object.FindObjectOfType<GameController>();
        Mass[,] cells = game != null ? (Mass[,])Get(game, "massData") : null;
        if (cells == null || !int.TryParse(xs, out int x) || !int.TryParse(ys, out int y) || x < 0 || y < 0 || y >= cells.GetLength(0) || x >= cells.GetLength(1))
        {
            Console.WriteLine("no board cell " + xs + "," + ys);
            return null;
        }
        // Returns the cell's touch-area object stored as tapController, not the cell itself.
        return (GameObject)Get(cells[y, x], "tapController");
    }

    static List<T> On<T>(GameObject o)
    {
        // Searches inactive children too, then keeps only components on o itself. Each T found is
        // cast to Component to compare its object.
        return o.GetComponentsInChildren<T>(true).Where(h => ((Component)(object)h).gameObject == o).ToList();
    }

    /// <summary>Delivers a pointer event as the event system would, with the mouse at the object's
    /// own point on screen (each object gets one, 40 px apart).</summary>
    static void Pointer(string kind, GameObject o)
    {
        if (!points.TryGetValue(o, out Vector3 p))
        {
            // The first object gets (40,40), the second (80,40), and so on, in order of first use.
            points[o] = p = new Vector3(40 * (points.Count + 1), 40, 0);
        }
        Input.SetMousePosition(p);
        PointerEventData data = new PointerEventData(EventSystem.current) { position = p };
        if (kind == "down")
        {
            // Mouse button 0 stays held from down until the matching up.
            Input.SetMouseButton(0, true);
            pressed = o;
            On<IPointerDownHandler>(o).ForEach(h => h.OnPointerDown(data));
            // Begin-drag follows pointer-down on the same object with the same event data.
            On<IBeginDragHandler>(o).ForEach(h => h.OnBeginDrag(data));
        }
        else if (kind == "enter")
        {
            On<IPointerEnterHandler>(o).ForEach(h => h.OnPointerEnter(data));
        }
        else
        {
            Input.SetMouseButton(0, false);
            if (pressed != null)
            {
                On<IEndDragHandler>(pressed).ForEach(h => h.OnEndDrag(data));
            }
            On<IPointerUpHandler>(o).ForEach(h => h.OnPointerUp(data));
            pressed = null;
        }
    }

    /// <summary>
    /// True when o or any ancestor carries a T. Show uses this to keep board cells and clue numbers
    /// out of the flat listing, because Board prints them.
    /// </summary>
    static bool Under<T>(GameObject o)
    {
        for (Transform t = o.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<T>() != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The objects that get a line of their own in Show. Any pointer-down handler counts, such as
    /// the d-pad Press keys.
    /// </summary>
    static bool IsControl(GameObject o)
    {
        return o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null || o.GetComponent<InputField>() != null
            || o.GetComponent<Dropdown>() != null || o.GetComponent<IPointerDownHandler>() != null;
    }

    /// <summary>Prints what a person would see: scene, dialogs, texts, controls, pictures, boards.</summary>
    public static void Show()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        // Board cells and clue numbers are left out here because Board prints them.
        List<GameObject> live = Engine.Objects.Where(o => o.activeInHierarchy && !Under<Mass>(o) && !Under<NumberText>(o)).ToList();
        // An object counts as a dialog if its name ends in "Dialog" or it carries DialogOpenClose.
        List<string> dialogs = live.Where(o => o.name.EndsWith("Dialog") || o.GetComponent<DialogOpenClose>() != null).Select(o => o.name).ToList();
        if (dialogs.Count > 0)
        {
            Console.WriteLine("dialogs: " + string.Join(", ", dialogs));
        }

        // Labels and pictures inside a control print on the control's line.
        Dictionary<GameObject, List<string>> parts = live.Where(IsControl).ToDictionary(o => o, o => new List<string>());
        List<GameObject> free = new List<GameObject>();
        foreach (GameObject o in live)
        {
            Transform owner = o.transform;
            // Walks up to the nearest control, starting at o itself. A control's own text goes on
            // its own line, and a control nested in another control keeps its parts.
            while (owner != null && !parts.ContainsKey(owner.gameObject))
            {
                owner = owner.parent;
            }
            string part = Part(o);
            if (part != null && owner != null) parts[owner.gameObject].Add(part);
            // A text or picture with no control above it prints as a line of its own.
            if (part != null && owner == null) free.Add(o);
        }
        foreach (GameObject o in live.Where(o => parts.ContainsKey(o) || free.Contains(o)))
        {
            string id = Id(o);
            // The formats are: a free part as name: "text"; a toggle as [x] name or [ ] name; an
            // input as <name "text">; a dropdown as <name 2: a|b|c>; a button as [name]; any other
            // control as <name>. A button StartButton with a child label "Start" prints as
            // [StartButton] "Start".
            string line = !parts.ContainsKey(o) ? id + ": " + Part(o)
                : o.GetComponent<Toggle>() is Toggle t ? (t.isOn ? "[x] " : "[ ] ") + id
                : o.GetComponent<InputField>() is InputField f ? "<" + id + " \"" + f.text + "\">"
                : o.GetComponent<Dropdown>() is Dropdown d ? "<" + id + " " + d.value + ": " + string.Join("|", d.options.Select(x => x.text)) + ">"
                : o.GetComponent<Button>() != null ? "[" + id + "]" : "<" + id + ">";
            // TrimEnd removes the trailing space left when a control has no parts.
            Console.WriteLine(("  " + line + (parts.ContainsKey(o) ? " " + string.Join(" ", parts[o]) : "")).TrimEnd());
        }

        // Groups all active cells by parent, so each grid on screen prints separately under its
        // own parent.
        foreach (IGrouping<Transform, Mass> board in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Mass>()).Where(m => m != null).GroupBy(m => m.transform.parent))
        {
            Board(board.Key, board.ToList());
        }
    }

    /// <summary>What one object shows by itself: its text or its picture.</summary>
    static string Part(GameObject o)
    {
        // Text comes before a picture, and line breaks become " / ". Empty text falls through to
        // the image check.
        if (o.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text))
        {
            return "\"" + text.text.Replace("\n", " / ") + "\"";
        }
        if (o.GetComponent<Image>() is Image image && image.sprite != null)
        {
            Sprite s = image.sprite;
            if (!string.IsNullOrEmpty(s.name))
            {
                return "{" + s.name + "}";
            }
            // A picture drawn by the game (a stage thumbnail): dark pixels as #, top row first.
            StringBuilder b = new StringBuilder("{");
            for (int y = s.texture.height - 1; y >= 0; y--)
            {
                for (int x = 0; x < s.texture.width; x++)
                {
                    // A pixel whose red channel is below 0.5 counts as dark. A 2 by 2 texture with
                    // only its top-left pixel dark prints as {#./..}.
                    b.Append(s.texture.GetPixel(x, y).r < 0.5f ? '#' : '.');
                }
                b.Append(y > 0 ? "/" : "}");
            }
            return b.ToString();
        }
        return null;
    }

    /// <summary>The name, numbered (name#2) when several shown objects share it.</summary>
    static string Id(GameObject o)
    {
        // Numbers objects by position among the active objects of that name, just as Find counts
        // them. So a printed "name#2" can be typed back into a command.
        List<GameObject> same = Engine.Objects.Where(x => x.activeInHierarchy && x.name == o.name).ToList();
        return same.Count > 1 ? o.name + "#" + (same.IndexOf(o) + 1) : o.name;
    }

    static char Icon(Mass m)
    {
        // The icon order comes from BuildMass: empty, fill, cross, mark, error. The error icon
        // wins over the others. When no icon is active a space is shown.
        Image[] icons = (Image[])Get(m, "icon");
        if (icons[4].gameObject.activeSelf) return '!';
        for (int i = 0; i < 4; i++)
        {
            if (icons[i].gameObject.activeSelf) return ".#x?"[i];
        }
        return ' ';
    }

    /// <summary>A grid of cells: # filled, x cross, ? mark, . empty, ! flashed mistake; the game
    /// board with its row and column clues (* = satisfied, ! = line in error).</summary>
    static void Board(Transform parent, List<Mass> cells)
    {
        // Width and height are the largest x and y read from the cells, plus one.
        int w = cells.Max(m => (int)Get(m, "x")) + 1;
        int h = cells.Max(m => (int)Get(m, "y")) + 1;
        char[,] grid = new char[h, w];
        cells.ForEach(m => grid[(int)Get(m, "y"), (int)Get(m, "x")] = Icon(m));

        GameController game = Object.FindObjectOfType<GameController>();
        // Only the grid under the GameController's massParent gets the header, the clues and the
        // coordinate labels.
        bool main = game != null && (Object)Get(game, "massParent") == parent;
        List<string>[] cols = new List<string>[w];
        string[] rows = new string[h];
        for (int i = 0; i < w; i++) cols[i] = new List<string>();
        for (int i = 0; i < h; i++) rows[i] = "";
        if (main)
        {
            // The timer is cast to int, so 12.9 seconds shows as 12s. The cursor only shows in
            // d-pad mode, when ControllerMode is not 0.
            Console.WriteLine("board " + w + "x" + h + "  mode " + Get(game, "inputMode") + "  " + (SaveData.ControllerMode == 0 ? "touch" : "d-pad, cursor " + Get(game, "select1"))
                + "  time " + (int)(float)Get(game, "timer") + "s  moves " + Get(game, "moveCount") + "  coins " + SaveData.Coin + (game.pauseFlg ? "  paused" : ""));
            List<NumberText> xs = (List<NumberText>)Get(game, "xNumberTextList");
            List<NumberText> ys = (List<NumberText>)Get(game, "yNumberTextList");
            // Bounded by both the grid size and the clue count.
            for (int i = 0; i < w && i < xs.Count; i++) cols[i] = Clue(xs[i]);
            for (int i = 0; i < h && i < ys.Count; i++) rows[i] = string.Join(" ", Clue(ys[i]));
        }
        else
        {
            Console.WriteLine(parent.name + ":");
        }
        // pad is one more than the longest row clue. Without clues every row is "", so pad is 1.
        int pad = rows.Max(r => r.Length) + 1;
        int depth = cols.Max(c => c.Count);
        for (int d = 0; d < depth; d++)
        {
            // Column clues are bottom-aligned: entry d - depth + Count. With depth 3, a column
            // holding one number prints only on line d = 2. Each column is 3 characters wide, like
            // the "  " + char cells.
            Console.WriteLine(new string(' ', pad) + string.Concat(cols.Select(c => (d - depth + c.Count >= 0 ? c[d - depth + c.Count] : "").PadLeft(3))));
        }
        if (main)
        {
            // Column numbers wrap at 10, so column 12 shows as 2.
            Console.WriteLine(new string(' ', pad) + string.Concat(Enumerable.Range(0, w).Select(x => ("" + x % 10).PadLeft(3))));
        }
        for (int y = 0; y < h; y++)
        {
            // Row clues are right-aligned in pad - 1 characters plus a space. The main board also
            // gets its row number on the right.
            StringBuilder b = new StringBuilder(rows[y].PadLeft(pad - 1) + " ");
            for (int x = 0; x < w; x++) b.Append("  " + grid[y, x]);
            Console.WriteLine(b + (main ? "  " + y : ""));
        }
    }

    /// <summary>A clue line as shown, first number first; * on numbers shown as satisfied, ! when
    /// the line's error mark shows.</summary>
    static List<string> Clue(NumberText clue)
    {
        Color[] colors = (Color[])Get(clue, "color");
        // A number whose colour equals colors[2] is marked * (gray, with the array BuildClue
        // sets). Reversing the stored list turns stored "1","3" into printed "3 1".
        List<string> list = ((List<Text>)Get(clue, "numTextlist")).Select(t => t.text + (t.color == colors[2] ? "*" : "")).Reverse().ToList();
        // The error mark is an extra "!" entry at the end of the clue.
        if (((RectTransform)Get(clue, "errerObj")).gameObject.activeSelf) list.Add("!");
        return list;
    }
}
