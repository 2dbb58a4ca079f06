// The host's scenes, built in code in place of the engine's scene files: the fewest objects
// that the scripts look up (each Find path, tag and component), with blank placeholder art.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every scene of the build list in code. Register adds the init scene, the menu and 26
/// level scenes to Engine.scenes as closures, and Engine.Load runs each one while it marks
/// building, so behaviours are not woken mid-build. Menu and Level create the object trees that the
/// scripts reach by name path, tag and component, and both of them call Car and Services. Make,
/// Texture, Text, Part and Prefab are small builders for named, parented objects. Art is reduced to
/// named clips with set lengths, named materials and cube-corner meshes.
/// </summary>
public static class Scenes
{
    /// <summary>Build order: 0 init, 1 menu, 2..15 bridge levels 1..14, 16..27 city levels 101..112.</summary>
    public static void Register()
    {
        // Index 0: a single object holding initload.
        Engine.scenes.Add(("init", () => Make("init").AddComponent<initload>()));
        Engine.scenes.Add(("menu", Menu));
        for (int n = 1; n <= 14; n++)
        {
            // A for loop has one shared variable, so every lambda capturing n would see 15 once
            // the loop ends; this copy gives each scene its own number.
            int level = n;
            // Scene name "1" to "14" at indices 2 to 15; only 14 is the end level and only 2 has
            // the offer.
            Engine.scenes.Add((n.ToString(), () => Level(false, level == 14, level == 2)));
        }
        for (int n = 101; n <= 112; n++)
        {
            int level = n;
            // Indices 16 to 27; only 112 is the end level, and no city level has the offer.
            Engine.scenes.Add((n.ToString(), () => Level(true, level == 112, false)));
        }
    }

    /// <summary>
    /// The parent setter keeps the world position, so localPosition is zeroed after it and the new
    /// object sits at its parent's origin. SetActive returns early when nothing changes, so only
    /// active false does anything here.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3();
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// HitTest adds the position in screen fractions to this inset, so for a texture whose parents
    /// all sit at the origin the inset is its pixel rectangle: "ok" at (350, 100, 100, 60) covers x
    /// 350 to 450 and y 100 to 160.
    /// </summary>
    static GUITexture Texture(string name, Transform parent, float x, float y, float width, float height)
    {
        var t = Make(name, parent).AddComponent<GUITexture>();
        t.pixelInset = new Rect(x, y, width, height);
        return t;
    }

    static GUIText Text(string name, Transform parent) => Make(name, parent).AddComponent<GUIText>();

    /// <summary>
    /// Clips get 0.5 s unless a length is given.
    /// </summary>
    static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

    /// <summary>An object that Instantiate copies, kept under an inactive holder so that it is not itself in play.</summary>
    static GameObject Prefab(string name) => Make(name, Make("prefabs_" + name, null, false).transform);

    /// <summary>
    /// The tags are matched exactly by FindGameObjectWithTag, so their spelling must stay as it is.
    /// Billing gets the object that receives its messages.
    /// </summary>
    static void Services(GameObject billingReceiver)
    {
        Make("analytics", null, true, "analit").AddComponent<Analytics>();
        Make("billing", null, true, "Biling").AddComponent<Billing>().receiver = billingReceiver;
        Make("ads", null, true, "ads").AddComponent<Ads>();
    }

