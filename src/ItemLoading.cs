/*
 * Feeds items one at a time into a load position from taps, with a touch path and a mouse path for
 * the editor. InatilizeItemAtShop tags the item at counter LoadMe, plays its DOTweenAnimation and
 * enables input. Tapping it disables input and tweens it to defaultPos and then to its slot in
 * itemPos1. After that counter advances and the next item is offered two seconds later. When every
 * item is placed, task 2 is set on TaskHandler. Touching a PickMe object instead drags it across a
 * plane facing the camera.
 */
using DG.Tweening;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;

public class ItemLoading : MonoBehaviour
{
    [Header("Touch Phase")]
    public Text touchText;
    /// <summary>
    /// gObj, objPlane and mO hold the current drag: the dragged object, the camera-facing plane
    /// through it, and the offset from the touched point to its position.
    /// </summary>
    private GameObject gObj;
    private Plane objPlane;
    private Vector3 mO;
    /// <summary>
    /// Cleared on a LoadMe tap and set again only by InatilizeItemAtShop, so no item can be tapped
    /// while one is still in flight.
    /// </summary>
    public bool activeTouch;
    [Header("Others")]
    public GameObject tappingHands, dragHands, dragObject, driver;
    public Transform[] driverPos;
    int driverPosCounter;
    /// <summary>
    /// Shared index into itemsToPick1 and itemPos1, so itemPos1 needs at least as many entries as
    /// itemsToPick1.
    /// </summary>
    private int counter = 0;
    public Transform objToParent;
    public GameObject[] itemsToPick1;
    public Transform[] itemPos1;
    public Transform defaultPos;

    int numPlaced = -1;

    public InteractionSystem isystem;
    public InteractionObject button;
    public bool interrupt;

    /// <summary>
    /// once is set by the first LoadMe tap, which hides the tapping hint, and cleared when a drag
    /// is released.
    /// </summary>
    bool once, once_1;

    Vector3[] item2DefPos = new Vector3[9];

