/*
 * Invokes the Call event each time this component or its object is enabled.
 */
using UnityEngine.Events;
using UnityEngine;

public class OnEnableEvent : MonoBehaviour
{

    public UnityEvent Call;

    void OnEnable()
    {
        Call.Invoke();
    }

}
