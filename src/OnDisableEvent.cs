/*
 * Invokes the Call event each time this component or its object is disabled.
 */
using UnityEngine.Events;
using UnityEngine;

public class OnDisableEvent : MonoBehaviour
{

    public UnityEvent Call;

    void OnDisable()
    {
        Call.Invoke();
    }

}
