using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    private static Dictionary<string, bool> m_states = new Dictionary<string, bool>();

    private void Awake()
    {
        Instance = this;
    }

    public static void SetState(string name, bool state)
    {
        m_states[name] = state;
    }

    public bool CheckState(string name)
    {
        bool state;
        return m_states.TryGetValue(name, out state) && state;
    }
}
