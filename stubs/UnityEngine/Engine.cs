// A stand-in of the Unity engine: the frame loop that the Unity player runs, and its clock, input and log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the host calls: one frame with its keys, or frames for a while.
    public static class Engine
    {
        // How much faster than the clock frames run: 1 paces them at 60 a second.
        public static float speed = 1;
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static double next;
        static int frame;

        public static void Run(float seconds)
        {
            for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0; i--)
                Step();
        }

        public static void Step(string typed = "", params KeyCode[] keys)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (next > now)
                Thread.Sleep(TimeSpan.FromSeconds(next - now));
            next = Math.Max(next, now) + Time.deltaTime / speed;

            Time.time += Time.deltaTime;
            frame++;
            AsyncOperation.sentThisFrame = new List<Task>();
            Input.Feed(typed, keys);
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            if (selected != null && selected.activeInHierarchy && selected.GetComponent<TMP_InputField>() is TMP_InputField field)
                foreach (char c in typed)
                {
                    if (field.selectAll)
                        (field.text, field.selectAll) = ("", false);
                    if (field.characterLimit <= 0 || field.text.Length < field.characterLimit)
                        field.text += c;
                }
            // FixedUpdate runs exactly once per frame here, just before Physics, with the same
            // 1/60 step; Unity runs it on its own fixed timestep, 0.02 s by default, zero or more
            // times a frame.
            SendAll("FixedUpdate");
            Physics();
            SendAll("Update");
            foreach (Coroutine c in routines.ToList())
                if (c.owner.dead)
                    routines.Remove(c);
                else if (c.frame < frame && (c.routine.Current is AsyncOperation op ? op.isDone : Time.time >= c.until))
                    Advance(c);
            foreach (Animator a in Object.FindObjectsOfType<Animator>())
                Try(a.Tick);

            while (doomed.Count > 0)
            {
                List<Object> batch = doomed.ToList();
                doomed.Clear();
                batch.ForEach(Kill);
            }
            SceneManager.Apply();
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy)
                    Send(b, message);
        }

        // Unity's messages: found by name, private or not; an exception is logged and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Try(() => m?.Invoke(b, args));
        }

        static void Try(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            c.frame = frame;
            Try(() => more = c.routine.MoveNext());
            if (!more)
                routines.Remove(c);
            else if (c.routine.Current is WaitForSeconds w)
                c.until = Time.time + w.seconds;
            else
                c.until = 0;
        }

        // Each fixed step bodies move and turn; colliders that start to overlap get OnTriggerEnter2D, both of them.
        static void Physics()
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.transform.position = rb.transform.position + (Vector3)rb.velocity * Time.deltaTime;
                rb.transform.rotation.angle += rb.angularVelocity * Time.deltaTime;
            }
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    float reach = a.radius + b.radius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude < reach * reach)
                        now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList())
            {
                foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(m, "OnTriggerEnter2D", b);
                foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(m, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        internal static void Kill(Object o)
        {
            o.dead = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                GameObject.all.Remove(g);
                g.components.ForEach(k => k.dead = true);
                g.transform.children.ToList().ForEach(t => Kill(t.gameObject));
                g.transform.SetParent(null);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime is always 1/60 here, while in Unity it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    // Where the player keeps the project's StreamingAssets files, as they are; the host sets it.
    public static class Application
    {
        public static string streamingAssetsPath { get; set; }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public enum KeyCode { Tab = 9, Return = 13, W = 119, LeftShift = 304 }

    // A frame's keys as the host gives them: a typed character presses its key (w presses W).
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static string inputString { get; private set; } = "";
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// GetKey is true only in the frame a key is fed, just like GetKeyDown; in Unity it stays
        /// true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);

        internal static void Feed(string typed, KeyCode[] keys)
        {
            inputString = typed;
            down.Clear();
            down.UnionWith(keys.Concat(typed.Select(c => (KeyCode)char.ToLowerInvariant(c))));
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so this float Range never returns its maximum, while Unity's
        /// float Range includes it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
