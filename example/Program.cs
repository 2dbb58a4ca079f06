// Starts the game as the engine would (scene 0, frames of 1/60 s) and plays one short round,
// printing what the screen shows at each step.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one scripted round through Host and prints what each step leaves on screen, each line
/// prefixed "&gt; ": boot, the updates notice, painting the menu car, the bridge level list, one
/// bridge level from start line to finish, and the return to the menu. Most steps are a Host tap,
/// touch, trigger or crash followed by whole frames of 1/60 s, so each print reads the state the
/// scripts left after those frames. The exit code tells whether bridge level 2 shows as open on the
/// second visit.
/// </summary>
static class Program
{
    /// <summary>
    /// Flattens multi-line screen texts onto one output line.
    /// </summary>
    static void Say(string line) => Console.WriteLine("> " + line.Replace(Environment.NewLine, " "));

    /// <summary>From the title: Play, the locked city episode, then bridge; prints each screen and gives the level buttons.</summary>
    static GUITexture[] OpenBridge()
    {
        // Fetched by path ("menu/levels/1" to "14") before any tap, so the array keeps these same
        // objects for the taps and checks that follow.
        GUITexture[] levels = Host.Buttons("levels", 14);
        Host.Tap("menu/play_button");
        // One second is 60 frames of 1/60 s.
        Host.Run(1);
        Say("Play: episodes " + (Host.Shown("menu/episodes") ? "shown" : "hidden"));
        Host.Tap("menu/episodes/episod_city");
        Say("city episode: lock " + (Host.Shown("menu/episodes/episod_city/lock") ? "still shown" : "gone") + ", city levels " + (Host.Shown("menu/levels_city") ? "shown" : "hidden"));
        Host.Tap("menu/episodes/episod_bridge");
        Say("bridge levels: " + string.Join(", ", levels.Select((l, i) => (i + 1) + (Host.Open(l) ? " open" : " locked"))));
        return levels;
    }

    static int Main()
    {
        Host.Start();
        // 0.3 s rounds to 18 frames.
        Host.Run(0.3f);
        Say("boot: scene " + Application.loadedLevelName);
        Host.Run(2);
        Say("updates notice: " + Host.Text("menu/updates/text"));
        // Tapped while the updates notice is still up; the colour is read again after OK for
        // comparison.
        Host.Tap("menu/color_button_blue");
        Color paint = Host.Find<Renderer>("carOrigin/MeshCar/kuzov").material.color;
        Say($"tap on blue before OK: car still ({paint.r}, {paint.g}, {paint.b})");
        Host.Tap("menu/updates/ok");
        Say("OK: updates notice " + (Host.Shown("menu/updates") ? "shown" : "closed"));
        Host.Tap("menu/color_button_blue");
        paint = Host.Find<Renderer>("carOrigin/MeshCar/kuzov").material.color;
        Say($"blue: car painted ({paint.r}, {paint.g}, {paint.b}), saved ColorB {PlayerPrefs.GetFloat("ColorB")}");
        GUITexture[] levels = OpenBridge();
        // levels[1] is button "2"; the scene name printed after 2 s shows whether the tap loaded
        // anything.
        Host.Tap(levels[1]);
        Host.Run(2);
        Say("tap on locked level 2: scene " + Application.loadedLevelName);
        Host.Tap(levels[0]);
        Host.Run(2);
        Say("tap on level 1: scene " + Application.loadedLevelName);

        Host.Run(2);
        Say($"fade in: black splash alpha {Host.Find<GUITexture>("GUI/black_splash").color.a:F2}");
        Host.Trigger("start");
        Host.Run(1);
        Say("start line: timer " + Host.Text("GUI/timer/text"));
        var wheel = Host.Find<WheelCollider>("carOrigin/wheel1");
        // x 600 lies right of the middle (400) of the 800 px wide screen that Host.Start sets; the
        // touch lasts one frame.
        Host.Touch(600, 240);
        // Nothing here simulates physics, so the car's speed is set by hand.
        Host.Find<Rigidbody>("carOrigin").velocity = new Vector3(25, 0, 0);
        Host.Run(1);
        Say($"touch on the right half: torque {wheel.motorTorque}, brake {wheel.brakeTorque}");
        Host.Crash("kuzov", 48);
        Host.Run(0.5f);
        Say("crash at 48: damage " + Host.Find<car_control>("carOrigin").damage);
        // The lift arrives as an Ended touch in its own frame, and then no touches remain.
        Host.Touch(600, 240, TouchPhase.Ended);
        Say($"touch lifted: torque {wheel.motorTorque}, brake {wheel.brakeTorque}");
        Host.Trigger("finish");
        Say($"finish: {Host.Text("GUI/menu_win/menu_win_time/text")} | {Host.Text("GUI/menu_win/menu_win_demage/text")} | {Host.Text("GUI/menu_win/menu_win_topspeed/text")}");
        Host.Tap("GUI/menu_win/menu_win_menu");
        // 2.3 s rounds to 138 frames.
        Host.Run(2.3f);
        Say("Main Menu: scene " + Application.loadedLevelName);
        Host.Run(2);
        Host.Tap("menu/updates/ok");
        levels = OpenBridge();
        // Returns 0 when button 2 shows its number after level 1 was finished, and 1 otherwise.
        return Host.Open(levels[1]) ? 0 : 1;
    }
}
