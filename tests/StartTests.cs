/*
 * Checks start-up and scene changes. Scenes_opened steps the player frame by frame and records
 * each scene that becomes active, and the tests pair it with button clicks to time the home
 * buttons and the back button. Other tests check that the root measures the screen only once and
 * that the sound switches read from PlayerPrefs take effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the game keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    /// <summary>
    /// Starts with the active scene, then runs frames of Host.dt until seconds have passed, adding
    /// a name each time the active scene changes.
    /// </summary>
    static List<string> Scenes_opened(float seconds)
    {
        var opened = new List<string> { SceneManager.GetActiveScene().name };
        for (float t = 0; t < seconds; t += Host.dt)
        {
            Player.Step(Host.dt);
            string name = SceneManager.GetActiveScene().name;
            if (opened[opened.Count - 1] != name) opened.Add(name);
        }
        return opened;
    }

    [Fact]
    public void Root_measures_the_screen_once_and_a_later_copy_destroys_itself()
    {
        Scenes.Register();
        Host.Open(OMA01root.level_home);
        Assert.False(OMA01root.is_width);

        Scenes.Register();
        Screen.width = 1366;
        Host.Open(OMA01root.level_home);
        // The root made by this second opening, at 1366 wide.
        var root = GameObject.Find("root");
        Assert.Equal(768, OMA01root.canvas_height);
        Assert.Equal(1366, OMA01root.canvas_width, 1);
        Assert.True(OMA01root.is_width);
        // 768 × 1.3 = 998.4, so (1366 - 998.4) × 0.15 ≈ 55.14.
        Assert.Equal((1366 - 768 * 1.3f) * 0.15f, OMA01root.f_width_adjust, 2);
        Assert.Equal(Color.white, OMA01root.color_sel);

        Screen.width = 1024;
        Host.Open(OMA01root.level_qqb);
        // Opening another level at 1024 keeps this same root, still active and still at 1366: a
        // root in the new scene does not replace it or remeasure.
        Assert.Same(root, GameObject.Find("root"));
        Assert.Equal(1366, OMA01root.canvas_width, 1);
        Assert.True(root.activeInHierarchy);
    }

    [Fact]
    public void Sound_switches_stop_and_play_the_music_and_the_effects()
    {
        Scenes.Register();
        Host.Open(OMA01root.level_home);
        var music = GameObject.Find("root").GetComponent<AudioSource>();
        Assert.Equal(1, OMA01root.GetComBtnVolumn());

        // Both switches go off, then on; one frame later the music and the effects follow in both
        // volume and playing.
        foreach (int on in new[] { 0, 1 })
        {
            PlayerPrefs.SetInt("bgm_ctrl", on);
            PlayerPrefs.SetInt("com_ctrl", on);
            Player.Step(Host.dt);
            Assert.Equal(on, music.volume);
            Assert.Equal(on == 1, music.isPlaying);
            Assert.Equal(on, OMA01AudioList.ads.volume);
            Assert.Equal(on == 1, OMA01AudioList.ads.isPlaying);
            Assert.Equal(on, OMA01root.GetComBtnVolumn());
        }
    }

    [Fact]
    public void Each_home_button_opens_its_game_through_the_load_scene()
    {
        var games = new Dictionary<string, string> { ["btn_qqb"] = OMA01root.level_qqb, ["btn_zxt"] = OMA01root.level_zxt, ["btn_hx"] = OMA01root.level_hx };
        foreach (var pick in games)
        {
            Scenes.Register();
            // Effects off: the click sound still plays, but at volume 0.
            PlayerPrefs.SetInt("com_ctrl", 0);
            Host.Open(OMA01root.level_home);
            Host.Click(GameObject.Find(pick.Key));
            Assert.Equal("clip_0", OMA01AudioList.ads.lastClip.name);
            Assert.Equal(0, OMA01AudioList.ads.lastVolume);
            // Nothing changes for the first 0.15 s; within the next 0.2 s the load scene and then
            // the chosen game open.
            Assert.Equal(new[] { OMA01root.level_home }, Scenes_opened(0.15f));
            Assert.Equal(new[] { OMA01root.level_home, OMA01root.level_load, pick.Value }, Scenes_opened(0.2f));
        }
    }

    [Fact]
    public void Back_button_returns_home_after_a_fifth_of_a_second()
    {
        Scenes.Register();
        Host.Open(OMA01root.level_hx);
        Host.Click(GameObject.Find("btn_back"));
        // Still in the game at 0.15 s, home by 0.25 s.
        Assert.Equal(new[] { OMA01root.level_hx }, Scenes_opened(0.15f));
        Assert.Equal(new[] { OMA01root.level_hx, OMA01root.level_home }, Scenes_opened(0.1f));
    }
}
