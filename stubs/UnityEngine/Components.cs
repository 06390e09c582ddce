// Stand-in for Unity's built-in components (physics, rendering, camera, light, audio, text), written here from
// the game's calls, not Unity's code. Nothing is drawn or simulated: components hold what the scripts set.
// Rigidbody forces change the velocity by force / mass (at once for an impulse, over the fixed step else);
// no contacts are detected, the start program hands them to the scripts.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public enum ForceMode { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, freezeRotation;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }

        /// <summary>A body with frozen rotation doesn't turn; the turn is capped at maxAngularVelocity.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!freezeRotation) angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(torque, mode), maxAngularVelocity);
        }

        Vector3 Change(Vector3 force, ForceMode mode) { return force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime); }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
        public Rigidbody rigidbody;
        public Vector3 relativeVelocity;
    }

    public enum JointDriveMode { None, Position }
    public struct JointDrive { public JointDriveMode mode; public float positionSpring, positionDamper, maximumForce; }
    public struct SoftJointLimit { public float limit, bounciness; }
    public struct SoftJointLimitSpring { public float spring, damper; }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public JointDrive yDrive;
        public SoftJointLimit linearLimit;
        public SoftJointLimitSpring linearLimitSpring;
        public Vector3 targetPosition;
    }

    public class Texture : Object { }
    public class Mesh : Object
    {
        public int vertexCount;
        public int[] triangles = new int[0];
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = new Color(1, 1, 1);
        public Material(string name) { this.name = name; }
        public void SetColor(string property, Color value) { color = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh sharedMesh; }
    public class Animation : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() != null && go.GetComponent<Camera>().enabled) return go.GetComponent<Camera>();
                return null;
            }
        }
    }

    public class Light : Behaviour { }

    /// <summary>No sound is made: a sound that plays while audible prints its name.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute, isPlaying;
        public void Play()
        {
            isPlaying = true;
            if (!mute && AudioListener.volume > 0) Console.WriteLine("sound: " + name);
        }
        public void Stop() { isPlaying = false; }
    }

    public class TextMesh : Component { public string text = ""; }

    public enum TextAnchor { LowerCenter }
}
