// Stand-in for the Unity engine, which can't be had here: the components and values that the
// scripts use. The host sets what the engine's collisions would (isGrounded, collisionFlags).
using System;

namespace UnityEngine
{
    /// <summary>A trigger or collision volume; only its tag and enabled flag matter here.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>A box-shaped collider.</summary>
    public class BoxCollider : Collider
    {
    }

    /// <summary>A body of mass 1: a force is added to its velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity = velocity + force;
    }

    /// <summary>Draws nothing; holds the material that the scripts change.</summary>
    public class Renderer : Component
    {
        public Material material;
    }

    /// <summary>A material and the texture it shows.</summary>
    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    /// <summary>An image: a blank placeholder known by its name.</summary>
    public class Texture2D : Object
    {
    }

    /// <summary>A sound: a blank placeholder known by its name.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing aloud; Play marks its clip playing.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = clip != null;
    }

    /// <summary>Where the last move touched something.</summary>
    public enum CollisionFlags
    {
        None,
        Above,
    }

    /// <summary>
    /// Moves its object by the motion given; isGrounded and collisionFlags are set by the host, as
    /// the engine's collisions would.
    /// </summary>
    public class CharacterController : Collider
    {
        public bool isGrounded;
        public CollisionFlags collisionFlags;

        public void Move(Vector3 motion) => transform.position = transform.position + motion;
    }

    /// <summary>A point or direction in space.</summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    /// <summary>A rotation as a unit quaternion.</summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    /// <summary>The result of a ray cast; declared only.</summary>
    public struct RaycastHit
    {
    }

    /// <summary>
    /// Yielded from a coroutine: resumes it once that much frame time has passed.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
