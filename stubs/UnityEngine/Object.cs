// Stand-in for Unity's UnityEngine core: objects, components, transforms and coroutines.
// Only what the game's scripts call, run by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Searches live components only, so FindObjectsOfType&lt;GameObject&gt; gives an empty
        /// array here. Unity would return the GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<Component>().OfType<T>().ToArray();

        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));

        /// <summary>
        /// Unlike Unity, which also accepts a component and clones its whole GameObject, this stub
        /// passes on only a GameObject original. Any other original reaches Engine.Copy as null.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Copy(original as GameObject);

        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Copy(original as GameObject);
            copy.transform.position = position;
            return (T)(Object)copy;
        }
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal string scene;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            scene = Engine.activeScene;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (!value)
            {
                Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is RectTransform rect)
            {
                // A RectTransform takes the place of the Transform, keeping its parent, children and position.
                Transform old = transform;
                rect.localPosition = old.localPosition;
                rect.parent = old.parent;
                rect.children = old.children;
                rect.parent?.children.Remove(old);
                rect.parent?.children.Add(rect);
                rect.children.ForEach(c => c.parent = rect);
                components[0] = rect;
                return component;
            }
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default;
            }
            T own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name) => Engine.Loaded().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Loaded().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool onEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.started = copy.onEnableSent = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// The world position is the parent's position plus the local offset and nothing else.
        /// Unity also applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches only a direct child's exact name. Unity also accepts a path such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) => position += translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        internal override Component Clone()
        {
            Transform copy = (Transform)base.Clone();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitWhile
    {
        internal Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        int readyFrame;
        float resumeAt;
        Func<bool> waitWhile;

        internal bool Ready => Engine.frame >= readyFrame && Time.time >= resumeAt && (waitWhile == null || !waitWhile());

        // Runs the routine to its next yield; any yield waits at least for the next frame.
        internal void Advance()
        {
            bool more = Engine.Guard(routine.MoveNext);
            readyFrame = Engine.frame + 1;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            waitWhile = (routine.Current as WaitWhile)?.predicate;
            if (!more)
            {
                Engine.coroutines.Remove(this);
            }
        }
    }
}
