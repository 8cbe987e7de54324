// Plain stand-in for the Unity engine, not Unity itself: the objects, components and transforms that
// the game's scripts and the start (player/) use, and no more.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Instantiate also copies a component, by cloning its GameObject and returning the
    /// copied component. This stub casts to GameObject first, so passing anything but a GameObject
    /// throws.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>A deep copy with its children and components, at the root of the scene.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = (original as GameObject).Clone(null);
            copy.name = copy.name + "(Clone)";
            return copy as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The position and rotation are ignored here, so the copy keeps the original's local
            // position. Unity places the clone at the given position and rotation.
            return Instantiate(original);
        }

        /// <summary>
        /// Unity's Destroy also removes a single component, and it waits until the end of the
        /// frame. This stub acts only on a GameObject, and it unlinks it at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
        }

        /// <summary>
        /// Unity's DontDestroyOnLoad also accepts a component and keeps that component's whole
        /// GameObject. This stub ignores anything that is not a GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject gameObject) gameObject.persistent = true;
        }

        internal Object CloneMembers() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent, destroyed;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(transform);
        }

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = (GameObject)CloneMembers();
            copy.components = components.Select(c => (Component)c.CloneMembers()).ToList();
            foreach (Component component in copy.components)
            {
                component.gameObject = copy;
                if (component is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = null;
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            destroyed = true;
            (transform.parent?.children ?? Engine.roots).Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield now, and on in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            (parentTransform?.children ?? Engine.roots).Remove(this);
            // This stub keeps the local position when the parent changes. Unity's SetParent keeps
            // the world position by default.
            parentTransform = newParent;
            (newParent?.children ?? Engine.roots).Add(this);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>A child of that name, active or not.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        /// <summary>
        /// Here both finders match only a direct child's exact name. Unity's Transform.Find also
        /// accepts a path of names separated by slashes.
        /// </summary>
        public Transform FindChild(string childName) => Find(childName);

        public void SetAsFirstSibling()
        {
            List<Transform> siblings = parentTransform?.children ?? Engine.roots;
            if (siblings.Remove(this)) siblings.Insert(0, this);
        }

        internal Vector3 WorldScale => parent == null ? localScale : Vector3.Scale(parent.WorldScale, localScale);

        internal Vector3 WorldPosition =>
            parent == null ? localPosition : parent.WorldPosition + Vector3.Scale(parent.WorldScale, localPosition);
    }

    /// <summary>Every transform is one; anchored positions are the local position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    /// <summary>A box in the plane; a trigger tells of the first frame another box overlaps it.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    /// <summary>Playing prints the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop is called. In Unity it turns false by itself when
            // the clip ends.
            isPlaying = true;
            Debug.Log("Play " + clip?.name);
        }

        public void Stop() => isPlaying = false;
    }

    public class HideInInspectorAttribute : System.Attribute { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        /// <summary>
        /// The default colour here is opaque black. Unity's Graphic starts white.
        /// </summary>
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
