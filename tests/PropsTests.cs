// Props and screen-layout jobs: ring, crush_build_window, rotator and
// the GUICorrection scripts and FPS counter on a level scene.
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class PropsTests
{
    /// <summary>
    /// Compares all four fields of the two rects together as one tuple.
    /// </summary>
    static void AssertRect(Rect expected, Rect actual) =>
        Assert.Equal((expected.x, expected.y, expected.width, expected.height), (actual.x, actual.y, actual.width, actual.height));

    [Fact]
    public void the_car_through_the_ring_removes_the_segment_and_shows_the_blocks()
    {
        Play.Level("1");
        // A collider other than the car leaves the ring's seg child in place; only Trigger
        // afterwards removes it and shows the blocks.
        Find("ring").SendMessage("OnTriggerEnter", Play.Stone());
        Assert.NotNull(Find("ring").transform.Find("seg"));
        Trigger("ring");
        Assert.Null(Find("ring").transform.Find("seg"));
        Assert.True(Shown("ring/blocks"));
    }

    [Fact]
    public void any_trigger_sounds_the_windows_and_the_car_shatters_them()
    {
        Play.Level("1");
        // Any collider starts the shards1 sound, but window1 stays until Trigger, after which both
        // windows are gone and shards2 emits.
        Find("building").SendMessage("OnTriggerEnter", Play.Stone());
        Assert.True(Find<AudioSource>("building/shards1").isPlaying);
        Assert.NotNull(Find("building").transform.Find("window1"));
        Trigger("building");
        Assert.Null(Find("building").transform.Find("window1"));
        Assert.Null(Find("building").transform.Find("window2"));
        Assert.True(Find<ParticleEmitter>("building/shards2").emit);
    }

    [Fact]
    public void the_rotator_turns_about_y_at_vec_degrees_a_second()
    {
        Play.Level("1");
        // The yaw reads 90 after one second and 180 after two, which is a turn of 90 degrees a
        // second about y.
        Run(1);
        Assert.Equal(90, Find("rotator").transform.rotation.eulerAngles.y, 1);
        Run(1);
        Assert.Equal(180, Find("rotator").transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void the_win_banner_is_placed_in_screen_tenths_slides_in_with_its_close_button_asks_ads_and_slides_back()
    {
        Play.Level("1");
        Trigger("finish");
        GUITexture banner = Find<GUITexture>("GUI/menu_win/banner"), close = Find<GUITexture>("GUI/menu_win/banner_close");
        // After 0.3 s the banner and the close button are mid-slide, at x 0.24 and y -0.64; by 0.7
        // s both rest at 0.
        Run(0.3f);
        Assert.Equal((0.24f, -0.64f), (banner.transform.position.x, close.transform.position.y), new Near());
        Run(0.4f);
        Assert.Equal((0, 0), (banner.transform.position.x, close.transform.position.y), new Near());
        AssertRect(new Rect(240, 336, 320, 72), banner.pixelInset);
        AssertRect(new Rect(588, 396, 24, 24), close.pixelInset);
        // Ads must be asked for in this order: Admob first, then UnityAds.
        Assert.Equal(new[] { "Admob", "UnityAds" }, Find<Ads>("ads").asked);
        // With update_pos off, widening the screen to 1000 rescales only the banner's width, from
        // 320 to 400 (0.4 of the width). Its x and the close button's inset stay fixed.
        banner.GetComponent<GUICorrection>().update_pos = close.GetComponent<GUICorrection>().update_pos = false;
        Screen.width = 1000;
        Run(FrameTime);
        AssertRect(new Rect(240, 336, 400, 72), banner.pixelInset);
        AssertRect(new Rect(588, 396, 24, 24), close.pixelInset);
        // AnimBack must return both to their start values, x 1 and y -1, within 0.7 s.
        banner.gameObject.SendMessage("AnimBack");
        Run(0.7f);
        Assert.Equal((1, -1), (banner.transform.position.x, close.transform.position.y), new Near());
    }

    /// <summary>
    /// Compares float pairs with a tolerance of 0.01 on each item. GetHashCode returns a constant,
    /// so hashing never separates pairs that Equals treats as near.
    /// </summary>
    class Near : System.Collections.Generic.IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 0.01 && System.Math.Abs(a.Item2 - b.Item2) < 0.01;

        public int GetHashCode((float, float) a) => 0;
    }

    [Fact]
    public void the_sized_marker_scales_takes_NewSize_and_its_pin_sits_over_the_world_point_until_its_timer()
    {
        Play.Level("1");
        GUITexture marker = Find<GUITexture>("marker"), pin = Find<GUITexture>("marker/pin");
        Run(0.6f);
        // The 48-pixel marker is centred on (400, 240), since 376 + 24 = 400 and 216 + 24 = 240;
        // the pin's inset starts at (400, 256).
        AssertRect(new Rect(376, 216, 48, 48), marker.pixelInset);
        AssertRect(new Rect(400, 256, 48, 48), pin.pixelInset);
        Assert.Equal(1.3f, marker.transform.localScale.x, 4);
        // The fourth component of NewSize sets the width: 2 halves it to 24, 0 keeps 48, and -1
        // gives 14.4, which is 0.3 of 48.
        foreach ((float w, float width) in new[] { (2f, 24f), (0f, 48f), (-1f, 14.4f) })
        {
            marker.gameObject.SendMessage("NewSize", new Vector4(1, 2, 3, w));
            Run(FrameTime);
            Assert.Equal(width, marker.pixelInset.width, 3);
        }
        // With root_pos off, the pin moves to about (0, 12.29) within one frame; 2.5 s later its
        // timer has removed the pin.
        pin.GetComponent<GUICorrection_sized>().root_pos = false;
        Run(FrameTime);
        Assert.Equal((0, 12.29f), (pin.pixelInset.x, pin.pixelInset.y), new Near());
        Run(2.5f);
        Assert.Null(marker.transform.Find("pin"));
    }

    [Fact]
    public void the_caption_is_offset_and_sized_from_the_screen_starts_hidden_and_Naezd_brings_it_in()
    {
        Play.Level("1");
        var caption = Find<GUIText>("GUI/caption");
        Run(FrameTime);
        // One frame in, the caption sits at offset (360, 432) with font size 120 and is fully
        // transparent. Naezd shrinks it to 23 or 24 and fades it in within 0.5 s, and re-enabling
        // the object resets both.
        Assert.Equal((360, 432, 120, 0), (caption.pixelOffset.x, caption.pixelOffset.y, caption.fontSize, caption.color.a));
        caption.gameObject.SendMessage("Naezd");
        Run(0.5f);
        Assert.InRange(caption.fontSize, 23, 24);
        Assert.Equal(1, caption.color.a, 4);
        caption.gameObject.SetActive(false);
        caption.gameObject.SetActive(true);
        Run(FrameTime);
        Assert.Equal((120, 0), (caption.fontSize, caption.color.a));
    }

    [Fact]
    public void the_fps_counter_shows_the_average_rate_and_turns_off_without_a_GUIText()
    {
        Play.Level("1");
        // After 0.6 s the counter reads 60.00, while a NewBehaviourScript on an object without a
        // GUIText disables itself on its first frame.
        Run(0.6f);
        Assert.Equal("60.00", Text("fps"));
        var bare = new GameObject("bare").AddComponent<NewBehaviourScript>();
        Run(FrameTime);
        Assert.False(bare.enabled);
    }
}
