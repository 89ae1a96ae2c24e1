/*
 * Tests that drive the OMAG01S3 tracing game through Host and Player. They simulate touches and
 * call the marker's drag callbacks directly, then advance time and check which points are lit,
 * where the markers sit, which audio clip played last and which objects are active. Each test
 * calls Open first. Begin, Drag_to and Lift have to run in that order, because Lift reads the
 * touch that the earlier steps left in Input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TraceTests
{
    static OMAG01S3 Open()
    {
        // As a fresh launch: no reveal of an earlier test still pending.
        OMAG01S3.is_show_shape = OMAG01S3.is_hide_shape = OMAG01S3.is_next_round = false;
        Scenes.Register();
        Host.Open(OMA01root.level_hx);
        // Running 0.1 seconds lets the level set up before the game instance is looked up.
        Host.Run(0.1f);
        return UnityEngine.Object.FindObjectOfType<OMAG01S3>();
    }

    /// <summary>
    /// The current trail is chosen by the static index ind_com into the static list list_com.
    /// </summary>
    static OMAG01S3Trail Trail() => OMAG01S3.list_com[OMAG01S3.ind_com];

    /// <summary>
    /// A squared distance under 1e-6 means the points are within 0.001 units of each other.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-6f;

    /// <summary>
    /// A point counts as lit only when its Image alpha is exactly 1.
    /// </summary>
    static bool Lit(Transform point) => point.GetComponent<Image>().color.a == 1;

    static OMAG01S3TouchPoint Marker(OMAG01S3 game) => game.gb_TouchPoint.GetComponent<OMAG01S3TouchPoint>();

    /// <summary>The finger goes down on the marker and the EventSystem starts a drag.</summary>
    static void Begin(OMAG01S3 game)
    {
        var at = Host.ScreenPoint(game.gb_TouchPoint.transform.position);
        Host.Touch(at, TouchPhase.Began);
        // One frame runs with the Began touch in place before OnBeginDrag is called.
        Player.Step(Host.dt);
        Marker(game).OnBeginDrag(Host.Pointer(at));
    }

    static void Drag_to(OMAG01S3 game, Transform point)
    {
        var at = Host.ScreenPoint(point.position);
        Host.Touch(at, TouchPhase.Moved);
        Marker(game).OnDrag(Host.Pointer(at));
        Host.Run(0.1f);
    }

    static void Lift(OMAG01S3 game)
    {
        // Uses the position of the last simulated touch, so Begin must have run first. Clearing
        // the touches then ends the touch input for the next frame.
        Marker(game).OnEndDrag(Host.Pointer(Input.GetTouch(0).position));
        Input.touches = new Touch[0];
        Player.Step(Host.dt);
    }

    [Fact]
    public void Tracing_a_whole_trail_reveals_its_picture_then_the_next_trail()
    {
        var game = Open();
        var trail = Trail();
        Assert.Single(game.list_com_trail, t => t.gameObject.activeSelf);
        Assert.True(Near(trail.list_points[0].position, game.gb_TouchPoint.transform.position));
        Assert.True(Near(trail.list_points[0].position, game.gb_DragPoint.transform.position));
        Assert.True(Lit(trail.list_points[0]));

        Begin(game);
        foreach (var point in trail.list_points.Skip(1))
        {
            Drag_to(game, point);
            Assert.True(Lit(point));
            // A squared distance under 0.01 means the drag point is within 0.1 units of the point
            // it just reached.
            Assert.True((game.gb_DragPoint.transform.position - point.position).sqrMagnitude < 0.01f);
        }
        // The drag point faces along the segment from point 3 to point 4, so the trail needs at
        // least five points.
        Assert.True(Near((trail.list_points[4].position - trail.list_points[3].position).normalized, game.gb_DragPoint.transform.right));
        Lift(game);
        Assert.True(game.gb_star.activeSelf);
        Assert.Equal("clip_33", OMA01AudioList.ads.lastClip.name);
        Assert.False(game.gb_TouchPoint.activeSelf);
        Assert.False(game.gb_DragPoint.activeSelf);

        // The picture appears 1.1 seconds after lifting.
        Host.Run(1.1f);
        var picture = game.list_com_shape.Single(s => s.gameObject.activeSelf);
        Assert.Same(trail.gameObject, picture.gb_shape);
        Assert.Equal(trail.name, OMA01AudioList.ads.lastClip.name);
        Assert.True(trail.is_hide);
        Assert.All(trail.list_points, p => Assert.False(Lit(p)));

        Host.Run(7);
        Assert.False(picture.gameObject.activeSelf);
        var next = Trail();
        // Trails cycle modulo 3, so the trail at index 2 is followed by the trail at index 0.
        Assert.Same(game.list_com_trail[(game.list_com_trail.IndexOf(trail) + 1) % 3], next);
        Assert.False(trail.gameObject.activeSelf);
        Assert.True(next.gameObject.activeSelf);
        Assert.True(Near(next.list_points[0].position, game.gb_TouchPoint.transform.position));
        Assert.True(Near(next.list_points[0].position, game.gb_DragPoint.transform.position));
        Assert.True(Lit(next.list_points[0]));
        Begin(game);
        Drag_to(game, next.list_points[1]);
        Assert.True(Lit(next.list_points[1]));
    }

    [Fact]
    public void A_point_out_of_turn_stays_unlit_until_its_turn()
    {
        var game = Open();
        var points = Trail().list_points;
        Begin(game);
        // Jumping straight to point 2 skips point 1, so point 2 stays dark.
        Drag_to(game, points[2]);
        Assert.False(Lit(points[2]));
        Drag_to(game, points[1]);
        Drag_to(game, points[2]);
        Assert.True(Lit(points[1]));
        Assert.True(Lit(points[2]));
    }

    [Fact]
    public void Without_a_drag_only_the_first_point_lights()
    {
        var game = Open();
        var points = Trail().list_points;
        // The touch is stationary and the marker is moved directly, with no drag callbacks at all.
        Host.Touch(Host.ScreenPoint(points[1].position), TouchPhase.Stationary);
        game.gb_TouchPoint.transform.position = points[1].position;
        Host.Run(0.1f);
        Assert.True(Lit(points[0]));
        Assert.False(Lit(points[1]));
    }

    [Fact]
    public void Reload_reopens_the_tracing_game()
    {
        var game = Open();
        game.ReloadScene();
        // One frame step completes the reload before the scene is checked.
        Player.Step(Host.dt);
        Assert.Equal(OMA01root.level_hx, SceneManager.GetActiveScene().name);
        Assert.NotSame(game, UnityEngine.Object.FindObjectOfType<OMAG01S3>());
    }
}
