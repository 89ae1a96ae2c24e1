/*
 * Plays the shape-matching scene through the host. Open clears the game's pending-pick flags,
 * opens the scene at a chosen screen width and waits for items to show. The tests then tap items
 * with Host.Click, step time with Host.Run and read animator states, clips, vibrations and
 * positions. Together these check right and wrong picks, the drawer animation, the move to the
 * next outline and the wide-screen layout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShapeTests
{
    /// <summary>Opens the game and waits until its items show; again until at least `matches` of them match.</summary>
    static OMAG01S2 Open(int matches = 1, int screen_width = 1024)
    {
        OMAG01S2 game;
        // As a fresh launch: no pick of an earlier test still pending.
        OMAG01S2.is_next_round = OMAG01S2.is_show_star = false;
        do
        {
            Scenes.Register();
            Screen.width = screen_width;
            Host.Open(OMA01root.level_zxt);
            game = UnityEngine.Object.FindObjectOfType<OMAG01S2>();
            // 3.1 seconds of play lets the items reach shape_show before they are counted.
            Host.Run(3.1f);
        }
        while (Shown(game).Count(Matches) < matches);
        return game;
    }

    static List<OMAG01S2ShapeItem> Shown(OMAG01S2 game) =>
        game.list_com.Where(c => c.gameObject.activeSelf && State(c.gameObject, "shape_show")).ToList();

    static bool Matches(OMAG01S2ShapeItem item) => item.gb_s.name == OMAG01S2.cur_name;

    static bool State(GameObject g, string name) => g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(name);

    /// <summary>
    /// The outline on show is chosen by the static index ind_cur.
    /// </summary>
    static GameObject Outline(OMAG01S2 game) => game.list_base_shape[OMAG01S2.ind_cur];

    [Fact]
    public void Picking_every_match_brings_the_next_outline()
    {
        var game = Open();
        var outline = Outline(game);
        Assert.True(outline.activeSelf);
        Assert.True(State(outline, "base_shape_show"));
        var shown = Shown(game);
        Assert.Equal(6, shown.Count);
        Assert.InRange(shown.Count(Matches), 1, 3);
        // Each shown item sits on one of the position markers, within 0.01 units (squared distance
        // under 1e-4).
        Assert.All(shown, c => Assert.Contains(game.list_tf_pos, p => (p.position - c.transform.position).sqrMagnitude < 1e-4f));

        foreach (var item in shown.Where(Matches).ToList())
        {
            // A right pick plays clip_0, disables its button and opens the drawer, in
            // chou_ti_open2 if it was already open.
            Host.Click(item.gameObject);
            Assert.Equal("clip_0", OMA01AudioList.ads.lastClip.name);
            Assert.False(item.GetComponent<Button>().enabled);
            Assert.True(State(game.gb_chou_ti, "chou_ti_open") || State(game.gb_chou_ti, "chou_ti_open2"));
            Host.Run(1);
            // After one second the item has reached its end marker, within about 0.32 units, and
            // clip_33 and a star follow.
            Assert.True((item.transform.position - item.endMarker.position).sqrMagnitude < 0.1f);
            Assert.Equal("clip_33", OMA01AudioList.ads.lastClip.name);
            Assert.Contains(game.list_star, s => s.activeSelf);
        }
        // After the last pick: 1.3 s hides the items and outline, 1.6 s more shows the next
        // outline in turn (index + 1 mod 3), and 1 s more shows six fresh, tappable items.
        Host.Run(1.3f);
        Assert.All(shown, c => Assert.True(State(c.gameObject, "shape_hide")));
        Assert.True(State(outline, "base_shape_hide"));
        Host.Run(1.6f);
        Assert.Same(game.list_base_shape[(game.list_base_shape.IndexOf(outline) + 1) % 3], Outline(game));
        Assert.True(State(Outline(game), "base_shape_show"));
        Host.Run(1);
        Assert.Equal(6, Shown(game).Count);
        Assert.All(Shown(game), c => Assert.True(c.GetComponent<Button>().enabled));
    }

    [Fact]
    public void A_wrong_tap_only_vibrates_and_a_picked_item_ignores_taps()
    {
        var game = Open();
        var wrong = Shown(game).First(c => !Matches(c));
        Host.Click(wrong.gameObject);
        Assert.Equal(1, Handheld.vibrateCount);
        Assert.True(wrong.GetComponent<Button>().enabled);
        Assert.True(State(wrong.gameObject, "shape_show"));
        Assert.False(State(game.gb_chou_ti, "chou_ti_open"));

        var right = Shown(game).First(Matches);
        Host.Click(right.gameObject);
        // Cleared so any sound from the second tap would show; none does, and no vibration is
        // added.
        OMA01AudioList.ads.lastClip = null;
        Host.Click(right.gameObject);
        Assert.Null(OMA01AudioList.ads.lastClip);
        Assert.Equal(1, Handheld.vibrateCount);
    }

    [Fact]
    public void A_second_pick_blends_in_the_drawer_opening_again()
    {
        var game = Open(2);
        var right = Shown(game).Where(Matches).ToList();
        Host.Click(right[0].gameObject);
        Assert.True(State(game.gb_chou_ti, "chou_ti_open"));
        // A second pick while the drawer is open switches it to chou_ti_open2.
        Host.Click(right[1].gameObject);
        Assert.True(State(game.gb_chou_ti, "chou_ti_open2"));
    }

    [Fact]
    public void On_a_wide_screen_items_move_away_from_the_middle()
    {
        var game = Open(1, 1366);
        foreach (var item in Shown(game))
        {
            var x = item.transform.localPosition.x;
            // Finds the marker on the item's row whose x is f_width_adjust away from the item's,
            // about 55.1 at 1366 by 768 ((1366 - 998.4) × 0.15); Single fails on none or several.
            var pos = game.list_tf_pos.Single(p => Mathf.Abs(Mathf.Abs(p.localPosition.x - x) - OMA01root.f_width_adjust) < 0.01f
                && Mathf.Abs(p.localPosition.y - item.transform.localPosition.y) < 0.01f);
            // Left of centre the item lies further left than its marker, right of centre further
            // right.
            Assert.True(pos.localPosition.x < 0 ? x < pos.localPosition.x : x > pos.localPosition.x);
        }
    }
}
