/*
 * Keeps the camera at a fixed offset vec from the object tagged "Player" until StopTrack is
 * called.
 */
using System;
using UnityEngine;

[Serializable]
public class camera_control : MonoBehaviour
{
    public Transform target;

    public Vector3 vec;

    public float tim = 1;

    private bool track = true;

    public virtual void Awake()
    {
        // A Player-tagged object must exist at Awake, or the lookup fails.
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public virtual void Update()
    {
        if (track)
            transform.position = target.position + vec;
    }

    public virtual void StopTrack()
    {
        // After this, the camera stays where it was last placed, and nothing here turns tracking
        // back on.
        track = false;
    }

    public virtual void Main()
    {
    }
}
