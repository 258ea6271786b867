/*
 * Runs the bulldozer's load-and-dump cycle and the level scripting around it. LoadFront, called
 * from outside with the picked object, animates the blade and hand, destroys that object and sets
 * load. UnloadFront then tips the hand and counts the delivery against totalObjects. On certain
 * levels it also raises upcomingSand and hands play to the loader or the mixer once the remaining
 * count reaches a level-specific value. The load and isStart flags gate the two calls, and the
 * Normal coroutine resets the blade afterwards; driving is paused through the RCC_CarControllerV3
 * canControl flag during each animation.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.Cameras;

public class Buildozer : MonoBehaviour
{
    [Header("Controls")]
    public GameObject front;
    public GameObject hand;
    private bool isStart;
    public float frontAngleMax = 20f;
    public float frontAngleMin = -30f;

    public float handAngleMax;
    public float handAngleMin = -55;
    public GameObject silencerParticles;
    public GameObject unloadParticles;
    public GameObject loadParticles;
    public GameObject handMesh;
    public GameObject driveControls;
    public GameObject level9Position;
    [Header("For Level one")]
    public GameObject container1;
    public GameObject container2;
    [Header("For Level Three")]
    public GameObject upcomingSand;
    public int totalObjects;
    public GameObject loaderActiveObj;
    [Header("Switch to Loader")]
    public GameObject loader;
    public GameObject freeRegCame;
    public GameObject playerCam;
    public GameObject buildozerControls;
    public GameObject animatObject;
    public GameObject loaderSand;
    public GameObject arrows3;
    public GameObject level6Arrows;
    private float yAxis = .5f;
    private bool load;
    [Header("Switch to Mixture")]
    public GameObject mixture;
    public GameObject mixturePositio;
    public GameObject mixtureControls;
    public GameObject buldozerControls;
    public GameObject activForMixturelevel9;
    // Start is called before the first frame update
    void Start()
    {
        
        // On level 9 the bulldozer starts parked at level9Position with driving disabled.
        if (Preferences.Instance.Level == 9) {
            gameObject.transform.position = level9Position.transform.position;
            gameObject.transform.rotation = level9Position.transform.rotation;
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            animatObject.SetActive(true);
            gameObject.isStatic = true;
        }
        // The count covers every object tagged PickAble at start and is only lowered by
        // UnloadFront, so the level thresholds below are counts remaining from this start total.
        totalObjects = GameObject.FindGameObjectsWithTag("PickAble").Length;
        print("Total Objects: "+ totalObjects);
        // Calls the method named AnimateButton by name through Unity's messaging, immediately and
        // then every three seconds.
        InvokeRepeating("AnimateButton", 0f, 3f);
    }
    void FixedUpdate() {
        // Exhaust particles show only while gas input is nonzero.
        if (gameObject.GetComponent<RCC_CarControllerV3>().gasInput == 0)
        {
            silencerParticles.SetActive(false);
        }
        else
        {
            silencerParticles.SetActive(true);
        }
    }
    /// <summary>
    /// Started from UnloadFront on levels 3 and 6. The two-second wait lets the unload particles
    /// play before the camera, controls and arrows move to the loader and this vehicle's control is
    /// turned off.
    /// </summary>
    IEnumerator SwitchToLoader() {
        yield return new WaitForSeconds(2f);
        driveControls.SetActive(true);
        freeRegCame.SetActive(false);
        playerCam.SetActive(true);
        buildozerControls.SetActive(false);
        level6Arrows.SetActive(true);
        animatObject.SetActive(false);
        loaderSand.SetActive(true);
        upcomingSand.SetActive(false);
        arrows3.SetActive(true);
        playerCam.GetComponent<RCC_Camera>().playerCar = loader.transform;
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        loader.transform.GetChild(0).gameObject.SetActive(true);
        loader.gameObject.isStatic = false;
        loader.GetComponent<RCC_CarControllerV3>().canControl = true;
        this.gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
    }
    public void LoadFront(GameObject other)
    {
        // The load flag allows one load at a time, and a new load is accepted only after an
        // unload. isStart also turns away a second pickup while the lift is still animating.
        if (!load && !isStart)
        {
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            handMesh.SetActive(true);
            
            isStart = true;
            GameObject particles = Instantiate(loadParticles, other.transform.position, Quaternion.identity);
            Destroy(particles, 5f);
            // The picked object stays for one second, so the load particles appear over it before
            // it is removed.
            Destroy(other.gameObject, 1f);
            // The blade tilts to frontAngleMax, then the hand rotates to handAngleMin, then
            // control returns and the blade lowers to frontAngleMin over 2.5 s. load becomes true
            // only at the end of this chain, so an unload during the two seconds of lifting is
            // refused.
            front.transform.DOLocalRotate(new Vector3(frontAngleMax, 0f, 0f), 1f, RotateMode.Fast).OnComplete(() => {

                hand.transform.DOLocalRotate(new Vector3(handAngleMin, 0f, 0f), 1f, RotateMode.Fast).OnComplete(() => {
                    gameObject.GetComponent<RCC_CarControllerV3>().canControl = true;
                    front.transform.DOLocalRotate(new Vector3(frontAngleMin, 0f, 0f), 2.5f, RotateMode.Fast);
                    load = true;
                });
            });
        }
    }
    public void UnloadFront()
    {
        // isStart is cleared as an unload starts, so a second call during the tip is ignored.
        if (load && isStart)
        {
            // The count drops when the tip starts, not when it ends, so the level checks in the
            // callback see the already lowered value.
            totalObjects--;
            print("Total Objects: " + totalObjects);
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            isStart = false;
            hand.transform.DOLocalRotate(new Vector3(handAngleMax, 0f, 0f), 2f, RotateMode.Fast).OnComplete(() =>
            {
                gameObject.GetComponent<RCC_CarControllerV3>().canControl = true;
                GameObject particles = Instantiate(unloadParticles, hand.transform.position, hand.transform.rotation);
                particles.transform.parent = hand.transform;
                particles.transform.localPosition = new Vector3(0f, 0f, .85f);
                Destroy(particles, 5f);
                handMesh.SetActive(false);
                // Six seconds later, Normal puts the blade and hand back to zero rotation unless a
                // new load has started.
                StartCoroutine(Normal());
                // With isStart already false, clearing load here lets the next LoadFront through.
                load = false;
                if (Preferences.Instance.Level == 1)
                {
                    // Example: with five PickAble objects at start on level 1, the second unload
                    // leaves 3 and swaps container1 for container2.
                    if (totalObjects == 3)
                    {
                        print("Total Objects: " + totalObjects);
                        FindObjectOfType<MissionAI>().txtStory.text = "Fill up the area";
                        container1.SetActive(false);
                        container2.SetActive(true);
                        FindObjectOfType<SandParticles>().upComingValue = .9f;
                    }
                }
                else if (Preferences.Instance.Level == 3 || Preferences.Instance.Level == 4)
                {
                    // Each unload on these levels lifts upcomingSand by yAxis, 0.5 units, over 1.5
                    // s from its current height, so the rises add up across unloads.
                    upcomingSand.SetActive(true);
                    upcomingSand.gameObject.transform.DOMoveY(upcomingSand.transform.position.y + yAxis, 1.5f);
                    // Level 4 only raises the sand, while level 3 also switches to the loader when
                    // one object remains.
                    if (totalObjects == 1 && Preferences.Instance.Level == 3)
                    {
                        StartCoroutine(SwitchToLoader());
                    }
                }
                else if (Preferences.Instance.Level == 6)
                {
                    upcomingSand.SetActive(true);
                    upcomingSand.gameObject.transform.DOMoveY(upcomingSand.transform.position.y + yAxis, 1.5f);
                    if (totalObjects == 7)
                    {
                        
                        StartCoroutine(SwitchToLoader());
                    }
                }
                else if (Preferences.Instance.Level == 9)
                {
                    upcomingSand.SetActive(true);
                    upcomingSand.gameObject.transform.DOMoveY(upcomingSand.transform.position.y + yAxis, 1.5f);
                    if (totalObjects == 16)
                    {
                        FindObjectOfType<MissionAI>().txtStory.text = "Fill the are with help of Mixture";
                        StartCoroutine(SwitchToMixture());
                    }
                }
            });
        }
    }
    IEnumerator SwitchToMixture()
    {
        yield return new WaitForSeconds(2.5f);
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        driveControls.SetActive(true);
        mixture.GetComponent<RCC_CarControllerV3>().canControl = true;
        mixture.transform.GetChild(0).gameObject.SetActive(true);
        // The mixture is moved to mixturePositio and receives the free-look camera and its own
        // controls, while the bulldozer loses control.
        mixture.transform.position = mixturePositio.transform.position;
        mixture.transform.rotation = mixturePositio.transform.rotation;
        mixtureControls.SetActive(true);
        buldozerControls.SetActive(false);
        activForMixturelevel9.SetActive(true);
        freeRegCame.GetComponent<FreeLookCam>().SetTarget(mixture.transform);
        if (Preferences.Instance.Level == 9)
        {
            upcomingSand.SetActive(false);
        }
    }
    public IEnumerator Normal()
    {
        yield return new WaitForSeconds(6f);
        // isStart is true here only if a LoadFront began during the wait, and resetting now would
        // fight its rotations.
        if (isStart)
        {
            yield break;
        }
        front.transform.DOLocalRotate(Vector3.zero, 2f, RotateMode.Fast);
        hand.transform.DOLocalRotate(Vector3.zero, 2f, RotateMode.Fast);
    }
}
