// Menu and flow jobs, each from a fresh start on the example's scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void boot_loads_the_menu_after_0_2_s()
    {
        Start();
        // Run(0.19f) stops just short of the 0.2 s mark, so the boot scene must still be loaded;
        // one more FrameTime step crosses the mark, and the menu must be loaded by then.
        Run(0.19f);
        Assert.Equal("init", Application.loadedLevelName);
        Run(FrameTime);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void splash_fades_play_slides_in_lightning_flickers_and_only_OK_closes_the_notice()
    {
        Start();
        // After one second the splash is partway through its fade, with alpha strictly between 0.1
        // and 0.9, and the play button has not yet left x = 1.
        Run(1);
        GUITexture splash = Find<GUITexture>("menu/black_splash"), play = Find<GUITexture>("menu/play_button");
        Assert.InRange(splash.color.a, 0.1f, 0.9f);
        Assert.Equal(1, play.transform.position.x);
        // At 2.4 s in total, both the fade and the slide must be finished.
        Run(1.4f);
        Assert.Equal(0, splash.color.a, 3);
        Assert.Equal(0, play.transform.position.x, 3);
        GameObject lightning = Find("menu").GetComponent<mainmenu>().ligting;
        var offs = new List<float>();
        // was holds the lightning's active state from the previous frame and starts true, so each
        // true-to-false change records the time a flash went off; the loop stops once Time.time
        // reaches 9.
        for (bool was = true; Time.time < 9; was = lightning.activeSelf)
        {
            Run(FrameTime);
            if (was && !lightning.activeSelf) offs.Add(Time.time);
        }
        // Pairs each off time with the next one and rounds the gaps to tenths, so the first three
        // gaps must be 0.2, 3.1 and 0.2 s; off times of 3.0, 3.2, 6.3 and 6.5 would pass.
        Assert.Equal(new[] { 0.2f, 3.1f, 0.2f }, offs.Zip(offs.Skip(1), (a, b) => Tenths(b - a)).Take(3));

        // The updates notice is still open here, so tapping play must not open the episodes panel.
        // Only the notice's OK button closes it, and that logs exactly one analytics event.
        Tap(play);
        Assert.False(Find("menu/episodes").activeSelf);
        Tap("menu/updates/ok");
        Assert.False(Find("menu/updates").activeSelf);
        Assert.Equal("Updates: ok Button", Find<Analytics>("analytics").events.Single());
        Tap(play);
        Assert.True(Find("menu/episodes").activeSelf);
    }

    /// <summary>
    /// Rounds to one decimal so small differences in frame steps do not break the exact comparison
    /// of gaps.
    /// </summary>
    static float Tenths(float seconds) => (float)System.Math.Round(seconds, 1);
}

public class MenuChoiceTests
{
    /// <summary>
    /// Material names whose renderers stay white when a colour button is pressed; every other
    /// renderer under carOrigin takes the chosen colour.
    /// </summary>
    static readonly string[] Kept = { "spoiler", "fari_zad", "fari_pered", "wheel_black", "engine", "kreslo", "osnova", "rehotka", "car_windows" };

    [Fact]
    public void the_system_language_picks_menu_level_and_hint_texts()
    {
        // With German as the system language, the menu labels must switch, and the level's button
        // and hint texts follow once the level is loaded.
        Play.Title(SystemLanguage.German);
        Assert.Equal("Spielen", Text("menu/play_button/text"));
        Assert.StartsWith("Bleiben Sie über Updates", Text("menu/updates/text"));
        Play.Level("1", SystemLanguage.German);
        Assert.Equal(new[] { "Wiederholung", "Hauptmenüsl", "Weiter" },
            new[] { "replay", "menu", "continue" }.Select(b => Text("GUI/menu_win/menu_win_" + b + "/text")));
        Assert.StartsWith("Klicken Sie zur", Text("hint/left"));
        // The win window's time line only gets its localized prefix after the finish trigger
        // fires.
        Host.Trigger("finish");
        Assert.StartsWith("Zeit : ", Text("GUI/menu_win/menu_win_time/text"));
        // With Japanese, the win and hint texts must come out in English.
        Play.Level("1", SystemLanguage.Japanese);
        Assert.Equal("Replay", Text("GUI/menu_win/menu_win_replay/text"));
        Assert.StartsWith("Tap the right side", Text("hint/left"));
    }

    [Fact]
    public void colour_buttons_repaint_the_menu_car_but_the_kept_materials_and_the_level_car_takes_it()
    {
        Play.Level("1");
        Assert.Equal(Color.red, Find<Renderer>("carOrigin/MeshCar/kuzov").material.color);
        Play.Title();
        // Red and then green are tapped, and only the last tap counts, so the saved ColorR, ColorG
        // and ColorB must be 0, 0.5 and 0.
        Tap("menu/color_button_red");
        Tap("menu/color_button_green");
        Assert.Equal(new[] { 0, 0.5f, 0 }, new[] { "ColorR", "ColorG", "ColorB" }.Select(PlayerPrefs.GetFloat));
        foreach (Renderer r in Find("carOrigin").GetComponentsInChildren<Renderer>())
            Assert.Equal(Kept.Contains(r.sharedMaterial.name) ? new Color(1, 1, 1) : new Color(0, 0.5f, 0), r.material.color);
        // Loading level 1 afterwards must read the saved colour back onto the body.
        Application.LoadLevel("1");
        Run(FrameTime);
        Color paint = Find<Renderer>("carOrigin/MeshCar/kuzov").material.color;
        Assert.Equal((0, 0.5f, 0), (paint.r, paint.g, paint.b));
    }

