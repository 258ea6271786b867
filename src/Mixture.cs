/*
 * Drives a concrete mixer truck through scripted sequences that depend on the level. Update spins
 * the drum all the time. Reaching a Destination trigger brakes the truck and, depending on the
 * level, either parks it for manual unloading or hands off to the pump. UnloadMixture tilts the
 * drum and pours, and completes level 5. The forklifter and crane hand-offs are public coroutines
 * that callers must run with StartCoroutine; each waits, then swaps controls, positions and camera
 * targets.
 */
using System.Collections;
using com.ootii.Cameras;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Mixture : MonoBehaviour
{

    public GameObject rotatePart;
    public GameObject btnUnlod;
    public GameObject fillingParticles;
    public GameObject controls;
    public GameObject thrower;
    public GameObject fillingConcrete;
    public Transform newPosition;

    [Header ("Switch to pump")]
    public GameObject pump;
    public GameObject level7NewPosition;
    public GameObject pumpFillingObject;
    public GameObject camFollwPart;
    public GameObject pumpControls;

    [Header ("Switch to ForkLifter")]
    public GameObject forkLifter;
    public GameObject forkLifterContrls;
    public GameObject forLifterPosition;
    public GameObject mixtureControls;
    public GameObject loader;
    public GameObject loaderPosition;
    public GameObject activForForklifter;

 [Header ("Switch to Crane")]
    public GameObject crane;
    public GameObject craneFreak;
    public GameObject cranControls;

    public GameObject cranPosition;
    public GameObject placer;
    public GameObject activeObjects;


    [Header("Mixture Controlls")]
    public float speed = 10f;
    bool moveRight = true;

    private void Start()
    {
        // Level 4 starts with the thrower shown and level 9 with the filling particles running;
        // other levels leave both as the scene set them.
        if (Preferences.Instance.Level == 4)
        {
            thrower.SetActive(true);
        }
        else if (Preferences.Instance.Level == 9)
        {
            fillingParticles.SetActive(true);
        }
    }
    void Update ()
    {
        // Spins the drum about its own x axis at 50 degrees per second, scaled by deltaTime so the
        // speed does not depend on frame rate.
        rotatePart.transform.Rotate(Vector3.right * 50f * Time.deltaTime);
    }

    public void UnloadMixture()
    {
        btnUnlod.SetActive(false);
        // Tilts the drum to a fixed local pose over 2 seconds. Pouring starts only when that tween
        // completes, and level 5 finishes only when the 20-second concrete rise completes, so the
        // steps run strictly in sequence.
        rotatePart.transform
            .DOLocalRotate(new Vector3(0f, 270f, 40f), 2f).OnComplete(() =>
        {
            fillingParticles.SetActive(true);
            fillingConcrete.transform.DOLocalMoveY(-2.22f, 20f, false)
                .OnComplete(() =>
                {
                    if (Preferences.Instance.Level == 5)
                    {
                        FindObjectOfType<GameManager>().LevelComplete();
                    }
                });
        });
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Destination")
        {
            // Destroying the marker stops this trigger from firing again, and a drag of 200 brakes
            // the truck's rigidbody almost at once.
            Destroy(other.gameObject);
            gameObject.GetComponent<Rigidbody>().drag = 200;

            if (Preferences.Instance.Level == 5)
            {
                Invoke("ParkMixture", 1.5f);
            }

            else if (Preferences.Instance.Level == 7)
            {
                StartCoroutine(SwitchToPump());
            }

        } 
    }

    /// <summary>
    /// Runs 1.5 seconds after the level 5 trigger: it snaps the truck onto newPosition, shows the
    /// unload controls with a pulsing button and briefs the player.
    /// </summary>
    void ParkMixture()
    {
        controls.SetActive(true);
        BlinkingButton();
        gameObject.transform.position = newPosition.transform.position;
        gameObject.transform.rotation = newPosition.transform.rotation;
        FindObjectOfType<MissionAI>().txtStory.text = "Press button to fill area";
        FindObjectOfType<MissionAI>().ShowBriefening();
    }

    void BlinkingButton()
    {
        // Shrinks to 0.9 over 0.5 seconds, grows back to 1 over 0.5 seconds, then calls itself
        // again, so the pulse repeats every second with no end condition.
        btnUnlod.transform.DOScale(0.9f, 0.5f).OnComplete(() =>
            {
                btnUnlod.transform.DOScale(1f, 0.5f).OnComplete(() =>
                {
                    BlinkingButton();
                });
            }
         );
    }

    public IEnumerator SwitchToPump()
    {
        // After 1.5 seconds the truck jumps to its level 7 spot and the camera watches the pump
        // fill. After 6.5 more seconds the camera returns to camFollwPart and the pump controls
        // appear.
        yield return new WaitForSeconds(1.5f);

        gameObject.transform.position = level7NewPosition.transform.position;
        gameObject.transform.rotation = level7NewPosition.transform.rotation;
        FindObjectOfType<CameraController>().Anchor = pumpFillingObject.transform;
        fillingParticles.SetActive(true);
        yield return new WaitForSeconds(5);

        yield return new WaitForSeconds(1.5f);
        pumpControls.SetActive(true);
        FindObjectOfType<CameraController>().Anchor = camFollwPart.transform;
        FindObjectOfType<MissionAI>().txtStory.text = "Press button to operate filling machinary";
        FindObjectOfType<MissionAI>().ShowBriefening();
    }

    public IEnumerator SwitchToForkLifter()
    {
        yield return new WaitForSeconds(2.5f);
        // Driving control moves from the mixer to the forklifter, and the forklifter's first child
        // is enabled while this truck's first child is disabled.
        forkLifter.GetComponent<RCC_CarControllerV3>().canControl = true;
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        forkLifterContrls.SetActive(true);
        mixtureControls.SetActive(false);
        activForForklifter.SetActive(true);
        loader.transform.position = loaderPosition.transform.position;
        loader.transform.rotation = loaderPosition.transform.rotation;
        forkLifter.transform.position = forLifterPosition.transform.position;
        forkLifter.transform.rotation = forLifterPosition.transform.rotation;
        forkLifter.transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
        FindObjectOfType<FreeLookCam>().SetTarget(forkLifter.transform);
    }

    public IEnumerator SwitchToCrane()
    {
        yield return new WaitForSeconds (2.5f);

        crane.transform.position = cranPosition.transform.position;
        crane.transform.rotation = cranPosition.transform.rotation;
        mixtureControls.SetActive(false);
        craneFreak.SetActive(true);
        cranControls.SetActive(true);
        placer.SetActive(true);
        activeObjects.SetActive(true);
        // Deactivating this object ends the coroutine, but the lines below still run because no
        // yield comes after it.
        gameObject.SetActive(false);
        FindObjectOfType<FreeLookCam>().m_LookAngle = 0f;
        FindObjectOfType<FreeLookCam>().GetComponent<ProtectCameraFromWallClip>().closestDistance = 30;
    }
}
