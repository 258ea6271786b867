/*
 * Fires the inspector-assigned onStart event once, from Unity's Start callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class StartEvent : MonoBehaviour
{
    public UnityEvent onStart;
    private void Start()
    {
        onStart.Invoke();
    }
}
