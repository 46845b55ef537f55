/*
 * Builds the prefab objects the game scripts copy: a board cell, a column clue, a row clue, a
 * stage page and a genre row. It also registers a fade prefab and four dialog animators under
 * Resources paths. Each prefab root gets a RectTransform through Prefab before its builder adds
 * child objects and fills serialized fields by name with Set. Register has to run before any scene
 * builder reads Mass, ColumnClue, RowClue or StagePage. Genre is built per scene instead, because
 * the template has to sit inside that scene's list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Ui;

/// <summary>
/// Prefab assets the scenes and the code use (the engine's asset store stands in for prefab files).
/// </summary>
static class Prefabs
{
    /// <summary>
    /// These fields are null until Register fills them.
    /// </summary>
    public static Mass Mass;
    public static NumberText ColumnClue;
    public static NumberText RowClue;
    public static StagePageCreate StagePage;

    static GameObject Prefab(string name, Action<GameObject> build)
    {
        return Engine.CreatePrefab(name, root =>
        {
            // The RectTransform is added before the builder runs, so Rt calls on the root find it.
            root.AddComponent<RectTransform>();
            build(root);
        });
    }

    public static void Register()
    {
        Mass = Prefab("Mass", BuildMass).GetComponent<Mass>();
        // A column clue gets a 100 by 300 rect and a row clue a 300 by 100 rect.
        ColumnClue = Prefab("ColumnClue", root => BuildClue(root, true)).GetComponent<NumberText>();
        RowClue = Prefab("RowClue", root => BuildClue(root, false)).GetComponent<NumberText>();
        StagePage = Prefab("StagePage", BuildStagePage).GetComponent<StagePageCreate>();

        // Registered under "SceneChangeEffect/FadeInOut" so it can be loaded by path. The fade
        // speed is 0.05.
        Resources.Register("SceneChangeEffect/FadeInOut", Prefab("FadeInOut", root =>
        {
            Image image = root.AddComponent<Image>();
            image.sprite = Spr("black");
            SceneChangeEffect.FadeInOut fade = root.AddComponent<SceneChangeEffect.FadeInOut>();
            Set(fade, "image", image);
            Set(fade, "speed", 0.05f);
        }));
        foreach (string anim in new[] { "DialogFrameOpen", "DialogFilterOpen", "DialogFrameClose", "DialogFilterClose" })
        {
            GameObject go = Prefab(anim + "Animation", root =>
                root.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = anim });
            Resources.Register("Animation/" + anim + "Animation", go.GetComponent<Animator>());
        }
    }

    /// <summary>One board cell: base image, the four icons (empty, fill, cross, mark) and the error
    /// overlay, and the touch area that forwards pointer events.</summary>
    static void BuildMass(GameObject root)
    {
        Image baseImage = root.AddComponent<Image>();
        baseImage.sprite = Spr("cell");
        Mass mass = root.AddComponent<Mass>();
        // Commands.Icon depends on this order: index 4 is the error and 0 through 3 are empty,
        // fill, cross and mark. Only Empty starts visible, because of i == 0.
        string[] icons = { "Empty", "Fill", "Cross", "Mark", "Error" };
        Image[] images = new Image[icons.Length];
        RectTransform[] rects = new RectTransform[icons.Length];
        for (int i = 0; i < icons.Length; i++)
        {
            images[i] = Img(root, icons[i], icons[i].ToLower(), i == 0);
            rects[i] = images[i].GetComponent<RectTransform>();
        }
        // The Touch child forwards pointer events to the cell. Its object is stored as
        // tapController, which Commands.Cell returns as the target.
        TapController tap = Add<TapController>(root, "Touch");
        tap.target = mass;
        Set(mass, "myImage", baseImage);
        Set(mass, "icon", images);
        Set(mass, "myRect", Rt(mass));
        Set(mass, "iconRect", rects);
        Set(mass, "tapController", tap.gameObject);
    }

    static void BuildClue(GameObject root, bool column)
    {
        NumberText clue = root.AddComponent<NumberText>();
        Text number = Label(root, "Number");
        // The Number label starts hidden.
        number.gameObject.SetActive(false);
        Image back = Img(root, "Back");
        Set(clue, "myRect", column ? Rt(clue, 100, 300) : Rt(clue, 300, 100));
        Set(clue, "xText", column);
        Set(clue, "text", number);
        Set(clue, "textRect", Rt(number, 300, 300));
        // Index 2, gray, is the colour Commands.Clue reads as satisfied.
        Set(clue, "color", new[] { Color.black, Color.blue, Color.gray });
        Set(clue, "imageRect", Rt(back, 100, 300));
        Set(clue, "backImage", back);
        Set(clue, "imagecolor", new[] { Color.white, Color.gray });
        // The clue's error mark starts hidden.
        Set(clue, "errerObj", Rt(Img(root, "Error", "clue_error", false)));
    }

    /// <summary>A genre's page of stage tiles, with the tile template inside it.</summary>
    static void BuildStagePage(GameObject root)
    {
        StagePageCreate page = root.AddComponent<StagePageCreate>();
        GameObject scroll = Obj("StageScroll", root);
        GameObject content = Obj("StageContent", scroll);

        // The tile template starts inactive inside the content object.
        GameObject tile = Obj("StageItem", content, false);
        StageItem item = tile.AddComponent<StageItem>();
        Image image = tile.AddComponent<Image>();
        image.sprite = Spr("stage_button");
        Image thumb = Img(tile, "Thumbnail", "no_picture");
        Set(item, "stageText", Label(tile, "Theme"));
        Set(item, "sizetext", Label(tile, "Size"));
        Set(item, "image", image);
        Set(item, "clearSprite", Spr("stage_button_clear"));
        Set(item, "textBgimage", Img(tile, "ThemeBack"));
        Set(item, "textBgcolor", Color.yellow);
        Set(item, "icon", thumb);
        Set(item, "iconRect", Rt(thumb));
        tile.AddComponent<StagePointer>().target = item;

        Set(page, "stageItem", item);
        Set(page, "scrollField", Rt(scroll.transform));
        Set(page, "content", content.transform);
        Set(page, "buttonSprite1", Spr("stage_button"));
        Set(page, "buttonSprite2", Spr("stage_button_pressed"));
        Set(page, "clearbuttonSprite1", Spr("stage_button_clear"));
        Set(page, "clearbuttonSprite2", Spr("stage_button_clear_pressed"));
        Set(page, "se_Push", Sounds.Push);
    }

    /// <summary>The genre row template, inside the genre list (its copies take its parent).</summary>
    public static GenreItem Genre(GameObject list, int genres)
    {
        // The template starts inactive inside the list, so its copies share that parent.
        GameObject go = Obj("GenreItem", list, false);
        GenreItem genre = go.AddComponent<GenreItem>();
        Image image = go.AddComponent<Image>();
        image.sprite = Spr("genre_button");
        Set(genre, "genreText", Label(go, "GenreName"));
        Set(genre, "numtext", Label(go, "ClearCount"));
        Set(genre, "image", image);
        // Two sprites: the beginner sprite first, then the normal one.
        Set(genre, "sprite", Sprs("genre_button_beginner", "genre_button"));
        Set(genre, "textBgimage", Img(go, "NameBack"));
        Set(genre, "textBgcolor", new[] { Color.green, Color.white });
        Set(genre, "genreIconImage", Img(go, "GenreIcon"));
        // One icon sprite per genre: genre_icon_0 up to genres - 1.
        Sprite[] icons = new Sprite[genres];
        for (int i = 0; i < genres; i++)
        {
            icons[i] = Spr("genre_icon_" + i);
        }
        Set(genre, "genreSprite", icons);
        go.AddComponent<GenrePointer>().target = genre;
        return genre;
    }
}
