// Plain stand-in for the Unity engine: the engine's parts that the game's scripts call, reduced
// to what they keep and print. No physics engine, renderer or speaker: Animator and AudioSource
// only record and print what they are told.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The fixed step of the simulated clock: 50 frames a second.</summary>
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString());
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.Log("quit");
            Host.quit = true;
        }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape
    }

    /// <summary>The host sets the axes and holds or lets go of keys; a key's change shows on the next frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> thisFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> lastFrame = new HashSet<KeyCode>();

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Hold(KeyCode key) => held.Add(key);
        public static void LetGo(KeyCode key) => held.Remove(key);

        internal static void NextFrame()
        {
            lastFrame.Clear();
            lastFrame.UnionWith(thisFrame);
            thisFrame.Clear();
            thisFrame.UnionWith(held);
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            thisFrame.Clear();
            lastFrame.Clear();
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKey(KeyCode key) => thisFrame.Contains(key);
        public static bool GetKeyDown(KeyCode key) => thisFrame.Contains(key) && !lastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => lastFrame.Contains(key) && !thisFrame.Contains(key);
        public static bool anyKeyDown => thisFrame.Any(k => !lastFrame.Contains(k));
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7
    }

    /// <summary>A body of mass 1 and inertia 1, moved by its velocities; no gravity, no collisions.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Degrees a second, counter-clockwise.</summary>
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        bool Moves => bodyType == RigidbodyType2D.Dynamic && constraints != RigidbodyConstraints2D.FreezeAll;

        public void AddForce(Vector2 force)
        {
            if (Moves)
            {
                velocity += force * Time.deltaTime;
            }
        }

        public void AddTorque(float torque)
        {
            if (Moves)
            {
                angularVelocity += torque * Time.deltaTime * Mathf.Rad2Deg;
            }
        }

        /// <summary>The force, and its turn about the body's position.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            Vector2 arm = position - (Vector2)transform.position;
            AddForce(force);
            AddTorque(arm.x * force.y - arm.y * force.x);
        }

        internal void Step(float deltaTime)
        {
            if (Moves)
            {
                transform.position += (Vector3)(velocity * deltaTime);
                transform.Rotate(new Vector3(0f, 0f, angularVelocity * deltaTime));
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        /// <summary>Whether the segment crosses the box, taken unturned at the object's position.</summary>
        internal bool Crosses(Vector2 start, Vector2 end)
        {
            Vector2 centre = (Vector2)transform.position + offset;
            float enter = 0f, leave = 1f;
            return Slab(start.x, end.x - start.x, centre.x - size.x / 2f, centre.x + size.x / 2f, ref enter, ref leave)
                && Slab(start.y, end.y - start.y, centre.y - size.y / 2f, centre.y + size.y / 2f, ref enter, ref leave);
        }

        static bool Slab(float start, float delta, float low, float high, ref float enter, ref float leave)
        {
            if (Mathf.Abs(delta) < 1e-6f)
            {
                return start >= low && start <= high;
            }
            float a = (low - start) / delta, b = (high - start) / delta;
            enter = System.Math.Max(enter, System.Math.Min(a, b));
            leave = System.Math.Min(leave, System.Math.Max(a, b));
            return enter <= leave;
        }
    }

    /// <summary>A contact, reported by the host through SendMessage.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>A hit when the segment crosses an active BoxCollider2D on a layer in the mask.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            BoxCollider2D box = Host.objects.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.GetComponents<BoxCollider2D>()).FirstOrDefault(b => b.Crosses(start, end));
            return new RaycastHit2D { collider = box };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    /// <summary>Stands in for the animations: keeps and prints what it is told.</summary>
    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        public List<string> bools = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Host.Log($"{gameObject.name} animator: {name}");
        }

        public void SetBool(string name, bool value)
        {
            bools.Add($"{name}={value}");
            Host.Log($"{gameObject.name} animator: {name} = {value}");
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Stands in for the speaker: keeps and prints what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            played.Add(clip.name);
            Host.Log($"sound {clip.name} (volume {volumeScale:0.00})");
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Sprite sprite;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>Particles live one second: playing lasts a second from Play, alive a second from the last Play or Emit.</summary>
    public class ParticleSystem : Component
    {
        float playingUntil = -1f;
        float aliveUntil = -1f;

        public bool isPlaying => Host.time < playingUntil;
        public bool IsAlive() => Host.time < aliveUntil;

        public void Play()
        {
            playingUntil = aliveUntil = Host.time + 1f;
            Host.Log($"{gameObject.name} particles play");
        }

        public void Stop() => playingUntil = -1f;

        public void Emit(int count)
        {
            aliveUntil = System.Math.Max(aliveUntil, Host.time + 1f);
            Host.Log($"{gameObject.name} particles emit {count}");
        }
    }
}
