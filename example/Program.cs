using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The host's part: frames of 1/30 s, touches and clicks as the EventSystem sends them.</summary>
public static class Host
{
    public const float dt = 1f / 30;

    public static void Run(float seconds)
    {
        for (float t = dt; t < seconds + dt / 2; t += dt) Player.Step(dt);
    }

    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Player.Step(dt);
    }

    public static void Click(GameObject button) => button.GetComponent<Button>().OnPointerClick(new PointerEventData());

    /// <summary>Where a world point shows on the screen, which is 10 world units high.</summary>
    public static Vector2 ScreenPoint(Vector3 world) =>
        new Vector2(world.x * Screen.height / 10f + Screen.width / 2f, world.y * Screen.height / 10f + Screen.height / 2f);

    public static void Touch(Vector2 at, TouchPhase phase) => Input.touches = new[] { new Touch { position = at, phase = phase } };

    /// <summary>One touch a frame through the canvas points at height 0, then the finger lifts.</summary>
    public static void Stroke(params float[] xs)
    {
        var canvas = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
        for (int i = 0; i < xs.Length; i++)
        {
            Touch(ScreenPoint(canvas.TransformPoint(new Vector3(xs[i], 0))), i == 0 ? TouchPhase.Began : TouchPhase.Moved);
            Player.Step(dt);
        }
        Input.touches = new Touch[0];
        Player.Step(dt);
    }

    public static PointerEventData Pointer(Vector2 at) => new PointerEventData { position = at, pressEventCamera = Camera.main };

    /// <summary>Active objects under the canvas, in hierarchy order.</summary>
    public static string Shown() =>
        string.Join(", ", UnityEngine.Object.FindObjectOfType<Canvas>().GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
}

public static class Program
{
    public static int Main(string[] args)
    {
        string pick = args.Length > 0 ? args[0] : "";
        Scenes.Register();
        if (pick == "paint")
        {
            Paint();
            return 0;
        }
        if (!new[] { "qqb", "zxt", "hx" }.Contains(pick))
        {
            Console.WriteLine("usage: dotnet run --project example -- qqb|zxt|hx|paint");
            return 1;
        }
        Host.Open(OMA01root.level_home);
        Console.WriteLine("opened " + SceneManager.GetActiveScene().name + ": " + Host.Shown());
        Host.Click(GameObject.Find("btn_" + pick));
        for (int i = 0; i < 120; i++)
        {
            string before = SceneManager.GetActiveScene().name;
            Player.Step(Host.dt);
            if (SceneManager.GetActiveScene().name != before)
                Console.WriteLine("opened " + SceneManager.GetActiveScene().name);
        }
        Console.WriteLine("the game shows: " + Host.Shown());
        return 0;
    }

    /// <summary>One stroke of touches across both pictures, then how many texels of each took the colour.</summary>
    static void Paint()
    {
        Host.Open("paint");
        Player.Step(Host.dt);
        Host.Stroke(Enumerable.Range(0, 11).Select(i => -150f + 30 * i).ToArray());
        foreach (var painter in UnityEngine.Object.FindObjectOfType<Canvas>().GetComponentsInChildren<PainterImageSprite>())
            Console.WriteLine(painter.name + ": " + painter.GetComponent<Image>().sprite.texture.GetPixels(0, 0, 200, 200).Count(c => c.Equals(OMA01root.color_sel))
                + " texels painted");
    }
}
