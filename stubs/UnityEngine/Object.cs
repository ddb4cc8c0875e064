// Plain stand-in for the Unity engine: objects, components and coroutines, as the game's scripts use
// them. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => o is not null && !o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null ? !Alive(b) : b is null ? !Alive(a) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        // The clone takes the original's components with their field values, and its name with "(Clone)".
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // The rotation and parent arguments are ignored here, unlike Unity, which applies
            // both.
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
            foreach (var component in original.components.Skip(1))
                clone.components.Add(component.Clone(clone));
            clone.transform.position = position;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Destruction is immediate here, so the object equals null at once, whereas Unity's
            // Destroy waits until the end of the current frame.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                Host.objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
        }

        public static T FindObjectOfType<T>() where T : Component => Host.Active().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Finders see active scene objects only, never prefabs.
        public static GameObject Find(string name) => Host.Active().FirstOrDefault(go => go.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(go => go.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour) behaviour.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal int stops;

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Resume();
            return coroutine;
        }

        // Every routine this behaviour started ends where it waits.
        public void StopAllCoroutines() { stops++; }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        Coroutine parent;
        float until;
        int frame;
        bool done;
        readonly int stops;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stops = owner.stops;
        }

        // Owned by an object that is gone or hidden, or stopped by its owner, it stops, as in Unity.
        internal bool Stopped => owner == null || !owner.gameObject.activeSelf || owner.stops != stops;
        internal bool Ready => Host.frame > frame && Host.time >= until - 0.0001f;

        internal void Resume()
        {
            Host.coroutines.Remove(this);
            if (Stopped) return;
            if (!routine.MoveNext())
            {
                // A routine waiting on this one goes on at once.
                done = true;
                parent?.Resume();
                return;
            }
            if (routine.Current is Coroutine child && !child.done)
            {
                child.parent = this;
                return;
            }
            until = routine.Current is WaitForSeconds wait ? Host.time + wait.seconds : 0;
            frame = Host.frame;
            Host.coroutines.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
