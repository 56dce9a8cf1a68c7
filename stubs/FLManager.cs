// Replacement for the outside analytics service: each event is written to the log.
using UnityEngine;

public class FLManager : MonoSingleton<FLManager>
{
    public void LogEvent(string text)
    {
        Debug.Log("Analytics: " + text);
    }
}
