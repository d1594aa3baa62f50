// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

/// <summary>
/// Every member reads or writes through the GameObject held in m_gameObject.
/// </summary>
public class Component : Object
{
    internal GameObject m_gameObject;

    public GameObject gameObject => m_gameObject;

    public Transform transform => m_gameObject.transform;

    public string tag
    {
        get => m_gameObject.tag;
        set => m_gameObject.tag = value;
    }

    public override string name
    {
        get => m_gameObject.name;
        set => m_gameObject.name = value;
    }

    public T GetComponent<T>() where T : Component => m_gameObject.GetComponent<T>();

    public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, options);
}
