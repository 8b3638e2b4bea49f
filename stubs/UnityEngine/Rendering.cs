// Stand-in for Unity's cameras, sprites, animators, particles and audio: no pixels or sound, only
// the state and clocks that the scripts read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 1f;
        public float fieldOfView = 60f;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        /// <summary>
        /// The view is always the orthographic box, and fieldOfView is never read. In Unity, a
        /// perspective camera's view depends on it.
        /// </summary>
        internal Bounds view => new Bounds(transform.position, new Vector3(2f * orthographicSize * aspect, 2f * orthographicSize));

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Bounds v = view;
            return new Vector3((position.x - v.min.x) / v.size.x, (position.y - v.min.y) / v.size.y, position.z - v.center.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        internal Vector2 size;

        /// <summary>A blank placeholder sprite of the given size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public virtual Bounds bounds => new Bounds(transform.position, new Vector3(0f, 0f));

        public bool isVisible => enabled && gameObject.activeInHierarchy && gameObject.scene != null && Engine.Live<Camera>().Any(c => c.view.Intersects(bounds));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
        public override Bounds bounds => new Bounds(transform.position, sprite == null ? new Vector3(0f, 0f) : (Vector3)sprite.size);
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>For each trigger, the states it plays in turn with their lengths; then back to "Idle".</summary>
        public Dictionary<string, (string state, float length)[]> triggers = new Dictionary<string, (string, float)[]>();
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        Queue<(string state, float length)> queue = new Queue<(string, float)>();
        string state = "Idle";
        float left;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                controller = value;
                queue.Clear();
                Next();
            }
        }

        /// <summary>
        /// Parameters are only stored. In Unity a controller's transitions read them, but here no
        /// state ever changes because of them.
        /// </summary>
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name)
        {
            if (controller != null && controller.triggers.TryGetValue(name, out (string, float)[] states))
            {
                queue = new Queue<(string, float)>(states);
                Next();
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };

        void Next() => (state, left) = queue.Count > 0 ? queue.Dequeue() : ("Idle", 0f);

        internal void Step()
        {
            if (left > 0f && (left -= Time.deltaTime) <= 0f)
            {
                Next();
            }
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How long the particles live once the system is active.</summary>
        public float duration = 1f;
        internal float time;

        public bool IsAlive() => time < duration;
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>A silent placeholder clip of the given length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        float level = 1f;

        public bool isPlaying { get; private set; }
        public float volume { get => level; set => level = Mathf.Clamp01(value); }

        public void Play()
        {
            if (isPlaying)
            {
                time = 0f;
            }
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        internal void Step()
        {
            if (isPlaying && (time += Time.deltaTime) >= clip.length)
            {
                if (loop)
                {
                    time -= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
