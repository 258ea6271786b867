/*
 * Relays OnProgress calls to whatever listeners are assigned to OnProgressEvent in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class ProgressCounter : MonoBehaviour
{
    public static ProgressCounter Instance;
   
    public UnityEvent OnProgressEvent;

    public void OnProgress()
    {
        OnProgressEvent.Invoke();
    }
}
