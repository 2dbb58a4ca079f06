// Stand-in for the engine's components and assets that the scripts use: GUI elements, sound,
// looks and physics. Nothing is drawn, heard or simulated; art is a named placeholder, and the
// host sets what physics would (velocities, wheel contact, rpm) and sends the collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUITexture : Behaviour
    {
        public Color color;
        public Rect pixelInset;

        /// <summary>True when active and the point lies in the rectangle that the position (in screen fractions) and pixelInset give.</summary>
        public bool HitTest(Vector3 point)
        {
            float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
            return gameObject.activeInHierarchy && point.x >= x && point.x <= x + pixelInset.width && point.y >= y && point.y <= y + pixelInset.height;
        }
    }

    public class GUIText : Behaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1);
        public Vector2 pixelOffset;
        public int fontSize;
    }

    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        /// <summary>The clips that PlayOneShot played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name) => this.name = name;

        public void SetFloat(string property, float value) => floats[property] = value;

        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material instance;

        /// <summary>On first read, a copy of the shared material named "name (Instance)"; the same copy after.</summary>
        public Material material => instance ??= new Material(sharedMaterial.name + " (Instance)") { color = sharedMaterial.color };
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        /// <summary>Reading gives a copy; setting replaces the vertices.</summary>
        public Vector3[] vertices
        {
            get => (Vector3[])points.Clone();
            set => points = (Vector3[])value.Clone();
        }

        /// <summary>Nothing is drawn here, so there are no normals to recalculate.</summary>
        public void RecalculateNormals() { }

        /// <summary>Nothing is drawn or culled here, so there are no bounds to recalculate.</summary>
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    /// <summary>A pinhole camera at its transform, looking along its +z, 60 degrees high, the screen's centre on its axis.</summary>
    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.worldToLocalMatrix.MultiplyPoint(position);
            float focal = Screen.height / 2f / MathF.Tan(MathF.PI / 6);
            return new Vector3(Screen.width / 2f + focal * p.x / p.z, Screen.height / 2f + focal * p.y / p.z, p.z);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Collider : Component
    {
    }

    public struct WheelHit
    {
        public float forwardSlip;
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, rpm;

        /// <summary>Set by the host: whether the wheel touches the ground, and the contact.</summary>
        public bool grounded;
        public WheelHit ground;

        public void GetWorldPose(out Vector3 position, out Quaternion rotation)
        {
            position = transform.position;
            rotation = transform.rotation;
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = ground;
            return grounded;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public Rigidbody rigidbody;
    }

    public struct JointLimits
    {
        public float min, max;
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, connectedAnchor, axis;
        public bool autoConfigureConnectedAnchor, useLimits;
        public JointLimits limits;
        public float breakForce, breakTorque;
    }
}
