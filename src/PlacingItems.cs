/*
 * Runs a placing task with items already in the scene. For each step, InatializeDragObjs enables
 * the item at counter, tags it "PickMe", plays its animation and shows its target marker. Update
 * lets the player drag any object tagged "PickMe" on a camera-facing plane, by touch or mouse. A
 * release within 18 units of the current marker tweens the item onto it, locks it there and starts
 * the next step 3 s later. A release farther away sends the item back to the current item's start
 * position. After the last item, the level is completed through GameManager 3 s later.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlacingItems : MonoBehaviour
{
    [Header("Touch Phase")]
    public Text touchText;
    GameObject gObj;
    Plane objPlane;
    Vector3 mO;
    public bool activeTouch;


    [Header("Others")]
    public GameObject dragHands;
    public GameObject dragObject;
    /// <summary>
    /// counter is the step being placed. numPlaced starts at -1 and each InatializeDragObjs call
    /// raises it, so a drop resolves only while counter == numPlaced. Example: Start makes
    /// numPlaced 0 with counter at 0. A placement raises counter to 1, and drops resolve neither
    /// way until the next call, 3 s later, brings numPlaced to 1.
    /// </summary>
    int counter, numPlaced = -1;
    public Transform objToParent;

    /// <summary>
    /// once marks that the hand hint has been hidden since the last release. hintShown lets
    /// InatializeDragObjs show the hint only on its first call.
    /// </summary>
    bool once, hintShown;

    /// <summary>
    /// Items to place, in step order, each with a DOTweenAnimation and a BoxCollider. itemPos2
    /// holds the matching target markers.
    /// </summary>
    public GameObject[] itemsToPick2;

    public Transform[] itemPos2;
    public Transform defaultPos;
    /// <summary>
    /// Start positions captured in Start. The fixed size of nine allows at most nine entries in
    /// itemsToPick2.
    /// </summary>
    Vector3[] item2DefPos = new Vector3[9];
    /// <summary>
    /// Same near-to-far clip ray under the mouse as in PlacingBricks.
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
    // Start is called before the first frame update
    void Start()
    {
        Ray mr = GenerateMouseRay();
        // Starts step 0, which also raises numPlaced to 0 and shows the hint.
        InatializeDragObjs();
        activeTouch = true;

        // Records each item's start position as the return target for a missed drop.
        for (int i = 0; i < itemsToPick2.Length; i++)
        {
            item2DefPos[i] = itemsToPick2[i].transform.position;
        }
        // Hides every marker except the first; InatializeDragObjs shows each later one when its
        // step begins.
        for (int i = 1; i < itemsToPick2.Length; i++)
        {

            itemPos2[i].transform.gameObject.SetActive(false);



        }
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


                    Ray mr = GenerateMouseRay();

                    RaycastHit rch;

                    if (Physics.Raycast(mr.origin, mr.direction, out rch))
                    {

                        // Only objects tagged "PickMe" can be grabbed, and the hit object itself
                        // is dragged, not a copy.
                        if (rch.transform.gameObject.tag == "PickMe")
                        {
                            if (!once)
                            {
                                once = true;
                                dragHands.SetActive(false);
                            }
                            // The tween stopped belongs to the current step's item, found by
                            // counter, not necessarily to the hit object.
                            itemsToPick2[counter].GetComponent<DOTweenAnimation>().DOKill();
                            gObj = rch.transform.gameObject;




                            // The drag plane and grab offset work as in PlacingBricks: a
                            // camera-facing plane through the item, plus the pointer-to-item
                            // offset on it.
                            objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);


                            Ray objRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                            float rayDistance;

                            objPlane.Raycast(objRay, out rayDistance);

                            mO = gObj.transform.position - objRay.GetPoint(rayDistance);


                        }


                    }
                }
            }
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved && gObj)
                {
                    Ray objRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    float rayDistance;
                    if (objPlane.Raycast(objRay, out rayDistance))
                    {
                        gObj.transform.position = objRay.GetPoint(rayDistance) + mO;

                    }
                }
            }
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended && gObj)
                {


                    // Example: released 12 units from the marker with counter == numPlaced, the
                    // item is placed; at 25 units it goes back to its start.
                    float distance = Vector3.Distance(gObj.transform.position, itemPos2[counter].position);
                    if (distance < 18f && counter == numPlaced)
                    {
                        print("Placing Obj");
                        // Move, rotate and scale tweens run together for 1 s toward the marker's
                        // values. The marker is then hidden because the item now fills it.
                        gObj.transform.DOMove(itemPos2[counter].position, 1f).SetEase(Ease.InQuad);
                        gObj.transform.DORotate(itemPos2[counter].localEulerAngles, 1f);
                        gObj.transform.DOScale(itemPos2[counter].localScale, 1f);

                        itemPos2[counter].transform.gameObject.SetActive(false);

                        // The placed item is released, not destroyed, and stays at its slot; with its
                        // collider off it can no longer be picked.
                        gObj.GetComponent<BoxCollider>().enabled = false;
                        gObj = null;
                        counter++;
                        // The next step waits 3 s, after the 1 s tweens have finished.
                        Invoke("InatializeDragObjs", 3f);
                    }

                    else if (distance > 18f && counter == numPlaced)
                    {
                        // The return target is the start position stored for the item at counter.
                        gObj.transform.DOMove(item2DefPos[counter], 1f).SetEase(Ease.InOutSine);
                        gObj = null;
                    }

                    // Clearing once lets the next pick pass the !once check again and hide the
                    // hand hint.
                    if (once)
                    {
                        once = false;
                        dragHands.SetActive(false);

                    }
                }
            }

        }

        if (activeTouch)
        {
            // The mouse path mirrors the touch path, one phase per frame. Unlike PlacingBricks, it
            // doesn't check for an active touch.
            if (Input.GetMouseButtonDown(0))
            {




                Ray mr = GenerateMouseRay();

                RaycastHit rch;

                if (Physics.Raycast(mr.origin, mr.direction, out rch))
                {

                    if (rch.transform.gameObject.tag == "PickMe")
                    {
                        if (!once)
                        {
                            once = true;
                            dragHands.SetActive(false);
                        }
                        itemsToPick2[counter].GetComponent<DOTweenAnimation>().DOKill();
                       

                        gObj = rch.transform.gameObject;




                        objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);


                        Ray objRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                        float rayDistance;

                        objPlane.Raycast(objRay, out rayDistance);

                        mO = gObj.transform.position - objRay.GetPoint(rayDistance);






                    }
                }



            }

            else if (Input.GetMouseButton(0) && gObj)
            {
                Ray objRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                float rayDistance;

                if (objPlane.Raycast(objRay, out rayDistance))
                {
                    gObj.transform.position = objRay.GetPoint(rayDistance) + mO;
                }

            }
            else if (Input.GetMouseButtonUp(0) && gObj)
            {
                float distance = Vector3.Distance(gObj.transform.position, itemPos2[counter].position);
                if (distance < 18f && counter == numPlaced)
                {
                    print("Placing Obj");
                    gObj.transform.DOMove(itemPos2[counter].position, 1f).SetEase(Ease.InQuad);
                    gObj.transform.DORotate(itemPos2[counter].localEulerAngles, 1f);
                    gObj.transform.DOScale(itemPos2[counter].localScale, 1f);
                    itemPos2[counter].transform.gameObject.SetActive(false);

                    gObj.GetComponent<BoxCollider>().enabled = false;
                    gObj = null;
                    counter++;
                    Invoke("InatializeDragObjs", 3f);
                }

                else if (distance > 18f && counter == numPlaced)
                {
                    gObj.transform.DOMove(item2DefPos[counter], 1f).SetEase(Ease.InOutSine);
                    gObj = null;
                }

                // The mouse release also hides dragObject, which the touch release leaves as it
                // is.
                if (once)
                {
                    once = false;
                    dragHands.SetActive(false);
                    dragObject.SetActive(false);

                }




            }


        }

    }

    /// <summary>
    /// Starts the step at counter or, past the last item, schedules level completion in 3 s.
    /// Raising numPlaced here opens the counter == numPlaced check for this step. Start calls it
    /// directly, and each placement calls it 3 s later through Invoke by name.
    /// </summary>
    public void InatializeDragObjs()
    {
        if (counter < itemsToPick2.Length)
        {

            itemPos2[counter].transform.gameObject.SetActive(true);
            itemsToPick2[counter].GetComponent<DOTweenAnimation>().DOPlay();
            itemsToPick2[counter].tag = "PickMe";
            itemsToPick2[counter].GetComponent<BoxCollider>().enabled = true;
            numPlaced++;
            print("Number" + numPlaced);

        }else
        {
            Invoke("OnGame_Play", 3f);


        }

        // The hint shows only on the first call, whether or not a step was started.
        if (!hintShown)
        {
            hintShown = true;
            dragHands.SetActive(true);
            dragObject.SetActive(true);

        }

    }

    /// <summary>
    /// Invoked by name from InatializeDragObjs after the last item.
    /// </summary>
    void OnGame_Play()
    {
        GameManager.instance.LevelComplete();
    }
}
