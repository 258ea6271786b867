/*
 * Runs a pallet jack that picks up PickAble objects on collision and carries them on a lifter that
 * moves between two heights. It then sets them down at a Final zone or hands them to a loader. The
 * picked and placed flags block re-picking and repeated drops, and myObject holds the current
 * load. On most levels, delivering to the loader hands control to the loader after a delay; levels
 * 9 and 3 keep the jack active.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class PalletJack : MonoBehaviour
{

    public GameObject lifter;
    public bool picked;
    public bool placed;
    public GameObject loader;
    public GameObject loaderPlacePos;
    public GameObject level7Position;
    public GameObject driveControls;
    public GameObject btnUnload;
    public int totalObjects;
    public bool moveUp;
    public bool moveDown;
    public GameObject myObject;
    public Transform objectPos;

    [Header("Switch to Loader")]
    public GameObject forkLifterControl;
    public GameObject freeRegCam;
    public GameObject playerCam;
    public GameObject arrows;

    public float moveSpeed = 1f;
    public float lifterHeightMin = -0.73f;
    public float lifterHeightMax = 0.5f;
    public float heighForRigid = 1.4f;

    void Start()
    {
        // Counts the objects tagged PickAble in the scene when the jack starts.
        totalObjects = GameObject.FindGameObjectsWithTag("PickAble").Length;

        if (Preferences.Instance.Level == 7)
        {
            // Level 7 parks the jack at its marker with driving disabled.
            gameObject.transform.position = level7Position.transform.position;
            gameObject.transform.rotation = level7Position.transform.rotation;
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            gameObject.isStatic = true;
        }
    }

    void FixedUpdate()
    {
        if (moveUp)
        {
            // The lifter rises at moveSpeed units per second until its local y reaches
            // lifterHeightMax; because the check comes before the move, it can overshoot by one
            // step.
            if (lifter.transform.localPosition.y >= lifterHeightMax)
            {
                return;
            }
            lifter.transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
        }

        if (moveDown)
        {
            if (lifter.transform.localPosition.y <= lifterHeightMin)
            {
                // Reaching the bottom with a load not yet placed releases it: the load is
                // unparented and untagged so the collision handler can no longer pick it, and the
                // unload button is hidden.
                if (myObject && !placed)
                {
                    myObject.transform.parent = null;
                    myObject.tag = "Untagged";
                    myObject = null;
                    placed = true;
                    btnUnload.SetActive(false);
                    if (picked)
                    {
                        picked = false;
                    }
                }
                return;
            }
            lifter.transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
        }


    }

    void OnTriggerStay (Collider other)
    {
        // The unload button stays visible while the jack is inside the Final trigger and nothing
        // has been placed yet.
        if(other.gameObject.name == "Final" && !placed)
        {
            btnUnload.SetActive(true);
        }
    }

    public void Unload()
    {
        moveDown = true;
        moveUp = false;
    }

    public void OnCollisionEnter(Collision other)
    {
        print("Tag " + other.gameObject.tag + "Name: " + other.gameObject.name);
        // picked is set at once, so further PickAble collisions during the 1-second move tween are
        // ignored, and driving stays frozen until the load is seated.
        if (other.gameObject.tag == "PickAble" && !picked)
        {
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            myObject = other.gameObject;
            myObject.GetComponent<BoxCollider>().enabled = false;

            myObject.transform.DORotate(objectPos.eulerAngles, 1f);

            myObject.transform.DOMove(objectPos.transform.position, 1f)
                .OnComplete(() =>
                {
                    gameObject.GetComponent<RCC_CarControllerV3>().canControl = true;
                    // The callback reads myObject when the tween ends, parents it to the lifter so
                    // it rides along, and starts the lift.
                    myObject.transform.parent = lifter.transform;
                    if (myObject.transform.Find("Arrow"))
                    {
                        myObject.transform.Find("Arrow").gameObject.SetActive(false);
                    }

                    moveUp = true;
                    moveDown = false;
                    placed = false;
                });

            picked = true;

        }

        else if (other.gameObject.tag == "Loader" && other.gameObject.name == "Loader")
        {
            if (myObject)
            {
                // The load is parented to the loader first, and myObject is cleared before the
                // tweens finish, so the jack no longer tracks this load.
                myObject.transform.parent = other.transform;
                myObject.GetComponent<BoxCollider>().enabled = false;

                myObject.transform.DORotate(loaderPlacePos.transform.eulerAngles, 2f);

                myObject.transform.DOMove(loaderPlacePos.transform.position, 1f)
                    .OnComplete(() => {

                        // Levels 9 and 3 keep the jack in control after loading, free to pick the
                        // next load; other levels switch to the loader.
                        if(Preferences.Instance.Level == 9 || Preferences.Instance.Level == 3)
                        {
                            picked = false;
                        }
                        else
                        {
                            StartCoroutine(SwitchToLoader());
                        }
                        
                });

                myObject = null;
            }
        }

        else if (other.gameObject.name == "Truck")
        {
            if (myObject)
            {
                // Reaching the truck only drops the reference; the object keeps its current
                // parent.
                myObject = null;
            }
        }
    }

    IEnumerator SwitchToLoader()
    {
        // After 2 seconds the jack's first child is hidden, the RCC camera follows the loader, and
        // driving passes from the jack to the loader.
        yield return new WaitForSeconds(2f);
        transform.GetChild(0).gameObject.SetActive(false);
        driveControls.SetActive(true);
        forkLifterControl.SetActive(false);
        freeRegCam.SetActive(false);
        playerCam.SetActive(true);
        playerCam.GetComponent<RCC_Camera>().playerCar = loader.transform;
        arrows.SetActive(true);
        loader.GetComponent<RCC_CarControllerV3>().canControl = true;
        loader.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        FindObjectOfType<MissionAI>().txtStory.text = "Drive to the construction site";
    }

}