    static void Menu()
    {
        GameObject menu = Make("menu");
        menu.AddComponent<AudioSource>();
        var logic = menu.AddComponent<mainmenu>();
        Transform root = menu.transform;
        // Full-screen (800 by 480) and opaque black at the start.
        Texture("black_splash", root, 0, 0, 800, 480).color = new Color(0, 0, 0, 1);
        // Sits at screen fraction x 1 (800 px) with an empty inset; the numbers set on its
        // GUICorrection are its layout values.
        GUITexture play = Texture("play_button", root, 0, 0, 0, 0);
        play.transform.localPosition = new Vector3(1, 0, 0);
        var slide = play.gameObject.AddComponent<GUICorrection>();
        (slide.xp, slide.yp, slide.xs, slide.ys, slide.right_left) = (4, 4, 2, 1, true);
        Text("text", play.transform);
        // Starts inactive; Host.Shown reads activeInHierarchy, so the list and all its buttons
        // count as hidden until it is switched on.
        GameObject episodes = Make("episodes", root, false);
        Texture("episod_bridge", episodes.transform, 150, 200, 200, 100);
        // The lock is a child of episod_city, giving the path "menu/episodes/episod_city/lock";
        // its rectangle (520 to 580, 230 to 270) lies inside the city button's (450 to 650, 200 to
        // 300).
        Texture("lock", Texture("episod_city", episodes.transform, 450, 200, 200, 100).transform, 520, 230, 60, 40);
        foreach ((string name, int count) in new[] { ("levels", 14), ("levels_city", 12) })
        {
            GameObject list = Make(name, root, false);
            for (int i = 0; i < count; i++)
            {
                // Seven buttons per row, 100 px apart; i = 8 (button "9") lands at x 60 + 1 * 100
                // = 160 and y 300 - 1 * 100 = 200.
                GUITexture level = Texture((i + 1).ToString(), list.transform, 60 + i % 7 * 100, 300 - i / 7 * 100, 80, 80);
                // Both children start hidden; Host.Open reads num's activeSelf.
                Make("num", level.transform, false);
                Make("lock", level.transform, false);
            }
        }
        GameObject updates = Make("updates", root, false);
        Text("text", updates.transform);
        Texture("ok", updates.transform, 350, 100, 100, 60);
        // Names are kept as spelled because Host taps "menu/color_button_" plus the name; buttons
        // step down 45 px from y 400, so black (k = 7) sits at y 85.
        string[] colours = { "red", "blue", "blue_white", "green", "green_white", "yelow", "purple", "black" };
        for (int k = 0; k < colours.Length; k++)
            Texture("color_button_" + colours[k], root, 10, 400 - 45 * k, 40, 40);
        // ligting starts active, rocks inactive, both as root objects.
        logic.ligting = Make("ligting");
        logic.rocks = Make("rocks", null, false);
        (logic.rocks_sound, logic.button_sound) = (Clip("rocks"), Clip("button"));
        // The menu's car is the demo one.
        Car(true);
        Services(menu);
    }

    /// <summary>The car: a demo car in the menu (braked, not driven), the player's car in a level.</summary>
    static GameObject Car(bool demo)
    {
        // Tagged Player and placed at (0, 1, 5).
        GameObject car = Make("carOrigin", null, true, "Player");
        car.transform.localPosition = new Vector3(0, 1, 5);
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<AudioSource>();
        var control = car.AddComponent<car_control>();
        (control.demo, control.can_controll) = (demo, !demo);
        control.small_hits = new[] { Clip("small_hit1", 0.3f), Clip("small_hit2", 0.3f) };
        control.big_hits = new[] { Clip("big_hit", 0.6f) };
        control.jam_sound = Clip("jam");
        // Only the level car gets the deform component.
        if (!demo)
        {
            var dents = car.AddComponent<deform>();
            (dents.maxDeform, dents.bounceBackSpeed) = (0.5f, 2);
        }
        // Even i go right (x 1.2) and odd left, and i 1 and 2 are at the front (z 1.5): wheel3
        // ends at (-1.2, -0.5, -1.5). Each collider also gets a visible part named wheel{i}m.
        for (int i = 1; i <= 4; i++)
        {
            Make("wheel" + i, car.transform).AddComponent<WheelCollider>().transform.localPosition =
                new Vector3(i % 2 == 0 ? 1.2f : -1.2f, -0.5f, i <= 2 ? 1.5f : -1.5f);
            Part("wheel" + i + "m", car.transform, "wheel_black");
        }
        Make("hits", car.transform).AddComponent<AudioSource>();
        Make("dust", car.transform).AddComponent<ParticleEmitter>();
        GameObject engine = Make("engine", car.transform);
        engine.AddComponent<AudioSource>();
        var sound = engine.AddComponent<engine_sound>();
        sound.sounds_engine = new[] { Clip("engine_idle"), Clip("engine_low"), Clip("engine_high") };
        (sound.gears_ratio, sound.max_rpm) = (new float[] { 0, 500, 1500, 3000 }, 2500);
        // Body parts go under MeshCar, giving paths such as "carOrigin/MeshCar/kuzov" that Host
        // uses for crashes and triggers.
        Transform body = Make("MeshCar", car.transform).transform;
        foreach (string name in new[] { "kuzov", "roof", "kapot", "obves_pered", "kapot_t", "obves_left", "obves_right",
                     "roof_tuning", "zad_obves", "left_door", "right_door" })
            Part(name, body, name);
        // Both bumpers get a joint with fors 30.
        foreach (string name in new[] { "bamper_pered", "bamper_zad" })
            Part(name, body, name).AddComponent<joint>().fors = 30;
        // The spoiler is a child of the boot part, not of MeshCar.
        Part("spoiler", Part("bogaj", body, "bogaj").transform, "spoiler");
        // Glass is the one joint flagged as glass, with the debris prefab and its own sound.
        var glass = Part("glass", body, "car_windows").AddComponent<joint>();
        (glass.glass, glass.debris, glass.glass_sound) = (true, Prefab("debris"), Clip("glass"));
        // Object names get a "_part" suffix, while the materials keep the bare name.
        foreach (string name in new[] { "fari_zad", "fari_pered", "engine", "kreslo", "osnova", "rehotka" })
            Part(name + "_part", body, name);
        return car;
    }

