// A stand-in for the game engine, not the real thing: the player loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class DrawnControl
{
    public string Kind;
    public Rect Rect;
    public string Text;
    public bool Enabled;
    public Color Color;
}

public static class Host
{
    public static Action<string> BuildScene;
    public static List<DrawnControl> Drawn = new List<DrawnControl>();
    public static List<string> Log = new List<string>();
    public static bool QuitRequested;
    internal static readonly List<GameObject> s_objects = new List<GameObject>();
    internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
    static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
    static Collider s_pressed;

    public static GameObject Prefab(string name) => new GameObject(name) { m_prefab = true };

    public static void Click(float x, float y)
    {
        Frame(new Event { type = EventType.MouseDown, mousePosition = new Vector2(x, y) });
        Frame(new Event { type = EventType.MouseUp, mousePosition = new Vector2(x, y) });
    }

    public static void Key(string key) => Frame(Event.KeyboardEvent(key));

    /// <summary>
    /// Unity sends a Layout event before each OnGUI event; here OnGUI gets only the input event and
    /// one Repaint, with no Layout pass.
    /// </summary>
    public static void Frame(Event input = null)
    {
        Time.frameCount++;
        foreach (MonoBehaviour behaviour in Behaviours())
        {
            if (!behaviour.m_started && behaviour.enabled && behaviour)
            {
                behaviour.m_started = true;
                if (Invoke(behaviour, "Start") is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
        }
        if (input != null && input.isMouse)
        {
            MouseOnColliders(input);
        }
        foreach (MonoBehaviour behaviour in Behaviours())
        {
            if (behaviour.m_started && behaviour.enabled && behaviour)
            {
                Invoke(behaviour, "Update");
            }
        }
        foreach (Coroutine coroutine in s_coroutines.ToList())
        {
            if (!coroutine.m_owner)
            {
                s_coroutines.Remove(coroutine);
            }
            else if (s_coroutines.Contains(coroutine) && !coroutine.Waiting)
            {
                coroutine.Step();
            }
        }
        if (input != null)
        {
            if (input.isMouse)
            {
                Input.mousePosition = new Vector3(input.mousePosition.x, Screen.height - input.mousePosition.y, 0);
            }
            Event.current = input;
            ByDepth().ForEach(OnGUI);
        }
        Drawn.Clear();
        Event.current = new Event { type = EventType.Repaint, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
        Enumerable.Reverse(ByDepth()).ToList().ForEach(OnGUI);
        Sweep();
        string level = Application.s_pendingLevel;
        if (level != null)
        {
            Application.s_pendingLevel = null;
            Scene().FindAll(g => g.transform.parent == null && !g.m_kept).ForEach(Object.Destroy);
            Sweep();
            Application.loadedLevelName = level;
            Application.loadedLevel++;
            BuildScene?.Invoke(level);
            Scene().ForEach(g => g.SendMessage("OnLevelWasLoaded", Application.loadedLevel, SendMessageOptions.DontRequireReceiver));
        }
    }

    public static void Reset()
    {
        s_objects.ForEach(Object.Destroy);
        s_objects.Clear();
        s_coroutines.Clear();
        Drawn.Clear();
        Log.Clear();
        QuitRequested = false;
        Event.current = null;
        GUI.Reset(0);
        GUI.skin = new GUISkin();
        PlayerPrefs.s_values = null;
        Application.s_pendingLevel = null;
        Application.loadedLevelName = "";
        Application.loadedLevel = 0;
        Time.frameCount = 0;
        AudioListener.volume = 1;
        Input.mousePosition = Vector3.zero;
        s_pressed = null;
    }

    internal static List<GameObject> Scene() => s_objects.FindAll(g => !g.m_destroyed && !g.IsPrefab);

    internal static void Print(string line)
    {
        Console.WriteLine(line);
        Log.Add(line);
    }

    internal static MethodInfo Method(Type type, string name)
    {
        if (!s_methods.TryGetValue((type, name), out MethodInfo method))
        {
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length < 2);
            }
            s_methods[(type, name)] = method;
        }
        return method;
    }

    internal static object Invoke(Component target, string name, object value = null)
    {
        MethodInfo method = Method(target.GetType(), name);
        try
        {
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    static List<MonoBehaviour> Behaviours() => Scene().SelectMany(g => g.m_components).OfType<MonoBehaviour>().ToList();

    static List<MonoBehaviour> ByDepth() => Behaviours().Where(b => b.m_started).OrderBy(b => b.m_depth).ToList();

    static void OnGUI(MonoBehaviour behaviour)
    {
        if (behaviour.enabled && behaviour)
        {
            GUI.Reset(behaviour.m_depth);
            Invoke(behaviour, "OnGUI");
            behaviour.m_depth = GUI.depth;
        }
    }

    // A mouse-up sends OnMouseUpAsButton to the object whose collider held both the mouse-down and the mouse-up.
    static void MouseOnColliders(Event input)
    {
        // Takes the first collider in scene order whose screen rectangle holds the point, while
        // Unity casts a ray from the camera and takes the nearest hit.
        Collider under = Scene().SelectMany(g => g.m_components).OfType<Collider>().FirstOrDefault(c => c && c.ScreenRect.Contains(input.mousePosition));
        if (input.type == EventType.MouseDown)
        {
            s_pressed = under;
        }
        else if (input.type == EventType.MouseUp)
        {
            if (under && under == s_pressed)
            {
                under.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
            s_pressed = null;
        }
    }

    static void Sweep()
    {
        foreach (GameObject gameObject in s_objects)
        {
            gameObject.m_components.RemoveAll(c => c.m_destroyed);
            if (gameObject.m_destroyed)
            {
                gameObject.transform.parent?.m_children.Remove(gameObject.transform);
            }
        }
        s_objects.RemoveAll(g => g.m_destroyed);
    }
}
