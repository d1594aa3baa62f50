// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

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

    public T[] GetComponents<T>() where T : Component => m_gameObject.GetComponents<T>();

    public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, options);

    public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, value, options);

    public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.BroadcastMessage(methodName, options);
}