    /// <summary>A car part: a collider, a placeholder mesh (a unit cube's corners) and a material of that name.</summary>
    static GameObject Part(string name, Transform parent, string material)
    {
        // Every part has a collider, a mesh and a renderer.
        GameObject part = Make(name, parent);
        part.AddComponent<Collider>();
        // Bits 0, 1 and 2 of i pick x, y and z, each ±0.5: i = 5 (binary 101) gives (0.5, -0.5,
        // 0.5).
        part.AddComponent<MeshFilter>().mesh = new Mesh
        {
            name = name,
            vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f)).ToArray()
        };
        // Set as the shared material; reading material later makes a per-renderer copy named "name
        // (Instance)".
        part.AddComponent<Renderer>().sharedMaterial = new Material(material);
        return part;
    }

    /// <summary>
    /// city, endLevel and offer come from Register; the level number itself is never passed in.
    /// </summary>
    static void Level(bool city, bool endLevel, bool offer)
    {
        // The GUI root is tagged GUI and also receives billing messages (see Services at the end).
        GameObject gui = Make("GUI", null, true, "GUI");
        gui.AddComponent<AudioSource>();
        var logic = gui.AddComponent<main_logic>();
        (logic.city, logic.end_level, logic.offer, logic.button_sound) = (city, endLevel, offer, Clip("button"));
        Transform root = gui.transform;
        // The win menu starts hidden; each result text sits at "menu_win/<name>/text".
        GameObject win = Make("menu_win", root, false);
        foreach (string name in new[] { "menu_win_time", "menu_win_demage", "menu_win_topspeed" })
            Text("text", Make(name, win.transform).transform);
        string[] buttons = { "menu_win_replay", "menu_win_menu", "menu_win_continue" };
        for (int k = 0; k < buttons.Length; k++)
            Text("text", Texture(buttons[k], win.transform, 100 + 225 * k, 100, 150, 60).transform);
        // Both start with empty insets, at screen fractions (1, 0) and (0, -1), so their layout
        // comes from the GUICorrection values below.
        GUITexture banner = Texture("banner", win.transform, 0, 0, 0, 0), close = Texture("banner_close", win.transform, 0, 0, 0, 0);
        banner.transform.localPosition = new Vector3(1, 0, 0);
        close.transform.localPosition = new Vector3(0, -1, 0);
        var slideIn = banner.gameObject.AddComponent<GUICorrection>();
        (slideIn.xp, slideIn.yp, slideIn.xs, slideIn.ys, slideIn.right_left, slideIn.first_anim) = (3, 7, 4, 1.5f, true, true);
        (slideIn.second_obj, slideIn.needAd, slideIn.admob, slideIn.Unityads) = (close.gameObject, true, true, true);
        var closeSlide = close.gameObject.AddComponent<GUICorrection>();
        (closeSlide.xp, closeSlide.yp, closeSlide.xs, closeSlide.ys) = (7.5f, 8.5f, 0.5f, 0.5f);
        (closeSlide.down_up, closeSlide.fixedsize, closeSlide.center) = (true, true, true);
        GameObject dead = Make("menu_dead", root, false);
        Texture("menu_dead_replay", dead.transform, 200, 100, 150, 60);
        Texture("menu_dead_menu", dead.transform, 450, 100, 150, 60);
        // Made and then hidden at once.
        Texture("replay_button", root, 700, 400, 80, 60).gameObject.SetActive(false);
        Texture("black_splash", root, 0, 0, 800, 480).color = new Color(0, 0, 0, 1);
        // The timer starts hidden, with its text one level down.
        Text("text", Make("timer", root, false).transform);
        GUIText caption = Text("caption", root);
        caption.text = "Go!";
        var captionLayout = caption.gameObject.AddComponent<GUICorrectionText>();
        (captionLayout.sizet, captionLayout.xp, captionLayout.yp, captionLayout.ned_resize) = (0.5f, 4.5f, 9, true);

        // The marker is a root object, not a child of GUI.
        GUITexture marker = Texture("marker", null, 0, 0, 0, 0);
        var markerLayout = marker.gameObject.AddComponent<GUICorrection_sized>();
        (markerLayout.xp, markerLayout.yp, markerLayout.xs, markerLayout.ys) = (5, 5, 1, 1);
        (markerLayout.fixedsize, markerLayout.center, markerLayout.scaling) = (true, true, true);
        var pin = Texture("pin", marker.transform, 0, 0, 0, 0).gameObject.AddComponent<GUICorrection_sized>();
        (pin.WorldPosition, pin.WorldPos, pin.xs, pin.ys) = (true, new Vector3(0, 1, 25), 1, 1);
        (pin.root_pos, pin.correct, pin.timer_need, pin.time_des) = (true, new Vector3(0.5f, 0.5f, 0), true, 3);

        Car(false);
        // Tagged MainCamera; camera_control gets vec (0, 2, -10).
        GameObject cam = Make("MainCamera", null, true, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<camera_control>().vec = new Vector3(0, 2, -10);
        // The jam object under the camera starts hidden; its child holds the renderer with the
        // "jam" material.
        Make("jam_ind", Make("jam", cam.transform, false).transform).AddComponent<Renderer>().sharedMaterial = new Material("jam");
        foreach (string name in new[] { "start", "finish", "water" })
        {
            // Each zone's flags follow from its name, so exactly one flag is set per zone; only
            // water gets the splash prefab.
            var zone = Make(name).AddComponent<start_finish_dead>();
            (zone.start, zone.finish, zone.dead) = (name == "start", name == "finish", name == "water");
            if (zone.dead) zone.water_splash = Prefab("water_splash");
        }
        GameObject hint = Make("hint");
        hint.AddComponent<helper>();
        Text("left", hint.transform);
        Text("right", hint.transform);
        Texture("help_gui", hint.transform, 200, 300, 400, 100);
        // The ring gets a seg child and a blocks child that starts hidden.
        GameObject ring = Make("ring");
        ring.AddComponent<ring>();
        Make("seg", ring.transform);
        Make("blocks", ring.transform, false);
        GameObject turner = Make("rotator");
        turner.AddComponent<Rigidbody>();
        turner.AddComponent<rotator>().vec = 90;
        GameObject building = Make("building");
        var windows = building.AddComponent<crush_build_window>();
        // objs and effect are parallel two-item lists; only the first effect has an AudioSource.
        windows.objs = new[] { Make("window1", building.transform), Make("window2", building.transform) };
        windows.effect = new[] { Make("shards1", building.transform).AddComponent<ParticleEmitter>(), Make("shards2", building.transform).AddComponent<ParticleEmitter>() };
        windows.effect[0].gameObject.AddComponent<AudioSource>();
        Make("fps").AddComponent<GUIText>().gameObject.AddComponent<NewBehaviourScript>();
        // Services come last in the level, with GUI as the billing receiver.
        Services(gui);
    }
}
