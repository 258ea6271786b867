/*
 * Relays Awake, Start and OnDisable to inspector-assigned UnityEvents and offers a counter-driven
 * progress bar, where counter 3 of numToDo 4 fills 0.75.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UnityGenericEvent : MonoBehaviour
{
    [Header ("Awake")]
    public UnityEvent onAwake;
    [Tooltip ("Awake")]
    public UnityEvent onStart;

    [Header ("OnDisable")]
    [Space(30.0f)]
    public UnityEvent onDisAbled;

    [Space (30.0f)]
    public Image progressBar;
    public int counter;
    public int numToDo;
    bool once;
    private void Awake()
    {
        onAwake.Invoke();
    }

    private void Start()
    {
        onStart.Invoke();
    }

    private void OnDisable()
    {
        onDisAbled.Invoke();
    }

    public void OnProgressBar(int count)
    {
        counter += count;
        progressBar.fillAmount = (float)counter / numToDo;
        // && binds tighter than ||, so this reads as counter == numToDo, or counter > numToDo
        // while once is not set.
        if (counter == numToDo || counter>numToDo && !once)
        {
            once = true;
        }
    }

    public void CharAnimations()
    {
        
    }
}
