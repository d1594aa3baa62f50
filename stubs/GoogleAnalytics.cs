// A stand-in for the analytics service, not the real thing: it logs events and sends nothing.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics Instance;
    public string AppVersion;

    void Awake()
    {
        Instance = this;
    }

    public static void LogEvent(string category, string action)
    {
        Debug.Log("Analytics event: " + category + " " + action);
    }
}
