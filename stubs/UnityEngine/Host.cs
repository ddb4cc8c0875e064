// Plain stand-in for the Unity engine: the host's side. It holds the scene, builds scenes by name,
// runs frames of a fixed time step and plays the player's keys, mouse, clicks and dropdown choices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static float time;
        public static int frame;
        public static bool quit;
        public static string scene;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Vector3 mouse;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        static bool press, release;
        static GameObject held;

        internal static IEnumerable<GameObject> Active() => objects.Where(go => go.activeSelf);

        // Stands in for the build's scene list.
        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        internal static void Load(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out var build))
                throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it is not in the build");
            foreach (var go in objects.ToArray()) Object.Destroy(go);
            coroutines.Clear();
            touching = new HashSet<(GameObject, GameObject)>();
            held = null;
            scene = sceneName;
            build();
        }

        // A prefab is an asset: it gets no Start or Update, is not found and collides with nothing.
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static void MouseDown(Vector3 position) { mouse = position; press = true; }
        public static void MouseMove(Vector3 position) => mouse = position;
        public static void MouseUp() => release = true;

        // As Unity's event system: only a shown, enabled and interactable button takes the click.
        public static bool Click(Button button)
        {
            if (!button.gameObject.activeSelf || !button.enabled || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        public static bool Pick(Dropdown dropdown, int option)
        {
            if (!dropdown.gameObject.activeSelf || !dropdown.enabled) return false;
            dropdown.value = option;
            return true;
        }

        // One frame: input, Start before a component's first Update, Update, coroutines, collisions.
        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            frame++;
            keys = pressed;
            pressed = new HashSet<KeyCode>();
            if (press)
            {
                press = false;
                held = Hit();
                Send(held, "OnMouseDown");
            }
            else if (release)
            {
                release = false;
                Send(held, "OnMouseUp");
                held = null;
            }
            else Send(held, "OnMouseDrag");

            foreach (var behaviour in Behaviours())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (var behaviour in Behaviours())
                if (behaviour.started) Call(behaviour, "Update");

            foreach (var coroutine in coroutines.ToArray())
                if (coroutine.Stopped) coroutines.Remove(coroutine);
                else if (coroutines.Contains(coroutine) && coroutine.Ready) coroutine.Resume();

            // A collision here needs only two active boxes less than one unit apart on x and y,
            // with no Rigidbody2D, and it is sent at the end of the frame, after coroutines. Unity
            // sends OnCollisionEnter2D only where a Rigidbody2D takes part, from its physics step
            // before Update.
            Collide();
        }

        static MonoBehaviour[] Behaviours() => Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

        static void Call(MonoBehaviour behaviour, string message, object arg = null)
        {
            if (behaviour == null || !behaviour.enabled || !behaviour.gameObject.activeSelf) return;
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        static void Send(GameObject go, string message, object arg = null)
        {
            if (go == null) return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray()) Call(behaviour, message, arg);
        }

        static bool Overlap(Vector3 a, Vector3 b, float reach) => Math.Abs(a.x - b.x) < reach && Math.Abs(a.y - b.y) < reach;

        static GameObject[] Bodies() => Active().Where(go => go.GetComponent<BoxCollider2D>() != null).ToArray();

        // The front (lowest z, then newest) collider box under the mouse.
        static GameObject Hit()
        {
            Camera camera = Camera.main;
            if (camera == null) return null;
            Vector3 point = camera.ScreenToWorldPoint(mouse);
            GameObject front = null;
            foreach (var go in Bodies())
                if (Overlap(go.transform.position, point, 0.5f) && (front == null || go.transform.position.z <= front.transform.position.z))
                    front = go;
            return front;
        }

        // Boxes that have come to overlap since the last frame each hear of the other.
        static void Collide()
        {
            var bodies = Bodies();
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Length; i++)
                for (int j = i + 1; j < bodies.Length; j++)
                    if (Overlap(bodies[i].transform.position, bodies[j].transform.position, 1)) now.Add((bodies[i], bodies[j]));
            var before = touching;
            touching = now;
            foreach (var (a, b) in now)
                if (!before.Contains((a, b)))
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = a });
                }
        }
    }
}
