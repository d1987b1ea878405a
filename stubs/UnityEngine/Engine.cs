// A plain stand-in for the Unity engine: the frame loop, messages, coroutines, scenes, time, input, the GUI's record,
// PlayerPrefs and the log. Engine holds the few plain additions that the start and the console player need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        // what OnGUI drew in the last frame: texts, [texture names] and (button labels), in order
        public static List<string> screen = new List<string>();
        public static bool quit;
        internal static string pendingLevel;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;
        static int frame;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static GameObject[] Live() => objects.Where(o => o.activeSelf && o).ToArray();

        static IEnumerable<MonoBehaviour> Behaviours(bool started) =>
            Live().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>().Where(b => b.started == started);

        // one frame of 1/60 s
        public static void RunFrame()
        {
            frame++;
            // Each frame advances time by exactly a sixtieth of a second times timeScale, however
            // long the frame really took, whereas Unity's deltaTime measures the actual frame.
            Time.deltaTime = Time.timeScale / 60;
            Time.now += Time.deltaTime;
            foreach (var behaviour in Behaviours(false))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.fixedDeltaTime > 0 && Time.timeScale > 0)
                for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                {
                    foreach (var behaviour in Behaviours(true)) Send(behaviour, "FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
            foreach (var behaviour in Behaviours(true)) Send(behaviour, "Update");
            foreach (var routine in routines.ToArray())
                if (routine.frame < frame && Time.now >= routine.until) Resume(routine);
            GUI.matrix = new Matrix4x4();
            GUI.shown = new List<string>();
            foreach (var behaviour in Behaviours(true)) Send(behaviour, "OnGUI");
            screen = GUI.shown;
            GUI.clicked = null;
            Input.EndFrame();
            foreach (var gameObject in objects.ToArray()) if (gameObject.doomed) Remove(gameObject);
            routines.RemoveAll(r => !r.owner);
            if (pendingLevel == null) return;
            foreach (var gameObject in objects.ToArray()) Remove(gameObject);
            routines.Clear();
            Application.loadedLevelName = pendingLevel;
            pendingLevel = null;
            scenes[Application.loadedLevelName]();
        }

        static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            gameObject.destroyed = true;
            foreach (var component in gameObject.components) component.destroyed = true;
            gameObject.transform.parent = null;
            foreach (var child in gameObject.transform.children.ToArray()) Remove(child.gameObject);
            objects.Remove(gameObject);
        }

        // a message by name, public or not, as Unity sends it
        internal static void Send(Component component, string name, object argument = null)
        {
            var type = component.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(Component); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[(type, name)] = method;
            }
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException); // as Unity does: the error is logged and the game goes on
            }
        }

        internal static void Send(GameObject gameObject, string name, object argument)
        {
            foreach (var component in gameObject.components.ToArray()) Send(component, name, argument);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.owner || !routine.body.MoveNext()) return;
            routine.until = Time.now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routine.frame = frame;
            routines.Add(routine);
        }

        // a live clone with its components; references to the original or its own components point at the clone
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name);
            var map = new Dictionary<Object, Object> { [original] = clone, [original.transform] = clone.transform };
            foreach (var component in original.components.Where(c => c is not Transform))
                clone.components.Add((Component)(map[component] = component.Copy()));
            foreach (var component in clone.components)
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component) as Object;
                        if (value != null && map.TryGetValue(value, out var copy)) field.SetValue(component, copy);
                        else if (value is Material material) field.SetValue(component, material.Copy());
                    }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), keys = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// A settable field that moves only when the console player sets it; in Unity mousePosition
        /// is read-only and follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        public static bool GetKeyDown(string name) => keys.Contains(name);
        /// <summary>
        /// A button or axis name that was never set gives false or 0 here, where Unity throws an
        /// ArgumentException for one not set up in the input manager.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

        // fed by the console player: a key is down for the next frame, a button is held until released
        public static void PressKey(string name) => keys.Add(name);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool isDown)
        {
            if (isDown ? held.Add(buttonName) : held.Remove(buttonName)) (isDown ? down : up).Add(buttonName);
        }

        internal static void EndFrame()
        {
            keys.Clear();
            down.Clear();
            up.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 and writable; in Unity these are read-only and follow the real
        /// window.
        /// </summary>
        public static int width = 800, height = 600;
        public static bool showCursor = true;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        // carried out at the end of the frame: the scene's objects go and the level's builder runs
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static void Quit() => Engine.quit = true;
    }

    // ints kept in a small text file in the working folder
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // The whole file is rewritten on every SetInt, whereas Unity writes its store only on
            // quit or on PlayerPrefs.Save.
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class GUIStyle
    {
        public static GUIStyle none = new GUIStyle();
    }

    public enum ScaleMode { ScaleToFit }

    // records what is drawn; layout places nothing
    public static class GUI
    {
        internal static List<string> shown = new List<string>();
        internal static string clicked;

        public static GUISkin skin;
        public static Matrix4x4 matrix;

        public static void Box(Rect position, string text) => shown.Add(text);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) =>
            shown.Add("[" + image.name + (Math.Abs(matrix.angle) < 0.5f ? "" : $" turned {matrix.angle:0}") + "]");

        // the button with this label reports the click in the next frame
        public static void Click(string label) => clicked = label;
    }

    public static class GUILayout
    {
        public static void Box(string text) => GUI.shown.Add(text);
        public static void Box(Texture image, GUIStyle style) => GUI.shown.Add("[" + image.name + "]");

        public static bool Button(string text)
        {
            GUI.shown.Add("(" + text + ")");
            // Any button whose label matches the click reports it, so two buttons with the same
            // label both return true, unlike Unity, which tells controls apart.
            return GUI.clicked == text;
        }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// The pivot is ignored and only the angle adds up; Unity rotates the GUI matrix about the
        /// pivot point.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.matrix.angle += angle;
    }
}
