// A stand-in for the game engine, not the real thing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal readonly List<Transform> m_children = new List<Transform>();
    Transform m_parent;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent
    {
        get => m_parent;
        set
        {
            Vector3 world = position;
            m_parent?.m_children.Remove(this);
            m_parent = value;
            value?.m_children.Add(this);
            position = world;
        }
    }

    public Vector3 position
    {
        // World position only adds offsets, ignoring the parents' scale and rotation that Unity
        // applies.
        get => m_parent ? m_parent.position + localPosition : localPosition;
        set => localPosition = m_parent ? value - m_parent.position : value;
    }

    public int GetChildCount() => m_children.Count;

    public Transform FindChild(string name) => m_children.Find(c => c.name == name);

    public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
}
