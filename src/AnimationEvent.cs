/*
 * Forwards an animation-end call to every listener on EndAnimEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEvent : MonoBehaviour
{
    public UnityEvent EndAnimEvent;

    public void OnAnimEnd()
    {
        EndAnimEvent.Invoke();
    }
}
