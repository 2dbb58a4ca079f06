// Menu and flow jobs (M1-M9 of JOBS.md), each from a fresh start on the example's scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void M1_boot_loads_the_menu_after_0_2_s()
    {
        Start();
        Run(0.19f);
        Assert.Equal("init", Application.loadedLevelName);
        Run(FrameTime);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void M2_splash_fades_play_slides_in_lightning_flickers_and_only_OK_closes_the_notice()
    {
        Start();
        Run(1);
        GUITexture splash = Find<GUITexture>("menu/black_splash"), play = Find<GUITexture>("menu/play_button");
        Assert.InRange(splash.color.a, 0.1f, 0.9f);
        Assert.Equal(1, play.transform.position.x);
        Run(1.4f);
        Assert.Equal(0, splash.color.a, 3);
        Assert.Equal(0, play.transform.position.x, 3);
        GameObject lightning = Find("menu").GetComponent<mainmenu>().ligting;
        var offs = new List<float>();
        for (bool was = true; Time.time < 9; was = lightning.activeSelf)
        {
            Run(FrameTime);
            if (was && !lightning.activeSelf) offs.Add(Time.time);
        }
        Assert.Equal(new[] { 0.2f, 3.1f, 0.2f }, offs.Zip(offs.Skip(1), (a, b) => Tenths(b - a)).Take(3));

        Tap(play);
        Assert.False(Find("menu/episodes").activeSelf);
        Tap("menu/updates/ok");
        Assert.False(Find("menu/updates").activeSelf);
        Assert.Equal("Updates: ok Button", Find<Analytics>("analytics").events.Single());
        Tap(play);
        Assert.True(Find("menu/episodes").activeSelf);
    }

    static float Tenths(float seconds) => (float)System.Math.Round(seconds, 1);
}
