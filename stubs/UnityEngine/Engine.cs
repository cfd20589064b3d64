// Stand-in for the Unity engine's player loop: the loaded objects, the frame (Start, Update, coroutines,
// OnGUI), the switch of scenes, and what a run shows. The host (the example program) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Seconds that Time.time advances each frame.
        public const float FrameStep = 1f / 30f;

        // Builds the objects of a scene by its name; the host registers it.
        public static Action<string> SceneBuilder;

        // Where a run shows what happens (scenes, sprites, texts, sounds, web requests, logs).
        public static Action<string> Output = Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static string activeScene = string.Empty;
        internal static string pendingScene;
        internal static float time;
        internal static int frameCount;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Forgets every object, coroutine and scene, and sets the clock back to 0.
        public static void Reset()
        {
            objects.Clear();
            kept.Clear();
            coroutines.Clear();
            WWW.open.Clear();
            held.Clear();
            activeScene = string.Empty;
            pendingScene = null;
            time = 0f;
            frameCount = 0;
            EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }

        // Holds a key down for the next frame.
        public static void Hold(KeyCode key) { held.Add(key); }

        // True while a coroutine waits or a web request is not done.
        public static bool Busy { get { return coroutines.Count > 0 || WWW.open.Count > 0; } }

        public static void Frame()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours().ToList()) Send(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.frame < frameCount && coroutine.Ready()) coroutine.Step();
            }
            foreach (var behaviour in Behaviours().ToList()) Send(behaviour, "OnGUI");
            foreach (var graphic in Components().OfType<UI.Graphic>()) graphic.Report();
            WWW.Report();
            time += FrameStep;
            frameCount++;
            held.Clear();
            if (pendingScene != null) SwitchScene();
        }

        // Runs frames while something waits, up to a bound; sleeps a little while a web request is open.
        public static void RunUntilIdle(int maxFrames)
        {
            for (int i = 0; i < maxFrames && (Busy || pendingScene != null); i++)
            {
                if (WWW.open.Count > 0) System.Threading.Thread.Sleep(2);
                Frame();
            }
        }

        // Every component of the loaded objects.
        internal static IEnumerable<Component> Components()
        {
            return objects.SelectMany(o => o.components);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Components().OfType<MonoBehaviour>();
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = behaviour.GetType(); type != null && method == null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null) return;
            var result = method.Invoke(behaviour, null);
            if (result is IEnumerator routine) behaviour.StartCoroutine(routine);
        }

        static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            objects.RemoveAll(o => !kept.Contains(o));
            coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
            EventSystems.EventSystem.current.SetSelectedGameObject(null);
            activeScene = name;
            Output("scene: " + name);
            if (SceneBuilder != null) SceneBuilder(name);
        }
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal readonly int frame = Engine.frameCount;
        float resumeAt;
        CustomYieldInstruction waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            if (waitingOn != null && waitingOn.keepWaiting) return false;
            return Engine.time >= resumeAt;
        }

        // Runs the routine to its next yield; it stops waiting once it ends.
        internal void Step()
        {
            waitingOn = null;
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            if (routine.Current is WaitForSeconds wait) resumeAt = Engine.time + wait.seconds;
            waitingOn = routine.Current as CustomYieldInstruction;
        }
    }
}
