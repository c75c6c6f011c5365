// Stand-in for the Unity engine, which can't be had here: objects, their components, transforms
// with parents, behaviours, the camera, audio sources that only keep whether they play, and
// sprites that only keep their colour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        /// <summary>Keeps the target's object, and its children, through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).persistent = true;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Deactivating stops the coroutines of every behaviour that is no longer active.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal void Destroy()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    /// <summary>Position, turn about z and scale, local to the parent, which the child follows.</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        float localAngle;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(Scale(localPosition, parent.lossyScale, false), parent.angle);
            set => localPosition = parent == null ? value : Scale(Turn(value - parent.position, -parent.angle), parent.lossyScale, true);
        }

        public Quaternion rotation
        {
            get => new Quaternion(angle);
            set => localAngle = value.angle - (parent == null ? 0 : parent.angle);
        }

        public Vector3 eulerAngles => new Vector3(0, 0, ((angle % 360) + 360) % 360);

        float angle => localAngle + (parent == null ? 0 : parent.angle);

        Vector3 lossyScale => parent == null ? localScale : Scale(localScale, parent.lossyScale, false);

        static Vector3 Scale(Vector3 v, Vector3 s, bool undo)
        {
            return undo ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.PI / 180, cos = Mathf.Cos(r), sin = Mathf.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield; the engine resumes it from then on.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Stops the coroutine that runs this very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.RemoveAll(c => c.routine == routine);
        }
    }

    /// <summary>An orthographic camera over a 1600 by 1000 pixel screen, 100 pixels a unit.</summary>
    public class Camera : Component
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 800) / 100, (position.y - 500) / 100, position.z);
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}
