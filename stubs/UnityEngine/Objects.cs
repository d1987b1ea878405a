// A plain stand-in for the Unity engine: objects, components, transforms and the plain assets that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed, doomed;

        // false for null and for destroyed objects, as in Unity
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Only GameObjects can be cloned here, so passing a component fails the cast, where Unity
        /// clones the component's whole object and returns the copy of that component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone((GameObject)original, position, rotation);

        // takes effect at the end of the frame
        public static void Destroy(Object obj) => ((obj as GameObject) ?? ((Component)obj).gameObject).doomed = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        // a template (prefab) is made inactive: it gets no messages, and its clones are live
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();

        /// <summary>
        /// Only this object's own flag is read, so children of an inactive object stay live; Unity
        /// also switches off the whole hierarchy below it.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// No Awake is sent, and components named by RequireComponent are not added, unlike Unity.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        /// <summary>
        /// A name that no component answers is skipped silently; with its default options Unity's
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToArray()) Engine.Send(component, methodName);
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
    }

    // a child keeps its offset and moves with its parent; rotation is its own
    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var moved = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += moved;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(Vector3 eulerAngles) => rotation = rotation * Quaternion.Euler(eulerAngles);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // blank placeholder art: a name and a size, nothing more
    public class Texture : Object
    {
        public int width, height;

        public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue;

        internal Material Copy() => (Material)MemberwiseClone();
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public bool mute;
    }

    public class GUISkin : Object { }

    public enum WrapMode { Once, Loop, ClampForever }
    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationState
    {
        public WrapMode wrapMode;
    }

    // records the clip that plays
    public class Animation : Component
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing;

        public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : states[name] = new AnimationState();

        public void Play(string animation) => playing = animation;
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => playing = animation;
        public void Stop() => playing = null;
        public bool IsPlaying(string name) => playing == name;
    }

    // a perspective camera looking along +z
    public class Camera : Component
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The first live object with a camera, not the one tagged MainCamera as in Unity.
        /// </summary>
        public static Camera main => Engine.Live().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return transform.position + new Vector3((position.x / Screen.width * 2 - 1) * halfWidth,
                (position.y / Screen.height * 2 - 1) * halfHeight, position.z);
        }
    }
}
