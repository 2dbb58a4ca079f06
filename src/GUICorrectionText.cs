/*
 * Sizes and places a GUIText from screen-relative values, and can fade it in while it shrinks.
 * Update converts xp, yp and sizet to pixels every frame. OnEnable and Naezd change sizet and the
 * alpha, and Update picks those changes up.
 */
using System;
using UnityEngine;

[Serializable]
public class GUICorrectionText : MonoBehaviour
{
    public float sizet;

    public float xp;

    public float yp;

    public bool ned_resize;

    private float screenx;

    private float screeny;

    public virtual void OnEnable()
    {
        // Prepares the starting state for Naezd: large text and fully transparent.
        if (ned_resize)
        {
            print("Resized");
            sizet = 2.5f;
            Color color = GetComponent<GUIText>().color;
            color.a = 0;
            GetComponent<GUIText>().color = color;
        }
    }

    public virtual void Update()
    {
        screeny = Screen.height / 10;
        screenx = Screen.width / 10;
        GetComponent<GUIText>().pixelOffset = new Vector2(screenx * xp, screeny * yp);
        // sizet is in tenths of the screen height. On a 1080-pixel screen, 2.5 gives a font size
        // of 270.
        GetComponent<GUIText>().fontSize = (int) (screeny * sizet);
    }

    /// <summary>
    /// Over 20 steps of 0.01 s, sizet drops by 2.0 and the alpha rises by 1.0. Starting from
    /// OnEnable's 2.5 and 0, the text ends at size 0.5 and fully opaque.
    /// </summary>
    public virtual System.Collections.IEnumerator Naezd()
    {
        print("NAEZD");
        int n = 0;
        while (n < 20)
        {
            sizet -= 0.1f;
            Color color = GetComponent<GUIText>().color;
            color.a += 0.05f;
            GetComponent<GUIText>().color = color;
            yield return new WaitForSeconds(0.01f);
            n++;
        }
    }

    public virtual void OnLevelWasLoaded(int level)
    {
    }

    public virtual void Main()
    {
    }
}
