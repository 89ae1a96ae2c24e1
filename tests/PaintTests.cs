/*
 * Paints on the two pictures of the paint scene through the host and reads texels of their sprite
 * textures back. Each test opens the scene, lets one frame run and sets the brush colour to red.
 * It then strokes through the given x values and checks the results along canvas y 0: which
 * picture was hit, how wide and soft the brush is, and what happens off the pictures.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PaintTests
{
    static readonly Color red = new Color(1, 0, 0, 1);

    /// <summary>
    /// The two pictures, bottom one first; picture_0 spans canvas x -160 to 40, picture_1 -40 to 160.
    /// then_set changes the scene as a scene would, before it wakes.
    /// </summary>
    static PainterImageSprite[] Open(System.Action then_set = null)
    {
        Scenes.Register();
        var build = SceneManager.builders["paint"];
        // Wraps the registered builder so then_set runs right after the scene is built, before its
        // first frame.
        SceneManager.builders["paint"] = () => { build(); then_set?.Invoke(); };
        Host.Open("paint");
        Player.Step(Host.dt);
        OMA01root.color_sel = red;
        return UnityEngine.Object.FindObjectOfType<Canvas>().GetComponentsInChildren<PainterImageSprite>();
    }

    /// <summary>
    /// Turns a canvas point into a texel of the 200 by 200 texture centred on the picture; for
    /// picture_1, centred at x 60, canvas (50, 0) gives column 90, row 100.
    /// </summary>
    static Color Texel(PainterImageSprite picture, float x, float y) =>
        picture.GetComponent<Image>().sprite.texture.GetPixels((int)(x - picture.transform.localPosition.x) + 100, (int)y + 100, 1, 1)[0];

    /// <summary>
    /// Counts texels exactly equal to red, so blended edge texels are not counted.
    /// </summary>
    static int Painted(PainterImageSprite picture) => picture.GetComponent<Image>().sprite.texture.GetPixels(0, 0, 200, 200).Count(c => c.Equals(red));

    [Fact]
    public void A_stroke_paints_a_soft_round_brush_on_the_topmost_picture_only()
    {
        var pictures = Open();
        // The stretch from x -40 to 40 lies over both pictures, but picture_0 gets none of it
        // because picture_1 is on top.
        Host.Stroke(0, 25, 50, 75, 100);
        Assert.Equal(0, Painted(pictures[0]));
        Assert.Equal(red, Texel(pictures[1], 50, 0));
        Assert.Equal(red, Texel(pictures[1], 50, 30));
        // Full red 30 above the stroke, a red-grey blend at 38 and untouched grey at 42: the brush
        // fades out between about 30 and 42.
        var edge = Texel(pictures[1], 50, 38);
        Assert.InRange(edge.r, 0.51f, 0.99f);
        Assert.InRange(edge.g, 0.01f, 0.49f);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Texel(pictures[1], 50, 42));
        // (135, 35) is about 49.5 from the last stroke point (100, 0), past the brush's reach.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Texel(pictures[1], 135, 35));
    }

    [Fact]
    public void A_fast_stroke_leaves_no_gap_and_transparent_texels_keep_their_alpha()
    {
        var pictures = Open();
        Host.Stroke(-10, 130);
        // Two points 140 apart, yet every texel between them is red, so the stroke is filled in
        // between its points.
        for (int x = -10; x <= 130; x++) Assert.Equal(red, Texel(pictures[1], x, 0));
        // x 150 is 20 past the end point, well inside the brush, so its texel takes the red yet
        // keeps alpha 0.
        Assert.Equal(new Color(1, 0, 0, 0), Texel(pictures[1], 150, 0));
    }

    [Fact]
    public void A_backed_up_picture_on_a_larger_texture_paints_a_shown_copy_and_keeps_its_texture()
    {
        var original = new Texture2D(256, 256);
        var pictures = Open(() =>
        {
            var top = UnityEngine.Object.FindObjectOfType<Canvas>().GetComponentsInChildren<PainterImageSprite>()[1];
            var image = top.GetComponent<Image>();
            original.SetPixels(0, 0, 200, 200, image.sprite.texture.GetPixels(0, 0, 200, 200));
            image.sprite = Sprite.Create(original, new Rect(0, 0, 200, 200), new Vector2(0.5f, 0.5f));
            top.is_back_up = true;
        });
        Host.Stroke(50, 100);
        // Painting moved the sprite onto a new texture, and the 256-wide original got none of the
        // red.
        Assert.NotSame(original, pictures[1].GetComponent<Image>().sprite.texture);
        Assert.Equal(red, Texel(pictures[1], 50, 0));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Texel(pictures[1], 50, 42));
        Assert.Equal(0, original.GetPixels(0, 0, 256, 256).Count(c => c.Equals(red)));
    }

    [Fact]
    public void A_touch_off_the_pictures_paints_nothing_and_lifting_ends_the_stroke()
    {
        var pictures = Open();
        // All three points lie left of picture_0, which starts at x -160.
        Host.Stroke(-300, -260, -230);
        Assert.All(pictures, p => Assert.Equal(0, Painted(p)));

        Host.Stroke(0);
        Host.Stroke(120);
        Assert.Equal(red, Texel(pictures[1], 0, 0));
        Assert.Equal(red, Texel(pictures[1], 120, 0));
        // Two separate strokes: x 60 between them stays unpainted, so a lifted stroke is not
        // joined to the next.
        Assert.NotEqual(red, Texel(pictures[1], 60, 0));
    }
}
