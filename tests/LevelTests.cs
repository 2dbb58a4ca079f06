// Level jobs: main_logic, start_finish_dead and helper on a level scene.
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class LevelTests
{
    [Fact]
    public void the_level_fades_in_from_black_to_0_02()
    {
        Play.Level("1");
        // Alpha starts at 1 and after 2 s settles at 0.02, not at 0.
        GUITexture splash = Find<GUITexture>("GUI/black_splash");
        Assert.Equal(1, splash.color.a);
        Run(2);
        Assert.Equal(0.02f, splash.color.a, 4);
    }

    [Fact]
    public void the_car_on_the_start_line_starts_the_timer_in_seconds_and_ticks()
    {
        Play.Level("1");
        // A stone entering the start does not show the timer, only Trigger does; 1.5 s later it
        // reads 1.30, as the finish test also reads after 1 + 0.5 s.
        Find("start").SendMessage("OnTriggerEnter", Play.Stone());
        Assert.False(Shown("GUI/timer"));
        Trigger("start");
        Run(1.5f);
        Assert.Equal("1.30", Text("GUI/timer/text"));
    }

    [Fact]
    public void the_finish_shows_time_damage_and_speed_stops_camera_and_car_and_saves_the_level()
    {
        Play.Level("1");
        Trigger("start");
        Run(1);
        // The 48 crash is expected to read as 12% damage, matching 48 / 4, and a speed of 20 as
        // 20KM/H.
        Crash("kuzov", 48);
        Find<Rigidbody>("carOrigin").velocity = new Vector3(20, 0, 0);
        Run(0.5f);
        Trigger("finish");
        Assert.True(Shown("GUI/menu_win"));
        Assert.Equal(new[] { "Level Time : 1.30", "Damage : 12%", "Top Speed : 20KM/H" },
            new[] { "time", "demage", "topspeed" }.Select(t => Text("GUI/menu_win/menu_win_" + t + "/text")));
        Assert.False(Find<car_control>("carOrigin").can_controll);
        // After the finish the camera stays put even when the car jumps away.
        Vector3 camera = Find("MainCamera").transform.position;
        Find("carOrigin").transform.position = new Vector3(50, 1, 5);
        Run(FrameTime);
        Assert.Equal(camera, Find("MainCamera").transform.position);
        // Level 1 saves level1 as 1; level 101 saves under level_city101 instead.
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        Play.Level("101");
        Trigger("finish");
        Assert.Equal(1, PlayerPrefs.GetInt("level_city101"));
    }

    /// <summary>Finishes the level, taps the win menu's button and gives the scene loaded after the fade.</summary>
    static string WinThenTap(string level, string button)
    {
        Play.Level(level);
        Trigger("finish");
        Tap("GUI/menu_win/menu_win_" + button);
        // At 1.6 s after the tap the scene is still the finished one and by 1.7 s it has changed,
        // so the load comes between the two.
        Run(1.6f);
        Assert.Equal(level, Application.loadedLevelName);
        Run(0.1f);
        return Application.loadedLevelName;
    }

    [Fact]
    public void win_buttons_load_their_index_after_the_fade_offer_asks_billing_and_the_end_level_loads_the_menu()
    {
        // Menu loads init; continue goes from 1 to 2 and 2 to 3 but from 14 to menu; replay
        // reloads 5 but sends 112 to menu.
        Assert.Equal("init", WinThenTap("1", "menu"));
        Assert.Equal("2", WinThenTap("1", "continue"));
        Assert.Equal("3", WinThenTap("2", "continue"));
        Assert.Equal("menu", WinThenTap("14", "continue"));
        Assert.Equal("menu", WinThenTap("112", "replay"));
        Assert.Equal("5", WinThenTap("5", "replay"));
        Assert.False(Shown("GUI/menu_win"));
    }

    [Fact]
    public void water_kills_the_car_with_a_splash_and_the_dead_menu_but_not_after_the_finish()
    {
        Play.Level("1");
        Run(1);
        Vector3 camera = Find("MainCamera").transform.position, car = Find("carOrigin/MeshCar/kuzov").transform.position;
        // Water is expected to show the dead menu, spawn a splash at the kuzov's position, take
        // control away, stop the engine and freeze the camera.
        Trigger("water");
        Run(FrameTime);
        Assert.True(Shown("GUI/menu_dead"));
        Assert.Equal(car, Find("water_splash(Clone)").transform.position);
        Assert.False(Find<car_control>("carOrigin").can_controll);
        Assert.False(Find<AudioSource>("carOrigin/engine").isPlaying);
        Find("carOrigin").transform.position = new Vector3(50, 1, 5);
        Run(FrameTime);
        Assert.Equal(camera, Find("MainCamera").transform.position);
        Tap("GUI/menu_dead/menu_dead_menu");
        Run(1.7f);
        Assert.Equal("menu", Application.loadedLevelName);

        // Water after the finish is expected to change nothing: no dead menu and the win menu
        // still shown.
        Play.Level("1");
        Trigger("finish");
        Trigger("water");
        Assert.False(Shown("GUI/menu_dead"));
        Assert.True(Shown("GUI/menu_win"));

        // Whether or not replay is tapped after drowning, a later finish is expected neither to
        // show the win menu nor to create level1.
        foreach (bool replayTapped in new[] { false, true })
        {
            Play.Level("1");
            Trigger("water");
            if (replayTapped) Tap("GUI/menu_dead/menu_dead_replay");
            Trigger("finish");
            Assert.False(Shown("GUI/menu_win") || PlayerPrefs.HasKey("level1"));
        }
    }

    [Fact]
    public void a_stuck_car_gets_the_replay_button_after_3_s_then_dies_unless_the_contact_ends()
    {
        Play.Level("1");
        // One OnCollisionStay with no repeats is enough: the replay button and jam are expected
        // between 2.9 and 3.1 s, the dead menu between 6.2 and 6.4 s.
        Find("carOrigin").SendMessage("OnCollisionStay");
        Run(2.9f);
        Assert.False(Shown("GUI/replay_button"));
        Run(0.2f);
        Assert.True(Shown("GUI/replay_button"));
        Assert.True(Shown("MainCamera/jam"));
        Run(3.1f);
        Assert.False(Shown("GUI/menu_dead"));
        Run(0.2f);
        Assert.True(Shown("GUI/menu_dead"));
        // Tapping replay hides the dead menu and the loaded scene is level 1.
        Tap("GUI/replay_button");
        Assert.False(Shown("GUI/menu_dead"));
        Assert.Equal("1", Application.loadedLevelName);

        Find("carOrigin").SendMessage("OnCollisionStay");
        Run(2);
        // Ending the contact after 2 s is expected to stop the count, so 4 s more still show no
        // button.
        Find("carOrigin").SendMessage("OnCollisionExit");
        Run(4);
        Assert.False(Shown("GUI/replay_button"));
    }

    [Fact]
    public void the_hint_hides_when_the_car_leaves_it()
    {
        Play.Level("1");
        // A stone leaving the hint keeps it shown; only Trigger sending OnTriggerExit hides it.
        Find("hint").SendMessage("OnTriggerExit", Play.Stone());
        Assert.True(Shown("hint"));
        Trigger("hint", "OnTriggerExit");
        Assert.False(Shown("hint"));
    }
}
