// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public class ScriptableObject : Object
{
}
