/*
 * Plays the tangram scene through the host. Open registers the scenes, sets the screen width,
 * opens the level and runs one frame. Drop walks a piece through the begin-drag, drag and end-drag
 * calls the EventSystem would make. The tests then step time to check that pieces snap into slots,
 * turn upright and glide back when misplaced. They also cover the end of a round after seven
 * pieces, replay, the next round and the wide-screen start positions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TangramTests
{
    static OMAG01S1 Open(int screen_width = 1024)
    {
        Scenes.Register();
        Screen.width = screen_width;
        Host.Open(OMA01root.level_qqb);
        Player.Step(Host.dt);
        return UnityEngine.Object.FindObjectOfType<OMAG01S1>();
    }

    /// <summary>
    /// Left pieces first, then right; the tests pick pieces by their index in this order.
    /// </summary>
    static List<GameObject> Pieces(OMAG01S1 game) => game.list_item_left.Concat(game.list_item_right).ToList();

    static Transform Slot(OMAG01S1 game, string name)
    {
        // The round on show is the one active object in list_gbs; its children are the slots, each
        // named after the piece it takes.
        var round = game.list_gbs.Single(g => g.activeSelf).transform;
        return Enumerable.Range(0, round.childCount).Select(round.GetChild).Single(t => t.name == name);
    }

    /// <summary>Drags the piece as the EventSystem does and lets go a little off the given point.</summary>
    static void Drop(GameObject piece, Vector3 world)
    {
        var item = piece.GetComponent<QiQiaoBanDragItem>();
        // The drop point is about 0.1 world units off the target, so placement has to accept that
        // much slack.
        var at = Host.ScreenPoint(world + new Vector3(0.08f, -0.06f));
        item.OnBeginDrag(Host.Pointer(at));
        item.OnDrag(Host.Pointer(at));
        // One frame runs between the drag and the release, as between two real pointer events.
        Player.Step(Host.dt);
        item.OnEndDrag(Host.Pointer(at));
    }

    /// <summary>
    /// Within half a degree of 0 on either side of the 360 wrap.
    /// </summary>
    static bool Upright(GameObject piece) => piece.transform.localEulerAngles.z < 0.5f || piece.transform.localEulerAngles.z > 359.5f;

    static void Place_all(OMAG01S1 game)
    {
        foreach (var piece in Pieces(game)) Drop(piece, Slot(game, piece.name).position);
        // Runs up to 150 frames and stops once the static count sum reaches seven, so a failed
        // placement cannot loop forever.
        for (int i = 0; i < 150 && QiQiaoBanDragItem.sum < 7; i++) Player.Step(Host.dt);
    }

    [Fact]
    public void Seven_placed_pieces_end_the_round_and_replay_puts_them_back()
    {
        var game = Open();
        Assert.Equal("clip_1", OMA01AudioList.ads.lastClip.name);
        var pieces = Pieces(game);
        var start = pieces.Select(p => p.transform.localPosition).ToList();

        var first = pieces[0];
        Drop(first, Slot(game, first.name).position);
        Host.Run(1);
        // One second after a right drop the piece's first child shows and clip_33 plays.
        Assert.True(first.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("clip_33", OMA01AudioList.ads.lastClip.name);

        Place_all(game);
        foreach (var piece in pieces)
        {
            Assert.Same(Slot(game, piece.name), piece.transform.parent);
            // Each placed piece sits on its slot (within about 0.03), upright and at unit scale.
            Assert.True(piece.transform.localPosition.sqrMagnitude < 0.001f);
            Assert.True(Upright(piece));
            Assert.Equal(Vector3.one, piece.transform.localScale);
        }
        Assert.Equal(7, QiQiaoBanDragItem.sum);
        // The game-over panel appears between 0.45 and 0.55 seconds after the last piece.
        Host.Run(0.45f);
        Assert.False(game.gb_game_over.activeSelf);
        Host.Run(0.1f);
        Assert.True(game.gb_game_over.activeSelf);
        Assert.False(game.gb_ad.activeSelf);
        Assert.True(ADControl.getInstance().IsShow);
        Assert.False(ADControl.getInstance().IsCanShowRest);

        // Replay plays clip_0 and puts every piece back at its start, draggable again, with sum
        // back to 0.
        Host.Click(GameObject.Find("btn_replay"));
        Assert.Equal("clip_0", OMA01AudioList.ads.lastClip.name);
        Assert.False(game.gb_game_over.activeSelf);
        Assert.Equal(start, pieces.Select(p => p.transform.localPosition));
        Assert.All(pieces, p => Assert.True(p.GetComponent<QiQiaoBanDragItem>().is_dragable));
        Assert.Equal(0, QiQiaoBanDragItem.sum);
    }

    [Fact]
    public void Next_round_shows_the_next_outline_with_the_pieces_back()
    {
        var game = Open();
        var played = game.list_gbs.Single(g => g.activeSelf);
        Place_all(game);
        // 0.6 s is enough for the game-over panel and its next button to show.
        Host.Run(0.6f);
        Host.Click(GameObject.Find("btn_next"));
        Assert.False(played.activeSelf);
        // Rounds advance in list order, wrapping after the third.
        Assert.True(game.list_gbs[(game.list_gbs.IndexOf(played) + 1) % 3].activeSelf);
        Assert.All(Pieces(game), p => Assert.Equal("board", p.transform.parent.name));
    }

    [Fact]
    public void A_piece_dropped_on_another_slot_or_away_glides_back_and_can_be_dragged_again()
    {
        var game = Open();
        var piece = game.list_item_left[0];
        var start = piece.transform.position;
        // First onto another piece's slot, then at the world origin; each time the piece glides
        // back to its start on the board within 3 seconds.
        foreach (var away in new[] { Slot(game, game.list_item_left[1].name).position, Vector3.zero })
        {
            Drop(piece, away);
            Host.Run(3);
            Assert.Equal("board", piece.transform.parent.name);
            Assert.True((piece.transform.position - start).sqrMagnitude < 0.001f);
        }
        Drop(piece, Slot(game, piece.name).position);
        Host.Run(3);
        Assert.Same(Slot(game, piece.name), piece.transform.parent);
    }

    [Fact]
    public void A_placed_piece_turns_upright_the_short_way_round()
    {
        var game = Open();
        // Pieces 1 and 3 start turned 90 and 270 degrees.
        GameObject at_90 = Pieces(game)[1], at_270 = Pieces(game)[3];
        Drop(at_90, Slot(game, at_90.name).position);
        Drop(at_270, Slot(game, at_270.name).position);
        Host.Run(0.2f);
        // After 0.2 s the 90° piece is heading down towards 0 and the 270° one up towards 360,
        // each turning under 90° rather than 270°.
        Assert.InRange(at_90.transform.localEulerAngles.z, 45, 89);
        Assert.InRange(at_270.transform.localEulerAngles.z, 271, 315);
        Host.Run(2);
        Assert.True(Upright(at_90));
        Assert.True(Upright(at_270));
    }

    [Fact]
    public void On_a_wide_screen_the_pieces_start_further_out_and_glide_back_there()
    {
        var game = Open(1366);
        // At 1366 wide the pieces start beyond ±420, and a misplaced piece returns to that wider
        // start within about 0.3.
        Assert.All(game.list_item_left, p => Assert.True(p.transform.localPosition.x < -420));
        Assert.All(game.list_item_right, p => Assert.True(p.transform.localPosition.x > 420));
        var piece = game.list_item_right[0];
        var start = piece.transform.localPosition;
        Drop(piece, Vector3.zero);
        Host.Run(3);
        Assert.True((piece.transform.localPosition - start).sqrMagnitude < 0.1f);
    }

    [Fact]
    public void Pieces_placed_before_leaving_the_round_do_not_count_on_the_next_visit()
    {
        var game = Open();
        Drop(game.list_item_left[0], Slot(game, game.list_item_left[0].name).position);
        Host.Run(3);
        Host.Open(OMA01root.level_qqb);
        Player.Step(Host.dt);
        game = UnityEngine.Object.FindObjectOfType<OMAG01S1>();
        // The piece placed before reopening does not count: six drops and 3.6 s leave the round
        // unfinished.
        foreach (var piece in Pieces(game).Skip(1)) Drop(piece, Slot(game, piece.name).position);
        Host.Run(3.6f);
        Assert.False(game.gb_game_over.activeSelf);
        // Place_all also drops the first piece, so all seven now count and the panel shows.
        Place_all(game);
        Host.Run(0.6f);
        Assert.True(game.gb_game_over.activeSelf);
    }
}
