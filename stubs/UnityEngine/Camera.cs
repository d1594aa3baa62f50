// A stand-in for the game engine, not the real thing.
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public static Camera main => FindSceneObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
}
