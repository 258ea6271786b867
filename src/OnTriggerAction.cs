/*
 * Turns this object's box collider into a trigger and reacts to colliders passing through it. With
 * useTag off, every enter, stay and exit raises the matching UnityEvent. With it on, only
 * colliders whose tag is in otherTags count, and on enter the enabled flags act on that collider
 * in a fixed order before On_Trigger fires. The stay event fires at most once while tag filtering
 * is on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



// Deactive first child if group and wheel and others with condition

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class OnTriggerAction : MonoBehaviour
{

    public bool useTag;

    public bool deActiveFirstChild;

    public bool destroyOther;

    public bool playOtherTween;

    public bool stopOtherTween;

    public bool playOthersTweenOnChild;

    public bool playMoveTransform;

    public bool isKinematic;

    public bool activeMesh;

    public bool deactiveOtherColl;

    public bool otherRdBody;

    public bool onHook;

    public bool switchChild;

    /// <summary>
    /// Tags are compared in array order, and the first match wins for a given collider.
    /// </summary>
    public string[] otherTags;



    public Transform otherTransformForParking;

    [SerializeField]
    public UnityEvent On_Trigger;
    [SerializeField]
    public UnityEvent On_Trigger_Stay;
    [SerializeField]
    public UnityEvent On_Trigger_Exit;

    bool onceEnter = true;
    bool onceExit = true;


    /// <summary>
    /// Forcing isTrigger makes Unity send the OnTrigger callbacks below instead of collision
    /// callbacks. Setting isKinematic keeps the required Rigidbody from being driven by physics.
    /// </summary>
    void Awake()
    {
        this.GetComponent<BoxCollider>().isTrigger = true;

        if (isKinematic)
            GetComponent<Rigidbody>().isKinematic = true;

    }
	
	void OnTriggerEnter (Collider other)
	{
		if (useTag)
		{
            foreach (string tag in otherTags)
            {
                if (other.CompareTag(tag))
                {
                    // Each flag below fetches a component from other with GetComponent, so other
                    // must carry that component or the access throws.
                    if (deactiveOtherColl)
                        other.GetComponent<BoxCollider>().enabled = false;

                
                    if (activeMesh)
                        other.GetComponent<MeshRenderer>().enabled = true;

                    if (otherRdBody)
                    {
                        other.GetComponent<Rigidbody>().isKinematic = false;
                        other.GetComponent<Rigidbody>().useGravity = true;
                    }
                    
                    // Destroy is deferred to the end of the frame, so the later steps in this call
                    // still reach other.
                    if (destroyOther)
                        Destroy(other.gameObject);

                    if (playOtherTween)
                    {
                        other.GetComponent<DOTweenAnimation>().DOPlay();
                        // Retagging stops later entries from matching otherTags, so the tween is
                        // started only once.
                        other.tag = "Untagged";
                    }

                    if (stopOtherTween)
                        other.GetComponent<DOTweenAnimation>().DOPause();

                    if (playOthersTweenOnChild)
                    {
                        other.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlay();

                        //To avoide collision again
                        other.tag = "Untagged";
                    }
                    
                    if (playMoveTransform)
                    {
                    }
                        

                    // The child count check lets objects without children pass safely; the other
                    // child-based flags have no such check.
                    if (other.transform.childCount > 0 && deActiveFirstChild)
                        other.transform.GetChild(0).gameObject.SetActive(false);

                    if (onHook)
                    {
                        // A zero-length DOMove snaps other onto this object's position, then
                        // parenting makes it follow this transform from there.
                        other.transform.DOMove(this.transform.position, 0);

                        other.gameObject.transform.SetParent(this.transform);
                    }
                    
                    if (switchChild)
                    {
                        // Needs at least two children; the visible child switches from the first
                        // to the second.
                        other.transform.GetChild(0).transform.gameObject.SetActive(false);
                        other.transform.GetChild(1).transform.gameObject.SetActive(true);
                    }

                    On_Trigger.Invoke();

                    // Stopping after the first matching tag makes On_Trigger fire once per
                    // entering collider.
                    break;
                }
            }

        }

		// Without tag filtering the event fires for any collider, and none of the flag effects
		// run.
		if (!useTag)
		{
            On_Trigger.Invoke();
        }
	}

    private void OnTriggerStay(Collider other)
    {

        if (useTag)
        {
            foreach (string tag in otherTags)
            {
                // onceEnter is never set back to true, so with tags on On_Trigger_Stay fires for
                // the first matching stay only, for the component's lifetime.
                if (other.CompareTag(tag) && onceEnter)
                {
                    onceEnter = false;
                    On_Trigger_Stay.Invoke();

                    break;
                }
            }
        }



            // In untagged mode the stay event is raised on every physics step while a collider
            // remains inside.
            if (!useTag)
        {
            On_Trigger_Stay.Invoke();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (useTag)
        {
            foreach (string tag in otherTags)
            {
                if (other.CompareTag(tag))
                {
                    On_Trigger_Exit.Invoke();
                    break;
                }
            }
        }

            if (!useTag)
        {
            On_Trigger_Exit.Invoke();
        }

        // Runs for any exiting collider that has a DOTweenAnimation, tag or not.
        if (playOtherTween && other.GetComponent<DOTweenAnimation>())
            other.GetComponent<DOTweenAnimation>().DOPlay();
    }

    /// <summary>
    /// Schedules the named method of this component to run after t seconds through
    /// MonoBehaviour.Invoke; the name must match a method on this class.
    /// </summary>
    public void InvoekAnotherFun(string fun,float t)
    {
        Invoke(fun, t);
    }


}
