// Plain stand-ins for the three services that the scripts find by tag: analytics ("analit"),
// billing ("Biling") and ads ("ads"). None reaches a network; each writes one line a call so a
// run shows what was asked, and keeps what it was asked for.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Analytics stand-in: records each event with its category.</summary>
public class Analytics : MonoBehaviour
{
    string category;
    public readonly List<string> events = new List<string>();

    public virtual void SetCategory(string name)
    {
        category = name;
        print("analytics: category " + name);
    }

    public virtual void SendEventMy(string name)
    {
        events.Add(category + ": " + name);
        print("analytics: " + category + ": " + name);
    }
}

/// <summary>Billing stand-in: shows no shop and answers unpaid at once to the object its scene wires to it.</summary>
public class Billing : MonoBehaviour
{
    public GameObject receiver;

    public virtual void OpenOffer()
    {
        print("billing: offer asked, answered unpaid");
        receiver.SendMessage("BilingResult", false, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Ads stand-in: shows nothing and records the network asked.</summary>
public class Ads : MonoBehaviour
{
    public readonly List<string> asked = new List<string>();

    void Show(string network)
    {
        asked.Add(network);
        print("ads: " + network + " asked");
    }

    public virtual void ShowAdbuddiz() => Show("Adbuddiz");

    public virtual void ShowAdmob() => Show("Admob");

    public virtual void ShowUnityAds() => Show("UnityAds");

    public virtual void ShowLeadbolt() => Show("Leadbolt");
}
