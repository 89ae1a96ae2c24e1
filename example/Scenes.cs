using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code each scene the game loads, as its scene file would hold it, with blank
/// placeholders for art and sound, and registers them with the stand-in's SceneManager.
/// </summary>
public static class Scenes
{
    static readonly string[] pieces = { "big_a", "big_b", "middle", "small_a", "small_b", "square", "parallel" };
    static readonly string[] shapes = { "circle", "square", "triangle" };

    /// <summary>Resets the engine stand-in and registers every scene.</summary>
    public static void Register()
    {
        Player.Reset();
        SceneManager.builders[OMA01root.level_home] = Home;
        SceneManager.builders[OMA01root.level_load] = () => Make("load", Common(), 0, 0).AddComponent<OMA01Load>();
        SceneManager.builders[OMA01root.level_qqb] = Tangram;
        SceneManager.builders[OMA01root.level_zxt] = Shapes;
        SceneManager.builders[OMA01root.level_hx] = Trace;
        SceneManager.builders["paint"] = Paint;
    }

    /// <summary>The camera, the canvas, "root" and the clip list that every scene holds; returns the canvas.</summary>
    static Transform Common()
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1024, 768);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(768f * Screen.width / Screen.height, 768);
        canvas.transform.localScale = Vector3.one * (10f / 768);
        var root = new GameObject("root");
        root.AddComponent<AudioSource>();
        root.AddComponent<OMA01root>();
        var audio = new GameObject("audio");
        audio.AddComponent<AudioSource>();
        var list = audio.AddComponent<OMA01AudioList>();
        for (int i = 0; i < 34; i++)
            list.list_clips.Add(AudioClip.Create(i >= 5 && i < 5 + shapes.Length ? shapes[i - 5] : "clip_" + i, 1, 1, 44100, false));
        return canvas.transform;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float width = 100, float height = 100, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y);
        g.transform.localScale = Vector3.one;
        ((RectTransform)g.transform).sizeDelta = new Vector2(width, height);
        g.SetActive(active);
        return g;
    }

    static GameObject Press(string name, Transform parent, float x, float y, Action click)
    {
        var g = Make(name, parent, x, y, 120, 60);
        g.AddComponent<Image>();
        g.AddComponent<Button>().onClick.AddListener(click);
        return g;
    }

    static void Back(Transform canvas) => Press("btn_back", canvas, -420, 330, Make("ui_event", canvas, 0, 0).AddComponent<UIEvent>().BtnY);

    static void Home()
    {
        var canvas = Common();
        var home = Make("home", canvas, 0, 0).AddComponent<OMAG01HOME>();
        Press("btn_qqb", canvas, -300, 0, home.BtnQQB);
        Press("btn_zxt", canvas, 0, 0, home.BtnZXT);
        Press("btn_hx", canvas, 300, 0, home.BtnHX);
    }

    /// <summary>Three rounds of seven slots and the seven pieces, under one board.</summary>
    static void Tangram()
    {
        var canvas = Common();
        Back(canvas);
        var board = Make("board", canvas, 0, 0, 800, 700).transform;
        var game = Make("game", canvas, 0, 0).AddComponent<OMAG01S1>();
        for (int r = 0; r < 3; r++)
        {
            var round = Make("round_" + r, board, 0, 0, 400, 400, false);
            for (int i = 0; i < pieces.Length; i++)
                Make(pieces[i], round.transform, -180 + i % 4 * 120, 150 - i / 4 * 150 - r * 20).AddComponent<PolygonCollider2D>();
            game.list_gbs.Add(round);
        }
        for (int i = 0; i < pieces.Length; i++)
        {
            var piece = Make(pieces[i], board, i < 4 ? -420 : 420, 240 - i % 4 * 160);
            piece.transform.localEulerAngles = new Vector3(0, 0, i * 90 % 360);
            piece.AddComponent<Image>();
            Make("sparkle", piece.transform, 0, 0, 100, 100, false);
            piece.AddComponent<QiQiaoBanDragItem>();
            (i < 4 ? game.list_item_left : game.list_item_right).Add(piece);
        }
        game.gb_game_over = Make("game_over", canvas, 0, 0, 600, 400);
        Press("btn_next", game.gb_game_over.transform, -100, 0, game.BtnNextRound);
        Press("btn_replay", game.gb_game_over.transform, 100, 0, game.BtnRePlay);
        game.gb_ad = Make("ad", canvas, 0, -350, 600, 60);
        game.gb_star = Make("star", canvas, 0, 0, 100, 100, false);
    }

    /// <summary>Three outlines with three items each, seven pairs of positions and the drawer.</summary>
    static void Shapes()
    {
        var canvas = Common();
        Back(canvas);
        var game = Make("game", canvas, 0, 0).AddComponent<OMAG01S2>();
        game.gb_chou_ti = Make("chou_ti", Make("drawer", canvas, 0, -330).transform, 0, 0, 300, 100);
        game.gb_chou_ti.AddComponent<Animator>();
        var end = Make("end", game.gb_chou_ti.transform, 0, 0).transform;
        game.gb_star = Make("star", canvas, 0, 0, 100, 100, false);
        for (int i = 0; i < 14; i++)
            game.list_tf_pos.Add(Make("pos_" + i, canvas, -450 + i / 2 * 150, i % 2 == 0 ? -40 : -180).transform);
        foreach (var s in shapes)
        {
            var outline = Make(s, canvas, 0, 200, 200, 200, false);
            outline.AddComponent<Animator>();
            game.list_base_shape.Add(outline);
            for (int k = 0; k < 3; k++)
            {
                var item = Make(s + "_" + k, canvas, 0, 0, 100, 100, false);
                item.AddComponent<Image>();
                item.AddComponent<Button>();
                item.AddComponent<Animator>();
                var com = item.AddComponent<OMAG01S2ShapeItem>();
                com.gb_s = outline;
                com.endMarker = end;
                com.gb_chou_ti = game.gb_chou_ti;
                game.list_com.Add(com);
            }
        }
    }

    /// <summary>A trail of five points and a hidden picture for each shape, the marker and the drag point.</summary>
    static void Trace()
    {
        var canvas = Common();
        Back(canvas);
        var game = Make("game", canvas, 0, 0).AddComponent<OMAG01S3>();
        for (int i = 0; i < shapes.Length; i++)
        {
            var trail = Make(shapes[i], canvas, 0, 0, 600, 500);
            trail.AddComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            for (int k = 0; k < 5; k++)
            {
                var point = Make("point_" + k, trail.transform, -240 + k * 120, k % 2 * (60 + 40 * i), 40, 40);
                point.AddComponent<Image>().color = new Color(1, 1, 1, 0);
                point.AddComponent<CircleCollider2D>().radius = 20;
            }
            game.list_com_trail.Add(trail.AddComponent<OMAG01S3Trail>());
            var picture = Make(shapes[i], canvas, 0, 0, 300, 300, false);
            picture.AddComponent<Image>();
            var item = picture.AddComponent<OMAG01S3ShapeItem>();
            item.gb_shape = trail;
            game.list_com_shape.Add(item);
        }
        game.gb_DragPoint = Make("DragPoint", canvas, 0, 0, 60, 60);
        game.gb_DragPoint.AddComponent<Image>();
        var drag = game.gb_DragPoint.AddComponent<OMAG01S3DragPoint>();
        game.gb_TouchPoint = Make("TouchPoint", canvas, 0, 0, 60, 60);
        game.gb_TouchPoint.AddComponent<OMAG01S3TouchPoint>().com_drag = drag;
        game.gb_star = Make("star", canvas, 0, 0, 100, 100, false);
    }

    /// <summary>
    /// Two overlapping 200 x 200 pictures, grey inside a transparent border 20 texels wide, the
    /// second drawn on top.
    /// </summary>
    static void Paint()
    {
        var canvas = Common();
        for (int i = 0; i < 2; i++)
        {
            var tex = new Texture2D(200, 200);
            var colors = new Color[200 * 200];
            for (int p = 0; p < colors.Length; p++)
            {
                bool border = p % 200 < 20 || p % 200 >= 180 || p / 200 < 20 || p / 200 >= 180;
                colors[p] = new Color(0.5f, 0.5f, 0.5f, border ? 0 : 1);
            }
            tex.SetPixels(colors);
            var painter = Make("picture_" + i, canvas, -60 + 120 * i, 0, 200, 200).AddComponent<PainterImageSprite>();
            painter.GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, 200, 200), new Vector2(0.5f, 0.5f));
            painter.is_begin = true;
        }
    }
}
