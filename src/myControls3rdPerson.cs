/*
 * Sets up a third-person player and tracks two kinds of progress on one shared bar. Awake enables
 * the free-look camera and track pad, and Start places the player at myPos and shows the water
 * button and, optionally, the bar. Planting hits count toward numberToPlant. Entering an object
 * named CashCollectPoint reveals the next group of placing meshes and advances cashPointsReached
 * against the same target.
 */
using DG.Tweening;
using UnityStandardAssets.Cameras;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Timers;
using UnityEngine.SceneManagement;

public class myControls3rdPerson : MonoBehaviour {

    public GameObject instObj;
    public Transform instPos;

    public GameObject waterBtn;

    public GameObject trackPad;

    public GameObject freelookCam;

    public ParticleSystem myParticles;

    public Transform myPos;

    public int numberToPlant;

    private int counter;

    public bool isProgress;

    public GameObject progressBar_UI;

    public Image progressBar;

    void Awake () {

        // Making one camera active onAwake
        freelookCam.SetActive(true);
        trackPad.SetActive(true);
        // Sets the wall-clip script's closest allowed camera distance to 7 units.
        freelookCam.GetComponent<ProtectCameraFromWallClip>().closestDistance = 7.0f;
    }

    void Start () {

        if (isProgress)
        {
            progressBar_UI.SetActive(true);

            progressBar.fillAmount = 0;
        }


        waterBtn.SetActive(true);

        // Snaps position and local rotation to myPos once, at start.
        this.gameObject.transform.position = myPos.position;
        this.gameObject.transform.localEulerAngles = myPos.localEulerAngles;
    }

    bool once;
    bool once_1;

    [Serializable]
    public struct parent
    {
        public GameObject[] PlacingPos;
    }

    /// <summary>
    /// One entry per cash point, indexed in the order the points are reached.
    /// </summary>
    public parent[] group;

    int cashPointsReached;

    int pickedObjs;

    GameObject abc;

    public GameObject coinInTrey;

    List<GameObject> childList = new List<GameObject>();

    float delay = 1f;

    /// <summary>
    /// Disabling the hit object's box collider keeps it from being counted twice; it then bounces
    /// up to unit scale over one second. For example, numberToPlant 5 makes each hit add 0.2 to the
    /// bar.
    /// </summary>
    void ParentMsgOnParticleHit(GameObject other)
    {
        other.GetComponent<BoxCollider>().enabled = false;
        other.gameObject.transform.DOScale(1.0f, 1.0f).SetEase(Ease.OutBounce);

        counter++;

        progressBar.fillAmount = (float)counter / numberToPlant;

        if ((counter == numberToPlant || counter > numberToPlant) && !once )
        {
            once = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "CashCollectPoint")
        {
            // Deactivating the point stops it from triggering again.
            other.gameObject.SetActive(false);

            transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

            // group must have more entries than the number of cash points reached, or
            // group[cashPointsReached] throws once cashPointsReached runs past the end.
            for (int i=0; i< group[cashPointsReached].PlacingPos.Length; i++)
            {
                group[cashPointsReached].PlacingPos[i].GetComponent<MeshRenderer>().enabled = true;
            }

            cashPointsReached++;

            // ~FreezePosition clears the three position bits and sets every other bit, so position
            // is freed while rotation on all axes stays frozen.
            transform.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezePosition;

            // Shares the bar with planting, so this overwrites the crop fill with
            // cashPointsReached / numberToPlant.
            progressBar.fillAmount = (float)cashPointsReached / numberToPlant;

            // once is shared with planting, so whichever count reaches the target first sets it.
            if ((cashPointsReached == numberToPlant || cashPointsReached > numberToPlant) && !once)
            {
                once = true;
            }
        }
    }
}
