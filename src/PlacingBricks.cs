/*
 * Runs a step-by-step building task in which the player drags bricks and cement from two stacks
 * into fixed slots. Each step is an index into placingPositions and placingPositionsAnim. The hint
 * object's name at that index, "Brick" or "Cement", decides which stack collider and hand hint
 * InatilizeItems turns on. Update turns a press on a stack into a spawned copy and drags it on a
 * camera-facing plane. On release the copy either tweens into the current slot and advances
 * counter, or tweens back to its spawn point. When counter passes the last slot, GameManager is
 * told the level is complete.
 */
using UnityEngine;
using DG.Tweening;

public class PlacingBricks : MonoBehaviour
{
    public GameObject cement;
    public GameObject brick;
    /// <summary>
    /// Target slot for each step, in step order. A slot's object is activated when a piece is laid
    /// there, so it stays in place of the dragged copy, which is destroyed.
    /// </summary>
    public Transform[] placingPositions;
    /// <summary>
    /// Hint object for each step, parallel to placingPositions. Its name, not its tag, selects
    /// brick or cement for that step.
    /// </summary>
    public Transform[] placingPositionsAnim;

    /// <summary>
    /// Spawn point of dragged bricks and the point a missed brick tweens back to. Its
    /// DOTweenAnimation is paused while a brick is held and resumed when the brick returns.
    /// </summary>
    public Transform brickInstPos;
    /// <summary>
    /// Same role as brickInstPos, for cement.
    /// </summary>
    public Transform cementInstPos;

    /// <summary>
    /// counter is the current step index. It is raised only in a successful drop's tween callback.
    /// </summary>
    public int counter, numPlaced;

    /// <summary>
    /// Distance from the dragged piece to the current slot. It is measured on each drag frame
    /// before the piece moves, so it lags the pointer by one frame. The drop compares it with
    /// posRadius.
    /// </summary>
    private float distance;
    [Header("Touch Phase")]
    private bool activeTouch;
    /// <summary>
    /// Piece currently being dragged. It is null between drags and is set back to null once the
    /// return or placement tween finishes.
    /// </summary>
    private GameObject gObj;
    /// <summary>
    /// Camera-facing plane through the piece, fixed at pick-up. Every drag frame places the piece
    /// on it.
    /// </summary>
    private Plane objPlane;
    /// <summary>
    /// Offset from the pointer's hit on objPlane to the piece, so the piece doesn't jump onto the
    /// pointer.
    /// </summary>
    private Vector3 mO;
    public GameObject brickStack;
    public GameObject cementStack;

    /// <summary>
    /// Drop threshold in world units between the released piece and the current slot.
    /// </summary>
    public float posRadius = 5f;

    /// <summary>
    /// Drag hint, shown from Start and hidden the first time the cement stack is pressed; once
    /// keeps that hiding to the first cement press.
    /// </summary>
    public GameObject draganimation;

    /// <summary>
    /// Hand hints over the cement and brick stacks. InatilizeItems shows the one for the current
    /// step's material.
    /// </summary>
    public GameObject cementHand;
    public GameObject brickHand;
    bool once;

    /// <summary>
    /// Builds a world ray under the mouse position by unprojecting it at the camera's near and far
    /// clip distances. The touch paths call it too, reading the first touch through the mouse
    /// position.
    /// </summary>
    Ray GenerateMouseRay()
    {
        Vector3 mousePosNear = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.nearClipPlane);

