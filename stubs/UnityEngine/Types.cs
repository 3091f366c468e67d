// A stand-in of the Unity engine: its values and built-in components, kept as plain values that the host can print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public void Normalize()
        {
            float length = MathF.Sqrt(x * x + y * y);
            (x, y) = length > 1e-5f ? (x / length, y / length) : (0, 0);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 down => new Vector3(0, -1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // A rotation about z, in degrees counter-clockwise.
    public struct Quaternion
    {
        internal float angle;
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public Vector2 position => transform.position;
    }

    // A circle: trigger messages go to both objects when two start to overlap.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        /// <summary>
        /// Plays nothing; Unity starts the source's clip.
        /// </summary>
        public void Play() { }
    }

    // Keeps the bools that SetBool sets; given a clip length, calls its behaviours' OnStateExit when the clip ends.
    public class Animator : Component
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float clipLength;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        float played;

        /// <summary>
        /// Any name is kept, unlike Unity, which warns and ignores a parameter its controller does
        /// not define.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        internal void Tick()
        {
            if (clipLength <= 0 || played > clipLength)
                return;
            played += Time.deltaTime;
            if (played > clipLength)
                behaviours.ForEach(b => b.OnStateExit(this, default, 0));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // Scenes are registered by name in build order; a load takes effect at the end of the frame.
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static int? pending;

        public static void Register(string name, Action build) => scenes.Add((name, build));
        /// <summary>
        /// An unregistered name gives -1, which fails as an index when the load applies, unlike
        /// Unity, which logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static Scene GetActiveScene() => active;

        internal static void Apply()
        {
            if (pending is not int index)
                return;
            pending = null;
            foreach (GameObject g in GameObject.all.ToArray())
                if (g.transform.parent == null && !g.kept)
                    Engine.Kill(g);
            EventSystems.EventSystem.current.currentSelectedGameObject = null;
            active = new Scene { buildIndex = index, name = scenes[index].name };
            scenes[index].build();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is taken and true returned, unlike Unity, which returns false for a parameter
        /// the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
