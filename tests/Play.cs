// Test helpers: reach the title screen or a level the way the game does, from a fresh start.
using UnityEngine;
using static Host;

static class Play
{
    /// <summary>Boots to the menu, waits out the splash and the play button's slide, and closes the updates notice.</summary>
    public static void Title(SystemLanguage language = SystemLanguage.English)
    {
        Start(language);
        Run(2.5f);
        Tap("menu/updates/ok");
    }

    /// <summary>A collider that is not the car, for a trigger entered or left by something else.</summary>
    public static Collider Stone() => new GameObject("stone").AddComponent<Collider>();

    /// <summary>Boots, then loads the level scene of that name as the menu does.</summary>
    public static void Level(string name, SystemLanguage language = SystemLanguage.English)
    {
        Start(language);
        Run(0.3f);
        Application.LoadLevel(name);
        Run(FrameTime);
    }
}
