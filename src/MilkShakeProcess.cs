/*
 * Runs a milkshake-making minigame. A click or tap on a scene object with a known name walks the
 * chef to that station with DOTween. When the chef arrives, the UnityEvents wired in the inspector
 * for that station fire. The type passed to OrderType is kept, so OnBlenderEventCmplt can later
 * fire the matching fruit image event. Reaching the customer increments count, fires onServe and
 * calls AtEndPos on the object passed to OnCustomerInfo. Input is read only while activeTouch is
 * true, and every ChefAt method sets it back to true when its walk finishes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class MilkShakeProcess : MonoBehaviour
{
    public GameObject chef;

    /// <summary>
    /// Raised by both Start and InatializedItemsAtStart, so other code can replay whatever the
    /// scene hooks to the start of play.
    /// </summary>
    public UnityEvent OnDefaultPos;
    /// <summary>
    /// OrderType with 1, 2 or 3 fires exactly one of these; any other value fires none.
    /// </summary>
    public UnityEvent orderType_1;
    public UnityEvent orderType_2;
    public UnityEvent orderType_3;

    public UnityEvent Onfruit_1;
    public UnityEvent Onfruit_2;
    public UnityEvent Onfruit_3;

    public UnityEvent onMilk;
    public UnityEvent onBlender;
    public UnityEvent onBlenderComplete;

    /// <summary>
    /// These are chosen by the stored order type, not by which fruit was tapped, when
    /// OnBlenderEventCmplt runs.
    /// </summary>
    public UnityEvent f1_Image;
    public UnityEvent f2_Image;
    public UnityEvent f3_Image;

    public UnityEvent onServe;

    /// <summary>
    /// Target markers: the chef moves to each marker's world position and rotates to the marker's
    /// local Euler angles.
    /// </summary>
    public Transform chefPosToFruit;

    public Transform chefPosToMilk;

    public Transform chefPosToBlender;

    public Transform chefPosToCutm;

    GameObject gObj;

    Plane objPlane;

    Vector3 mO;

    /// <summary>
    /// Gates all click and tap handling in Update.
    /// </summary>
    public bool activeTouch = false;

    public GameObject apple;

    public GameObject milk;

    public GameObject blender;

    public GameObject serve;

    /// <summary>
    /// Counts finished walks to the customer; it is incremented before the serve events fire.
    /// </summary>
    public int count;

    /// <summary>
    /// Written only by OrderType; it stays 0 until an order is set.
    /// </summary>
    int orderType;



    /// <summary>
    /// Set by OnCustomerInfo. It must hold an object with a CutomerHandler before the chef reaches
    /// the customer, because ServeEvent reads it.
    /// </summary>
    public GameObject customerObject;

    /// <summary>
    /// Unprojects the pointer at the near and far clip distances and aims the ray from the near
    /// point to the far one, so it passes through the pointer position into the scene.
    /// </summary>
    Ray GenerateMouseRay()
    {
        Vector3 mousePosFar = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            Camera.main.farClipPlane);
        Vector3 mousePosNear = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
            Camera.main.nearClipPlane);

        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);

        Ray mr = new Ray(mousePosN, mousePosF - mousePosN);
        return mr;
    }

    void Start()
    {
        OnDefaultPos.Invoke();
    }

    public void InatializedItemsAtStart()
    {
        OnDefaultPos.Invoke();
    }

    /// <summary>
    /// Both blocks pick a station by the exact GameObject name of the hit: F1 to F3 choose a fruit,
    /// and "Milk Packs", "Blender" and "Customer" choose the other stations. Hits on any other name
    /// are ignored, so renaming a scene object turns off its tap.
    /// </summary>
    void Update()
    {

        if (activeTouch)
        {
            // A touch is left to the touch block below, though Unity also reports it as a mouse.
            if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
            {
                Ray screenRay = GenerateMouseRay();
                RaycastHit hit;

                // The raycast has no distance limit, and only the nearest hit is checked against
                // the names.
                if (Physics.Raycast(screenRay.origin, screenRay.direction, out hit))
                {
                    if (hit.transform.gameObject.name == "F1")
                    {
                        ChefAtFruitPos(1);
                    }else if(hit.transform.gameObject.name == "F2")
                    {
                        ChefAtFruitPos(2);
                    }
                    else if (hit.transform.gameObject.name == "F3")
                    {
                        ChefAtFruitPos(3);
                    }
                    else if (hit.transform.gameObject.name == "Milk Packs")
                    {
                        ChefAtMilkPos();
                    }
                    else if (hit.transform.gameObject.name == "Blender")
                    {
                        ChefAtBlenderPos();
                    }
                    else if (hit.transform.gameObject.name == "Customer")
                    {
                        ChefAtCutmerPos();
                    }
                }

            }
        }




        // Touch input also builds its ray from Input.mousePosition, which Unity fills from the
        // first touch when mouse simulation is on.
        if(activeTouch) 
        {
            if (Input.touchCount > 0)
            {
                // Only the Began phase counts, so a held finger starts one walk instead of one per
                // frame.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Ray screenRay = GenerateMouseRay();
                    RaycastHit hit;

                    if (Physics.Raycast(screenRay.origin, screenRay.direction, out hit))
                    {
                        if (hit.transform.gameObject.name == "F1")
                        {
                            ChefAtFruitPos(1);
                        }
                        else if (hit.transform.gameObject.name == "F2")
                        {
                            ChefAtFruitPos(2);
                        }
                        else if (hit.transform.gameObject.name == "F3")
                        {
                            ChefAtFruitPos(3);
                        }
                        else if (hit.transform.gameObject.name == "Milk Packs")
                        {
                            ChefAtMilkPos();
                        }
                        else if (hit.transform.gameObject.name == "Blender")
                        {
                            ChefAtBlenderPos();
                        }
                        else if (hit.transform.gameObject.name == "Customer")
                        {
                            ChefAtCutmerPos();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The type is stored before the event is raised. For example, OrderType(2) fires orderType_2,
    /// and a later blender completion then fires f2_Image.
    /// </summary>
    public void OrderType(int type)
    {
        orderType = type;
        if (type == 1)
        {
            orderType_1.Invoke();
        }
        else if (type == 2)
        {
            orderType_2.Invoke();
        }
        else if (type == 3)
        {
            orderType_3.Invoke();
        }
    }


    public void OnCustomerInfo(GameObject obj)
    {
        customerObject = obj;
    }

    /// <summary>
    /// Sets CitizenAnim to 7 for the walk, turns over 1 s and moves over 2 s. Only when the move
    /// completes does it reset the animator to 0, raise the fruit event for type and turn input
    /// back on.
    /// </summary>
    public void ChefAtFruitPos(int type)
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToFruit.localEulerAngles,1f,RotateMode.Fast);
        chef.transform.DOMove(chefPosToFruit.position, 2f, false).OnComplete(() =>
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            Fruit_Event(type);
            activeTouch = true;


        });


    }

    public void ChefAtMilkPos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        // A zero duration snaps the rotation at once, unlike the 1-second turn at the fruit and
        // blender stations.
        chef.transform.DORotate(chefPosToMilk.localEulerAngles,0f, RotateMode.Fast);
        chef.transform.DOMove(chefPosToMilk.position, 2f, false).OnComplete(() =>
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            MilkEvent();
            activeTouch = true;


        });
    }

    public void ChefAtBlenderPos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToBlender.localEulerAngles,1f, RotateMode.Fast);
        chef.transform.DOMove(chefPosToBlender.position, 2f, false).OnComplete(() =>
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            BlenderEvent();
            activeTouch = true;


        });
    }

    public void ChefAtCutmerPos()
    {
        chef.GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        chef.transform.DORotate(chefPosToCutm.localEulerAngles,0f, RotateMode.Fast);
        chef.transform.DOMove(chefPosToCutm.position, 2f, false).OnComplete(() =>
        {
            chef.GetComponent<Animator>().SetInteger("CitizenAnim", 0);
            activeTouch = true;
            // count rises before ServeEvent, so onServe listeners already see the new total.
            count++;
            ServeEvent();

        });
    }

    /// <summary>
    /// Types outside 1 to 3 raise no event.
    /// </summary>
    public void Fruit_Event(int type)
    {
        if (type == 1)
        {
            Onfruit_1.Invoke();
        }
        else if (type == 2)
        {
            Onfruit_2.Invoke();
        }
        else if (type == 3)
        {
            Onfruit_3.Invoke();
        }
    }

    public void MilkEvent()
    {
        onMilk.Invoke();
    }

    public void BlenderEvent()
    {
        onBlender.Invoke();
    }

    /// <summary>
    /// Shows the fruit image for the order type set last by OrderType; before any order, orderType is
    /// 0 and no image event fires.
    /// </summary>
    public void OnBlenderEventCmplt()
    {
        // onBlenderComplete fires first, whatever the order type.
        onBlenderComplete.Invoke();
        if (orderType == 1)
        {
            f1_Image.Invoke();
        }
        else if (orderType == 2)
        {
            f2_Image.Invoke();
        }
        else if (orderType == 3)
        {
            f3_Image.Invoke();
        }
    }

    public void ServeEvent()
    {
        onServe.Invoke();
        // Fails if customerObject is unset or has no CutomerHandler; by then onServe has already
        // fired.
        customerObject.GetComponent<CutomerHandler>().AtEndPos();
    }

}
