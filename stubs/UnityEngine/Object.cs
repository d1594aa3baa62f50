// A stand-in for the game engine, not the real thing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool m_destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => o is not null && !o.m_destroyed;

    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override bool Equals(object o) => base.Equals(o);

    public override int GetHashCode() => base.GetHashCode();

    public static Object Instantiate(Object original)
    {
        if (original is ScriptableObject)
        {
            return (Object)original.MemberwiseClone();
        }
        var map = new Dictionary<Object, Object>();
        GameObject source = Owner(original);
        Clone(source, null, map);
        map[source].name = source.name + "(Clone)";
        foreach (var pair in map)
        {
            if (pair.Key is Component)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
        }
        foreach (Component component in map.Values.OfType<Component>())
        {
            Host.Invoke(component, "Awake");
        }
        return map[original];
    }

    static void Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(source.name) { tag = source.tag };
        copy.transform.parent = parent;
        map[source] = copy;
        map[source.transform] = copy.transform;
        foreach (Component component in source.m_components.Skip(1))
        {
            var clone = (Component)Activator.CreateInstance(component.GetType(), true);
            clone.m_gameObject = copy;
            copy.m_components.Add(clone);
            map[component] = clone;
        }
        foreach (Transform child in source.transform)
        {
            Clone(child.gameObject, copy.transform, map);
        }
    }

    static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
    {
        for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(to, Copy(field.GetValue(from), map));
                }
            }
        }
    }

    static object Copy(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o)
        {
            return map.GetValueOrDefault(o, o);
        }
        if (value is Array array)
        {
            array = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(Copy(array.GetValue(i), map), i);
            }
            return array;
        }
        if (value is IList list)
        {
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list)
            {
                copy.Add(Copy(item, map));
            }
            return copy;
        }
        return value;
    }

    /// <summary>
    /// This marks the object destroyed at once, so it tests false straight away. Unity defers
    /// destruction to the end of the frame, and the object compares non-null until then.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj.m_destroyed = true;
        if (obj is GameObject gameObject)
        {
            gameObject.m_components.ForEach(c => c.m_destroyed = true);
            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public static void DontDestroyOnLoad(Object target) => Owner(target).m_kept = true;

    public static Object[] FindSceneObjectsOfType(Type type) => Host.Scene().SelectMany(g => g.m_components.Prepend<Object>(g)).Where(o => o && type.IsInstanceOfType(o)).ToArray();

    static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;
}
