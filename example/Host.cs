// The host's part that the engine would do: a fresh start on the build list, frames of 1/60 s,
// and the player's touches; also used by the tests to drive the same scenes.
using System;
using System.Linq;
using UnityEngine;

public static class Host
{
    public const float FrameTime = 1f / 60;

    /// <summary>Empties the saved data, registers the scenes and loads index 0.</summary>
    public static void Start(SystemLanguage language = SystemLanguage.English)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        (Screen.width, Screen.height, Application.systemLanguage) = (800, 480, language);
        Scenes.Register();
        Engine.Load(0);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            Engine.Frame(FrameTime);
    }

    /// <summary>One frame with this one touch on the screen.</summary>
    public static void Touch(float x, float y, TouchPhase phase = TouchPhase.Began, int finger = 0)
    {
        Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase, fingerId = finger } };
        Engine.Frame(FrameTime);
        Input.touches = new Touch[0];
    }

    /// <summary>A touch on the middle of this texture.</summary>
    public static void Tap(GUITexture t) => Touch(t.transform.position.x * Screen.width + t.pixelInset.x + t.pixelInset.width / 2,
        t.transform.position.y * Screen.height + t.pixelInset.y + t.pixelInset.height / 2);

    public static void Tap(string path) => Tap(Find<GUITexture>(path));

    /// <summary>An object of the scene by its path from a root object, such as "GUI/menu_win".</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject root = Engine.objects.First(g => g.transform.parent is null && g.name == parts[0]);
        return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
    }

    public static T Find<T>(string path) where T : Component => Find(path).GetComponent<T>();

    public static bool Shown(string path) => Find(path).activeInHierarchy;

    public static string Text(string path) => Find<GUIText>(path).text;

    /// <summary>The menu's level buttons of that list ("levels" or "levels_city"), held before the menu renames them.</summary>
    public static GUITexture[] Buttons(string list, int count) =>
        Enumerable.Range(1, count).Select(i => Find<GUITexture>("menu/" + list + "/" + i)).ToArray();

    /// <summary>Whether the menu shows this level button as open (its number, not its lock).</summary>
    public static bool Open(GUITexture level) => level.transform.Find("num").gameObject.activeSelf;

    /// <summary>The host reports a hit on the car's part, at that speed.</summary>
    public static void Crash(string part, float speed)
    {
        Collider hit = Find<Collider>("carOrigin/MeshCar/" + part);
        Find("carOrigin").SendMessage("OnCollisionEnter", new Collision
        {
            contacts = new[] { new ContactPoint { point = hit.transform.position, thisCollider = hit } },
            relativeVelocity = new Vector3(0, 0, -speed)
        });
    }

    /// <summary>The host reports the car entering or leaving a trigger.</summary>
    public static void Trigger(string zone, string message = "OnTriggerEnter") =>
        Find(zone).SendMessage(message, Find<Collider>("carOrigin/MeshCar/kuzov"));
}
