/*
 * Places a GUITexture in one of two ways: from screen-relative values, as in GUICorrection, with
 * an extra size multiplier, or by projecting a world point through the main camera. NewSize sets
 * that world point and the multiplier, and Update applies them every frame. Awake may start a
 * coroutine that grows the transform's scale or one that destroys the object after a delay.
 */
using System;
using UnityEngine;

[Serializable]
public class GUICorrection_sized : MonoBehaviour
{
    public float xp;

    public float yp;

    public float xs;

    public float ys;

    public bool WorldPosition;

    /// <summary>
    /// The world point to follow. NewSize overwrites it.
    /// </summary>
    public Vector3 WorldPos;

    /// <summary>
    /// Offset added after the projection. Its y is scaled by screenx and its x by screeny.
    /// </summary>
    public Vector3 correct;

    public bool root_pos;

    /// <summary>
    /// Found only in Awake, and only when WorldPosition is set then.
    /// </summary>
    private Camera cam;

    public bool fixedsize;

    public bool center;

    /// <summary>
    /// Multiplies both dimensions and is kept between 0.3 and 1 by NewSize.
    /// </summary>
    public float size = 1;

    public bool timer_need;

    public float time_des = 1;

    private float screenx;

    private float screeny;

    public bool scaling;

    public virtual void Awake()
    {
        if (WorldPosition)
            cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        if (timer_need)
            StartCoroutine("Timer");
        if (scaling)
            StartCoroutine("Scaling");
    }

    public virtual void Update()
    {
        screeny = Screen.height / 10;
        screenx = Screen.width / 10;
        if (!WorldPosition)
            if (fixedsize)
            {
                GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp, screeny * yp,
                    screeny * xs * size, screeny * ys * size);
                if (center)
                    GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp -
                        GetComponent<GUITexture>().pixelInset.width / 2, screeny * yp -
                        GetComponent<GUITexture>().pixelInset.height / 2, screeny * xs * size,
                        screeny * ys * size);
            }
            else
            {
                GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp, screeny * yp,
                    screenx * xs * size, screeny * ys * size);
                if (center)
                    GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp -
                        GetComponent<GUITexture>().pixelInset.width / 2, screeny * yp -
                        GetComponent<GUITexture>().pixelInset.height / 2, screenx * xs * size,
                        screeny * ys * size);
            }
        else
        {
            // The projected point is measured from the screen centre. Only x is pulled back by
            // half the width, and that width is the inset left from the previous frame.
            GetComponent<GUITexture>().pixelInset = new Rect(cam.WorldToScreenPoint(WorldPos).x -
                Screen.width / 2 - GetComponent<GUITexture>().pixelInset.width / 2,
                cam.WorldToScreenPoint(WorldPos).y - Screen.height / 2, screeny * xs * size,
                screeny * ys * size);
            if (root_pos)
            {
                // Snaps this element to the root object's inset, one axis at a time, before the
                // correction offset is added.
                Rect rootInset = transform.root.GetComponent<GUITexture>().pixelInset;
                Rect inset = GetComponent<GUITexture>().pixelInset;
                inset.x = rootInset.x;
                GetComponent<GUITexture>().pixelInset = inset;
                rootInset = transform.root.GetComponent<GUITexture>().pixelInset;
                inset = GetComponent<GUITexture>().pixelInset;
                inset.y = rootInset.y;
                GetComponent<GUITexture>().pixelInset = inset;
            }
            Rect shifted = GetComponent<GUITexture>().pixelInset;
            shifted.y = shifted.y + screenx * correct.y;
            GetComponent<GUITexture>().pixelInset = shifted;
            shifted = GetComponent<GUITexture>().pixelInset;
            shifted.x = shifted.x + screeny * correct.x;
            GetComponent<GUITexture>().pixelInset = shifted;
        }
    }

    /// <summary>
    /// Thirty steps of 0.01 s each, adding 0.3 to the x and y scale in total.
    /// </summary>
    public virtual System.Collections.IEnumerator Scaling()
    {
        float s = 0;
        while (s < 30)
        {
            Vector3 scale = transform.localScale;
            scale.x += 0.01f;
            scale.y += 0.01f;
            transform.localScale = scale;
            yield return new WaitForSeconds(0.01f);
            s += 1;
        }
    }

    /// <summary>
    /// xyz is the world point and w is a divisor for the size. If w=2, size is 0.5. If w=0.5, size
    /// would be 2, so it is clamped to 1. If w=0, the float result is infinity, which also becomes
    /// 1. A negative w gives 0.3.
    /// </summary>
    public virtual void NewSize(Vector4 s)
    {
        print(s);
        size = 1 / s.w;
        // Written as a negation so that NaN also falls to the minimum.
        if (!(size >= 0.3f))
            size = 0.3f;
        if (!(size <= 1))
            size = 1;
        WorldPos.x = s.x;
        WorldPos.y = s.y;
        WorldPos.z = s.z;
    }

    /// <summary>
    /// Destroys the whole GameObject time_des seconds after Awake.
    /// </summary>
    public virtual System.Collections.IEnumerator Timer()
    {
        yield return new WaitForSeconds(time_des);
        Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
