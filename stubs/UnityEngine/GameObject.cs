// A stand-in for the game engine, not the real thing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum SendMessageOptions
{
    RequireReceiver,
    DontRequireReceiver,
}

public sealed class GameObject : Object
{
    internal readonly List<Component> m_components = new List<Component>();
    internal bool m_prefab;
    internal bool m_kept;
    public readonly Transform transform;
    public string tag = "Untagged";

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        transform = new Transform { m_gameObject = this };
        m_components.Add(transform);
        Host.s_objects.Add(this);
    }

    internal bool IsPrefab => m_prefab || transform.parent != null && transform.parent.gameObject.IsPrefab;

    /// <summary>
    /// Matches any object in the scene list by name, whereas Unity's Find returns only active
    /// objects.
    /// </summary>
    public static GameObject Find(string name) => Host.Scene().Find(g => g.name == name);

    /// <summary>
    /// A tag that isn't defined simply matches nothing here, whereas Unity throws for a tag missing
    /// from its tag list.
    /// </summary>
    public static GameObject FindWithTag(string tag) => Host.Scene().Find(g => g.tag == tag);

    public bool CompareTag(string tag) => this.tag == tag;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (GetComponent(required.m_type) == null)
            {
                AddComponent(required.m_type);
            }
        }
        var component = (Component)Activator.CreateInstance(type, true);
        component.m_gameObject = this;
        m_components.Add(component);
        if (!IsPrefab)
        {
            Host.Invoke(component, "Awake");
        }
        return component;
    }

    public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

    public Component GetComponent(Type type) => m_components.Find(c => c && type.IsInstanceOfType(c));

    public T[] GetComponents<T>() where T : Component => m_components.OfType<T>().Where(c => c).ToArray();

    public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Send(methodName, null, options, false);

    public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Send(methodName, value, options, false);

    public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Send(methodName, null, options, true);

    void Send(string methodName, object value, SendMessageOptions options, bool broadcast)
    {
        if (Deliver(methodName, value, broadcast) == 0 && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    int Deliver(string methodName, object value, bool broadcast)
    {
        int count = 0;
        foreach (Component component in m_components.ToList())
        {
            if (component && Host.Method(component.GetType(), methodName) != null)
            {
                Host.Invoke(component, methodName, value);
                count++;
            }
        }
        if (broadcast)
        {
            foreach (Transform child in transform)
            {
                count += child.gameObject.Deliver(methodName, value, true);
            }
        }
        return count;
    }
}
