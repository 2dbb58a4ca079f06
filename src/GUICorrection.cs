/*
 * Drives a GUITexture's pixel rectangle from screen-relative settings and slides the object in and
 * out with coroutines. Every frame, Update turns xp, yp, xs and ys into pixels, each unit being a
 * tenth of the screen. Anim and AnimBack move the transform in steps and, partway through, pass
 * the same message on to second_obj so several elements can chain their slides. After Anim
 * finishes, it may ask the object tagged "ads" to show one or more ads. Both the ads lookup and
 * any automatic Anim start happen in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class GUICorrection : MonoBehaviour
{
    /// <summary>
    /// Horizontal position, in tenths of the screen width.
    /// </summary>
    public float xp;

    /// <summary>
    /// Vertical position, in tenths of the screen height.
    /// </summary>
    public float yp;

    /// <summary>
    /// Width, in tenths of the screen width, or of the screen height when fixedsize is set.
    /// </summary>
    public float xs;

    public float ys;

    /// <summary>
    /// When set, Awake starts Anim as soon as the object wakes.
    /// </summary>
    public bool first_anim;

    /// <summary>
    /// Receives "Anim" or "AnimBack" at step 10 of each slide, so its own slide starts before this
    /// one ends.
    /// </summary>
    public GameObject second_obj;

    public bool up_down;

    public bool down_up;

    public bool left_right;

    public bool right_left;

    /// <summary>
    /// Scales width by screen height instead of width, so the element keeps its proportions on any
    /// aspect ratio.
    /// </summary>
    public bool fixedsize;

    public bool center;

    /// <summary>
    /// When false, Update leaves the inset's position alone and only resizes it.
    /// </summary>
    public bool update_pos = true;

    private float screenx;

    private float screeny;

    public bool needAd;

    /// <summary>
    /// Looked up once in Awake, so an "ads" object created later is never seen.
    /// </summary>
    private GameObject ads;

    public bool adBudiz;

    public bool admob;

    public bool Unityads;

    public bool Leadbolt;

    public virtual void Awake()
    {
        ads = GameObject.FindGameObjectWithTag("ads");
        // Passed by name, so the coroutine can later be stopped with StopCoroutine("Anim").
        if (first_anim)
            StartCoroutine("Anim");
    }

    /// <summary>
    /// Each direction flag that is set runs its own 25-step slide in turn, in the order right_left,
    /// left_right, up_down, down_up. Each step moves 0.04 and then waits 0.01 s, for 1.0 in total.
    /// Setting two opposite flags moves the object out and straight back.
    /// </summary>
    public virtual System.Collections.IEnumerator Anim()
    {
        if (right_left)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("Anim", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.x -= 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
        if (left_right)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("Anim", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.x += 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
        if (up_down)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("Anim", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.y -= 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
        if (down_up)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("Anim", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.y += 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
        // Runs only after every slide is done. Each ad flag that is set sends its own message, so
        // more than one network can be asked at once.
        if (ads != null && needAd)
        {
            if (adBudiz)
                ads.SendMessage("ShowAdbuddiz", SendMessageOptions.DontRequireReceiver);
            if (admob)
                ads.SendMessage("ShowAdmob", SendMessageOptions.DontRequireReceiver);
            if (Unityads)
                ads.SendMessage("ShowUnityAds", SendMessageOptions.DontRequireReceiver);
            if (Leadbolt)
                ads.SendMessage("ShowLeadbolt", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Mirrors Anim with each step reversed, so after Anim has run it brings the object back to
    /// where it started. It shows no ads.
    /// </summary>
    public virtual System.Collections.IEnumerator AnimBack()
    {
        if (right_left)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("AnimBack", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.x += 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
        if (left_right)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("AnimBack", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.x -= 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
        if (up_down)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("AnimBack", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.y += 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
        if (down_up)
        {
            int i = 0;
            while (i < 25)
            {
                if (second_obj != null && i == 10)
                    second_obj.SendMessage("AnimBack", SendMessageOptions.DontRequireReceiver);
                Vector3 position = transform.position;
                position.y -= 0.04f;
                transform.position = position;
                yield return new WaitForSeconds(0.01f);
                i++;
            }
        }
    }

    public virtual void Update()
    {
        // Both operands are ints, so the division truncates before the float is stored. For
        // example, 1085 / 10 gives 108.
        screeny = Screen.height / 10;
        screenx = Screen.width / 10;
        if (update_pos)
            if (fixedsize)
            {
                // With a 1920x1080 screen, screenx is 192 and screeny is 108. With xp=1, yp=2,
                // xs=3 and ys=1, this gives Rect(192, 216, 324, 108).
                GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp, screeny * yp,
                    screeny * xs, screeny * ys);
                // The inset is first built at full size so its width and height can be read here.
                // The same example becomes x=192-162=30 and y=216-54=162.
                if (center)
                    GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp -
                        GetComponent<GUITexture>().pixelInset.width / 2, screeny * yp -
                        GetComponent<GUITexture>().pixelInset.height / 2, screeny * xs,
                        screeny * ys);
            }
            else
            {
                GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp, screeny * yp,
                    screenx * xs, screeny * ys);
                if (center)
                    GetComponent<GUITexture>().pixelInset = new Rect(screenx * xp -
                        GetComponent<GUITexture>().pixelInset.width / 2, screeny * yp -
                        GetComponent<GUITexture>().pixelInset.height / 2, screenx * xs,
                        screeny * ys);
            }
        else
        {
            // With update_pos off, the inset's position is kept and only its size tracks the
            // screen. Centering keeps its middle in place as the size changes.
            if (center)
            {
                Rect inset = GetComponent<GUITexture>().pixelInset;
                // The offset is half the change in size. If the width grows from 300 to 324, x
                // moves left by 12.
                inset.x -= ((fixedsize ? screeny : screenx) * xs - inset.width) / 2;
                inset.y -= (screeny * ys - inset.height) / 2;
                GetComponent<GUITexture>().pixelInset = inset;
            }
            if (fixedsize)
            {
                Rect inset = GetComponent<GUITexture>().pixelInset;
                inset.width = screeny * xs;
                inset.height = screeny * ys;
                GetComponent<GUITexture>().pixelInset = inset;
            }
            else
            {
                Rect inset = GetComponent<GUITexture>().pixelInset;
                inset.width = screenx * xs;
                inset.height = screeny * ys;
                GetComponent<GUITexture>().pixelInset = inset;
            }
        }
    }

    public virtual void Main()
    {
    }
}