    [Fact]
    public void the_first_tap_at_the_bottom_right_shows_the_rocks_once()
    {
        Play.Title();
        var menu = Find("menu").GetComponent<mainmenu>();
        Touch(700, 50);
        Assert.True(menu.rocks.activeSelf);
        // Hiding rocks by hand and touching the same corner again checks that the reveal happens
        // once: rocks stay hidden, and the rocks sound was played a single time.
        menu.rocks.SetActive(false);
        Touch(700, 50);
        Assert.False(menu.rocks.activeSelf);
        Assert.Single(Find<AudioSource>("menu").played, menu.rocks_sound);
    }

    [Fact]
    public void the_bridge_list_opens_level_i_plus_1_when_level_i_is_done()
    {
        Play.Title();
        // Only level1 is marked done, so of the 14 buttons the first two are open, and button 2
        // still shows its lock child.
        PlayerPrefs.SetInt("level1", 1);
        GUITexture[] levels = Buttons("levels", 14);
        Tap("menu/play_button");
        Tap("menu/episodes/episod_bridge");
        Assert.True(Shown("menu/levels"));
        Assert.Equal(new[] { true, true }.Concat(Enumerable.Repeat(false, 12)), levels.Select(Open));
        Assert.True(levels[2].transform.Find("lock").gameObject.activeSelf);
    }

    [Fact]
    public void the_locked_city_asks_billing_and_stays_locked_then_opens_with_its_own_keys()
    {
        Play.Title();
        Tap("menu/play_button");
        // Without the City key, tapping the city episode logs the premium offer, keeps the lock
        // shown and leaves the city level list hidden.
        Tap("menu/episodes/episod_city");
        Assert.Contains("Main Menu offer: offer bay premium", Find<Analytics>("analytics").events);
        Assert.True(Shown("menu/episodes/episod_city/lock"));
        Assert.False(Shown("menu/levels_city"));
        // With City and level_city101 set, the reloaded menu must open the city list with its
        // first two buttons unlocked. Tapping the second one loads scene 102 after the fade.
        PlayerPrefs.SetInt("City", 1);
        PlayerPrefs.SetInt("level_city101", 1);
        Application.LoadLevel("menu");
        // The reloaded menu has to be taken past its intro and the updates notice again, just as
        // Play.Title does.
        Run(2.5f);
        GUITexture[] levels = Buttons("levels_city", 12);
        Tap("menu/updates/ok");
        Tap("menu/play_button");
        Tap("menu/episodes/episod_city");
        Assert.Equal(new[] { true, true }.Concat(Enumerable.Repeat(false, 10)), levels.Select(Open));
        Tap(levels[1]);
        Run(2);
        Assert.Equal("102", Application.loadedLevelName);
    }

    [Fact]
    public void a_purchase_saves_tuning_ads_and_city_and_fits_the_kit_while_unpaid_changes_nothing()
    {
        Play.Title();
        Tap("menu/play_button");
        GameObject menu = Find("menu");
        // BilingResult false must leave no City key and keep the lock. BilingResult true must set
        // Tuning, ADS and City to 1, remove the lock and swap the roof for roof_tuning.
        menu.SendMessage("BilingResult", false);
        Assert.False(PlayerPrefs.HasKey("City"));
        Assert.True(Shown("menu/episodes/episod_city/lock"));
        menu.SendMessage("BilingResult", true);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "Tuning", "ADS", "City" }.Select(PlayerPrefs.GetInt));
        Assert.False(Shown("menu/episodes/episod_city/lock"));
        Assert.True(Shown("carOrigin/MeshCar/roof_tuning"));
        Assert.False(Shown("carOrigin/MeshCar/roof"));
        Tap("menu/episodes/episod_city");
        Assert.True(Shown("menu/levels_city"));
    }

    [Fact]
    public void an_open_level_fades_out_and_loads_and_a_locked_one_does_nothing()
    {
        Play.Title();
        GUITexture[] levels = Buttons("levels", 14);
        Tap("menu/play_button");
        Tap("menu/episodes/episod_bridge");
        // levels[1] is locked after a fresh start, so the menu is still loaded 2 s after the tap.
        // levels[0] starts the fade, which is about half done after 1 s, and level 1 is loaded by
        // 2 s.
        Tap(levels[1]);
        Run(2);
        Assert.Equal("menu", Application.loadedLevelName);
        Tap(levels[0]);
        Run(1);
        Assert.InRange(Find<GUITexture>("menu/black_splash").color.a, 0.5f, 0.9f);
        Run(1);
        Assert.Equal("1", Application.loadedLevelName);
    }
}