    /// <summary>
    /// Projects the pointer onto the near and far clip planes and aims from one to the other; both
    /// input paths use Input.mousePosition through this, not the touch position.
    /// </summary>
    Ray GenerateMouseRay()
    {
        Vector3 mousePosFar = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.farClipPlane);
        Vector3 mousePosNear = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.nearClipPlane);

        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);

        Ray mr = new Ray(mousePosN, mousePosF - mousePosN);
        return mr;
    }

    void Start()
    {
        // Starts the FinalIK interaction that drives the left-hand effector to button, passing
        // interrupt through.
        isystem.StartInteraction(FullBodyBipedEffector.LeftHand, button, interrupt);
        GenerateMouseRay();
        OnHandAnim();
    }

    public void OnHandAnim()
    {
        tappingHands.SetActive(true);

        InatilizeItemAtShop();
    }

    // Update is called once per frame
    void Update()
    {
        if (activeTouch)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Ray newRay = GenerateMouseRay();
                    RaycastHit hit;
                    if (Physics.Raycast(newRay.origin, newRay.direction, out hit))
                    {

                        if (hit.transform.gameObject.tag == "PickMe")
                        {
                            gObj = hit.transform.gameObject;

                            // The plane's normal points back at the camera, so dragging keeps the
                            // object at its current depth.
                            objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);

                            //Get Mouse Position
                            Ray mRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                            float rayDistance;
                            objPlane.Raycast(mRay, out rayDistance);
                            // Example: object at (0,0,5), touch meets the plane at (1,0,5), so mO
                            // is (-1,0,0); moving the touch to (2,0,5) puts the object at (1,0,5)
                            // without a jump.
                            mO = gObj.transform.position - mRay.GetPoint(rayDistance);
                        }
                        else if (hit.transform.gameObject.tag == "LoadMe")
                        {
                            if (!once)
                            {
                                once = true;
                                tappingHands.SetActive(false);
                            }

                            // Input goes off before the tweens start, so counter cannot change
                            // under the callbacks until they finish.
                            activeTouch = false;
                            // Stops the animation started by DOPlay so it does not fight the move
                            // tweens below.
                            itemsToPick1[counter].GetComponent<DOTweenAnimation>().DOKill();
                            // Untagged so later raycasts no longer treat this item as loadable.
                            itemsToPick1[counter].tag = "Untagged";
                            itemsToPick1[counter].transform.DORotate(itemPos1[counter].localEulerAngles, 0.5f);
                            // Timing: 3 s to defaultPos, 0.5 s to the slot, then a 2 s wait, so
                            // the next item is offered about 5.5 s after the tap.
                            itemsToPick1[counter].transform.DOMove(defaultPos.position, 3f).SetEase(Ease.InQuad).OnComplete(() => {
                                itemsToPick1[counter].transform.DOMove(itemPos1[counter].position, 0.5f).SetEase(Ease.InQuad).OnComplete(()=>{
                                    // Advanced before the delayed call so InatilizeItemAtShop
                                    // offers the next index.
                                    counter++;
                                    Invoke("InatilizeItemAtShop",2);
                                });
                            });
                        }
                    }
                }
                // Move Object //
                else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && gObj != null)
                {
                    Ray mRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                    float rayDistance;
                    if (objPlane.Raycast(mRay, out rayDistance))
                    {
                       gObj.transform.position = mRay.GetPoint(rayDistance) + mO;
                    }
                }
                else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && gObj != null && once)
                {
                    // Ending a drag hides the drag hints, but only after a LoadMe tap has set
                    // once.
                    once = false;
                    dragHands.SetActive(false);
                    dragObject.SetActive(false);
                }

            }
        }

        // Mirrors the touch path with a local rotation over 1 s and linear easing, but has no
        // PickMe case, so gObj is only ever set by touch.
        if (activeTouch)
        {
            // for Unity Editor only
            if (Input.GetMouseButtonDown(0))
            {
                Ray newRay = GenerateMouseRay();
                RaycastHit hit;
                if (Physics.Raycast(newRay.origin, newRay.direction, out hit))
                {

                    if (hit.transform.gameObject.tag == "LoadMe")
                    {
                        if (!once)
                        {
                            once = true;
                            tappingHands.SetActive(false);
                        }
                        activeTouch = false;
                        itemsToPick1[counter].GetComponent<DOTweenAnimation>().DOKill();
                        itemsToPick1[counter].tag = "Untagged";
                        itemsToPick1[counter].transform.DOLocalRotate(itemPos1[counter].localEulerAngles, 1f);
                        itemsToPick1[counter].transform.DOMove(defaultPos.position, 3f).SetEase(Ease.Linear).OnComplete(() => {
                            itemsToPick1[counter].transform.DOMove(itemPos1[counter].position, 0.5f).SetEase(Ease.Linear).OnComplete(()=>{
                                counter++;
                                Invoke("InatilizeItemAtShop",2);
                            });
                        });
                    }
                }
            }
            else if (Input.GetMouseButton(0) && gObj != null)
            {

                Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                float rayDistance;
                if (objPlane.Raycast(mRay, out rayDistance))
                {
                    gObj.transform.position = mRay.GetPoint(rayDistance) + mO;
                }
            }
            else if (Input.GetMouseButtonUp(0) && gObj != null && once)
            {
                once = false;
                dragHands.SetActive(false);
                dragObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, so the method name must stay as it is. With three items,
    /// counter is 3 after the last one lands, so two seconds later task 2 is set and input stays
    /// off.
    /// </summary>
    void InatilizeItemAtShop()
    {
        if (counter < itemsToPick1.Length)
        {
            itemsToPick1[counter].transform.tag = "LoadMe";
            // Each item needs a DOTweenAnimation, which is also killed when the item is tapped.
            itemsToPick1[counter].GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        }
        else
        {
            TaskHandler.instance.OnSetTask(2);
        }

    }
}