        Vector3 mousePosFar = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.farClipPlane);

        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);
        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);

        Ray mr = new Ray(mousePosN, mousePosF - mousePosN);
        return mr;
    }
    /// <summary>
    /// Starts step 0 and hides every later step's hint. The loop runs to placingPositions.Length,
    /// so placingPositionsAnim needs at least that many entries.
    /// </summary>
    void Start()
    {
        InatilizeItems();
        draganimation.SetActive(true);
        for (int i = 1; i < placingPositions.Length; i++)
        {
            placingPositionsAnim[i].transform.gameObject.SetActive(false); 

        }
    }

    

    /// <summary>
    /// Prepares the step at counter: it shows the step's hint, enables only the matching stack's
    /// collider so the other stack can't be picked, and shows that stack's hand. It runs at start,
    /// 0.5 s after a piece is laid, and right after a missed piece returns. Once counter reaches
    /// placingPositions.Length, it ends the level instead.
    /// </summary>
    void InatilizeItems()
    {
        if (counter < placingPositions.Length)
        {

            if (placingPositionsAnim[counter].name == "Brick")
            {
                placingPositionsAnim[counter].gameObject.SetActive(true);
                brickStack.GetComponent<BoxCollider>().enabled = true;
                cementStack.GetComponent<BoxCollider>().enabled = false;

                brickHand.SetActive(true);
            cementHand.SetActive(false);

            }
            else if (placingPositionsAnim[counter].name == "Cement")
            {
                placingPositionsAnim[counter].gameObject.SetActive(true);
                brickStack.GetComponent<BoxCollider>().enabled = false;
                cementStack.GetComponent<BoxCollider>().enabled = true;

                brickHand.SetActive(false);
                cementHand.SetActive(true);

            }
           
            activeTouch = true;
           
        }
        else
        {
            OnLevelComplete();
        }

    }

    void Update()
    {
        // Touch input. The mouse block further down repeats the same logic for mouse play and
        // skips frames with a touch, which Unity also reports as a simulated mouse.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // A piece dropped with no drag frame counts as far from the slot.
                distance = Mathf.Infinity;



                // A hit on a stack spawns a fresh piece from the prefab; the stack itself never
                // moves.
                Ray mr = GenerateMouseRay();

                RaycastHit rch;

                if (Physics.Raycast(mr.origin, mr.direction, out rch))
                {

                    // Stacks are told apart by tag, while spawned pieces are told apart by the
                    // name set here.
                    if (rch.transform.gameObject.tag == "Brick")
                    {
                        gObj = Instantiate(brick, brickInstPos.transform.position, Quaternion.identity);
                        gObj.name = "Brick";
                        // The normal is the reverse of the camera's forward, so dragging keeps the
                        // piece at its spawn depth in view.
                        objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);


                        Ray objRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        float rayDistance;

                        objPlane.Raycast(objRay, out rayDistance);

                        // Example: a piece at (0,2,0) and a pointer hit at (0.5,1.8,0) give mO
                        // (-0.5,0.2,0). Each drag frame adds mO back, so the grab point stays
                        // under the pointer.
                        mO = gObj.transform.position - objRay.GetPoint(rayDistance);

                        // Pauses the spawn point's idle animation while its piece is held.
                        brickInstPos.GetComponent<DOTweenAnimation>().DOPause();

                    }
                    else if (rch.transform.gameObject.tag == "Cement")
                    {
                        if(!once)
                        {
                            once = true;
                            draganimation.SetActive(false);

                        }
                        gObj = Instantiate(cement, cementInstPos.transform.position, Quaternion.identity);
                        gObj.name = "Cement";
                        objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);

                        Ray objRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        float rayDistance;

                        objPlane.Raycast(objRay, out rayDistance);

                        mO = gObj.transform.position - objRay.GetPoint(rayDistance);

                        cementInstPos.GetComponent<DOTweenAnimation>().DOPause();

                    }
                }
            }
        }
        if (Input.touchCount > 0)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Moved && gObj)
            {


                // Measured from the position set on the previous frame, before the move below.
                distance = Vector3.Distance(gObj.transform.position, placingPositions[counter].position);


                Ray objRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                float rayDistance;

                // Raycast returns false when the pointer ray is parallel to the plane or points
                // away from it; the piece then keeps its last position.
                if (objPlane.Raycast(objRay, out rayDistance))
                {
                    gObj.transform.position = objRay.GetPoint(rayDistance) + mO;
                }
            }
        }

        // for touch ended

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && gObj)
            {
                // Both stacks stay unclickable during the drop tween. InatilizeItems enables the
                // current step's stack again once the piece is laid or back at its spawn point.
                brickStack.GetComponent<BoxCollider>().enabled = false;
                cementStack.GetComponent<BoxCollider>().enabled = false;
                // Example with posRadius 5: a release at distance 3.2 lays the piece, and one at 7
                // sends it back.
                if (distance < posRadius)
                {

                    // The callback hides this step's hint and destroys the dragged copy. It then
                    // advances counter and prepares the next step 0.5 s later.
                    gObj.transform.DOMove(placingPositions[counter].position, 1f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {

                        placingPositionsAnim[counter].gameObject.SetActive(false);

                        Destroy(gObj);
                        gObj = null;
                        counter++;
                        Invoke("InatilizeItems", 0.5f);

                    });
                    // The rotation tween runs alongside the move and targets the slot's local
                    // angles.
                    gObj.transform.DORotate(placingPositions[counter].localEulerAngles, 1f);

                // The slot's own object shows at once, while the copy is still flying in.
                placingPositions[counter].transform.gameObject.SetActive(true);

                }
                else
                {
                if (distance > posRadius)
                    {

                        // The name given at spawn decides which spawn point the piece returns to.
                        if (gObj.name == "Cement")
                        {
                            gObj.transform.DOMove(cementInstPos.position, 1f).SetEase(Ease.InOutSine).OnComplete(() =>
                            {
                                Destroy(gObj);
                                gObj = null;


                                // Resumes the animation paused at pick-up. Because counter did not
                                // change, InatilizeItems re-enables the same step's stack.
                                cementInstPos.GetComponent<DOTweenAnimation>().DOPlay();
                                InatilizeItems();

                            });

                        }
                        else if (gObj.name == "Brick")
                        {
                            gObj.transform.DOMove(brickInstPos.position, 1f).SetEase(Ease.InOutSine).OnComplete(() =>
                            {
                                Destroy(gObj);
                                gObj = null;

                                brickInstPos.GetComponent<DOTweenAnimation>().DOPlay();
                                InatilizeItems();

                            });

                        }
                    }

                }
            }
        }
       


        // Mouse path: the same pick, drag and drop as the touch path, one phase per frame through
        // this else-if chain. It is skipped while any touch is active.
        if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
        {
            distance = Mathf.Infinity;

      

            Ray mr = GenerateMouseRay();

            RaycastHit rch;

            if (Physics.Raycast(mr.origin, mr.direction, out rch))
            {

                if (rch.transform.gameObject.tag == "Brick")
                {
                    gObj = Instantiate(brick, brickInstPos.transform.position, Quaternion.identity);
                    gObj.name = "Brick";
                    objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);


                    Ray objRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                    float rayDistance;

                    objPlane.Raycast(objRay, out rayDistance);

                    mO = gObj.transform.position - objRay.GetPoint(rayDistance);

                    brickInstPos.GetComponent<DOTweenAnimation>().DOPause();
  

                }
                else if (rch.transform.gameObject.tag == "Cement")
                {
                    if (!once)
                    {
                        once = true;
                        draganimation.SetActive(false);

                    }
                    gObj = Instantiate(cement, cementInstPos.transform.position, Quaternion.identity);
                         gObj.name = "Cement";
                    objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);

                    Ray objRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                    float rayDistance;

                    objPlane.Raycast(objRay, out rayDistance);

                    mO = gObj.transform.position - objRay.GetPoint(rayDistance);

                    cementInstPos.GetComponent<DOTweenAnimation>().DOPause();


                    }
                       
               


                
            }




        }

        else if (Input.touchCount == 0 && Input.GetMouseButton(0) && gObj)
        {
            // Same one-frame lag as the touch drag.
            distance = Vector3.Distance(gObj.transform.position, placingPositions[counter].position);



                Ray objRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                float rayDistance;

                if (objPlane.Raycast(objRay, out rayDistance))
                {
                    gObj.transform.position = objRay.GetPoint(rayDistance) + mO;
                }
            
        }

        else if (Input.touchCount == 0 && Input.GetMouseButtonUp(0) && gObj)
        {
            // Release handling matches the touch release: both stacks are disabled, then the piece
            // is laid or sent back.
            brickStack.GetComponent<BoxCollider>().enabled = false;
            cementStack.GetComponent<BoxCollider>().enabled = false;
            if (distance < posRadius )
            {
                gObj.transform.DOMove(placingPositions[counter].position, 1f).SetEase(Ease.OutQuad).OnComplete(() =>
                {

                    placingPositionsAnim[counter].gameObject.SetActive(false);

                    Destroy(gObj);
                    gObj = null;

                    counter++;
                    Invoke("InatilizeItems", 0.5f);
                });

                gObj.transform.DORotate(placingPositions[counter].localEulerAngles, 1f);
                

                placingPositions[counter].transform.gameObject.SetActive(true);


            }
            else
            {
                if(distance > posRadius)
                {
                  
                    if (gObj.name == "Cement")
                    {
                        gObj.transform.DOMove(cementInstPos.position, 1f).SetEase(Ease.InOutSine).OnComplete(() =>
                        {
                            Destroy(gObj);
                            gObj = null;


                            cementInstPos.GetComponent<DOTweenAnimation>().DOPlay();
                            InatilizeItems();

                        });
                        
                    }
                    else if (gObj.name == "Brick")
                    {
                        gObj.transform.DOMove(brickInstPos.position, 1f).SetEase(Ease.InOutSine).OnComplete(() =>
                        {
                            Destroy(gObj);
                            gObj = null;

                            brickInstPos.GetComponent<DOTweenAnimation>().DOPlay();
                            InatilizeItems();

                        });

                    }
                }

    }
           
        }



    }




    /// <summary>
    /// Called by InatilizeItems once every step has been laid.
    /// </summary>
    void OnLevelComplete()
    {
        GameManager.instance.LevelComplete();
    }
}
