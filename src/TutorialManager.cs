/*
 * Tutorial flags kept in a static dictionary keyed by name. CheckState treats a name that was
 * never set as false, and Instance points at the component that woke last.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    private static Dictionary<string, bool> s_states = new Dictionary<string, bool>();

    private void Awake()
    {
        Instance = this;
    }

    public static void SetState(string name, bool state)
    {
        // Overwrites any earlier state stored under the same name.
        s_states[name] = state;
    }

    public bool CheckState(string name)
    {
        bool state;
        return s_states.TryGetValue(name, out state) && state;
    }
}
