// A stand-in for the game engine, not the real thing.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type m_type;

    public RequireComponent(Type requiredComponent)
    {
        m_type = requiredComponent;
    }
}
