/*
 * Runs an orange juice production sequence driven by DOTween completion callbacks and UI buttons.
 * Start tours the main camera through camPos 0 to 2 and then shows the release button. Releasing
 * starts washing and, after five seconds, moves the camera through camPos 3 and 4 and spawns the
 * first orange for cutting. Each cut slice advances slicesCounter until numToCut is reached, which
 * moves the camera on and starts spawning bottles; each bottle that leaves advances
 * juicesFillCounter toward numToFill. One progress bar is shared by both stages and is reset
 * between them, and camPos needs at least seven entries.
 */
using UnityEngine;
using DG.Tweening;

using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Cameras;

public class OrangeProcessingUnit : MonoBehaviour
{

    public GameObject releaseButton;

    public GameObject wash_Particles;

    public GameObject containerDoor;

    /// <summary>
    /// Camera waypoints used by index 0 through 6; fewer entries throw when their step is reached.
    /// </summary>
    public Transform[] camPos;

    public GameObject mainCam;

    public int task;



    #region Cutting Variables
    public GameObject btn_OrangeCutting;
    public GameObject orangeForCutting;

    public GameObject orangeSlice;

    public Animator orangeCuttingAnim;

    public Transform cuttingStartPos;
    public Transform orangeAtCuttingPos;

    public GameObject slicesParent;
    public Transform slicesEndPos;

    public Transform sliceinJuicerPos;

    /// <summary>
    /// Counts slices that finished moving to slicesEndPos and is compared against numToCut.
    /// </summary>
    int slicesCounter;

    public Image progressBar;

    public int numToCut;
    #endregion Cutting Variables


    #region Juice Filling Variables
    public GameObject juicePipes;
    public GameObject juiceBotle;

    public Transform juiceBotle_Start_Pos;
    public Transform juiceBotle_Fill_Pos;
    public Transform juiceBotle_FinalPos;

    public GameObject btn_JuiceFill;

    /// <summary>
    /// Holds only the bottle currently in play; each JuiceFillingProcess call overwrites it.
    /// </summary>
    GameObject jcBtl;

    /// <summary>
    /// Set while a bottle is moving to its final position, so a repeated JuiceBotleToFinalPos call
    /// is ignored.
    /// </summary>
    bool jucieBtlCheck;

    /// <summary>
    /// Set to true by the first orange spawn and back to false by the first bottle spawn, so each
    /// stage resets the shared bar once.
    /// </summary>
    bool progress_once;
    bool progress_once_1;

    int juicesFillCounter;

    public int numToFill;

    #endregion Juice Filling Variables



    void Start ()
    {
        // Virtual camera system
        mainCam.transform.DORotate(camPos[0].localEulerAngles, 5, RotateMode.Fast);
        // Each leg starts in the previous move's OnComplete, so the tour takes 5 + 5 + 3 = 13
        // seconds before the release button appears.
        mainCam.transform.DOMove(camPos[0].position, 5, false).OnComplete
            (() => {

                mainCam.transform.DORotate(camPos[1].localEulerAngles, 5, RotateMode.Fast);
                mainCam.transform.DOMove(camPos[1].position, 5, false).OnComplete
                    (() => {

                        mainCam.transform.DORotate(camPos[2].localEulerAngles, 3, RotateMode.Fast);
                        mainCam.transform.DOMove(camPos[2].position, 3, false).OnComplete
                            (() => {

                                releaseButton.SetActive(true);
                            });

                    });
                });
    }



    #region Washing Threshold

    /// <summary>
    /// Hiding the door and turning on the wash particles starts washing; the string Invoke waits
    /// five seconds before the camera moves on.
    /// </summary>
    public void OnOrangeReleaseBtn()
    {
        containerDoor.SetActive(false);
        releaseButton.SetActive(false);

        wash_Particles.SetActive(true);

        Invoke("MoveCamToNewPos", 5);
    }

    public void MoveCamToNewPos()
    {
        
        mainCam.transform.DORotate(camPos[3].localEulerAngles, 5, RotateMode.Fast);
        // The next leg is chained to the 3-second move, not to the 5-second rotation.
        mainCam.transform.DOMove(camPos[3].position, 3, false).OnComplete
            (() =>
            {
                mainCam.transform.DORotate(camPos[4].localEulerAngles, 5, RotateMode.Fast);
                mainCam.transform.DOMove(camPos[4].position, 3, false).OnComplete
                    (() =>
                    {
                        OrangeInatilizationForCutting();
                    });
            });

    }
    #endregion Washing Threshold

 #region Cutting Threshold

    /// <summary>
    /// Layer -1 lets the animator find the CuttingMachine state on any layer and restart it at time
    /// 0. Hiding the button blocks another press until the next orange arrives.
    /// </summary>
    public void OnOrangeCutting()
    {
        orangeCuttingAnim.SetInteger("CutOrange", 1);

       orangeCuttingAnim.Play("CuttingMachine", -1,0);

       btn_OrangeCutting.SetActive(false);
    }

    /// <summary>
    /// Removing the orange's CapsuleCollider first stops further physics contacts with it during
    /// the 0.8-second wait before it is hidden.
    /// </summary>
    public IEnumerator CuttingFunction(GameObject other)
    {
        Destroy(other.gameObject.GetComponent<CapsuleCollider>());

        yield return new WaitForSeconds(.8f);

        other.gameObject.SetActive(false);

        // The slice spawns 0.1 units below the orange with no rotation.
        GameObject newObj = Instantiate(orangeSlice, new Vector3(other.transform.position.x,
            other.transform.position.y - .1f, other.transform.position.z), Quaternion.identity);

        newObj.transform.parent = slicesParent.transform;

        yield return new WaitForSeconds(2f);

        newObj.transform.DOMove(slicesEndPos.position, 3, false).OnComplete
            (() =>
        {
            //when all slices count completed then proceed with next step
            slicesCounter++;

            // For example, numToCut 4 gives fills of 0.25, 0.5, 0.75 and 1.0 as slices arrive.
            progressBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = slicesCounter / (float)numToCut;

            // Counts at or past numToCut take the juice branch. Otherwise the next orange is
            // spawned, and it shows the cut button again once it arrives.
            if (slicesCounter == numToCut || slicesCounter > numToCut)
            {
                // To reset the progress bar
                progressBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0;

                // Cam move
                mainCam.transform.DORotate(camPos[5].localEulerAngles, 5, RotateMode.Fast);
                mainCam.transform.DOMove(camPos[5].position, 3, false).OnComplete
                    (() => {

                        // Bottle spawning starts as soon as the camera reaches camPos[5], while
                        // the camera continues on to camPos[6].
                        JuiceFillingProcess();

                        mainCam.transform.DORotate(camPos[6].localEulerAngles, 5, RotateMode.Fast);
                        mainCam.transform.DOMove(camPos[6].position, 5, false).OnComplete
                            (() =>  {
                             });
                    });
            }
            else
            {
                OrangeInatilizationForCutting();
            }


            #region  Throw cut orange to juicer
            // The collider and Rigidbody are added only after the slice reaches slicesEndPos. The
            // tween then carries it to the juicer at constant speed over 6 seconds and destroys it
            // there.
            newObj.AddComponent(typeof(SphereCollider));
            newObj.GetComponent<SphereCollider>().radius = .18f;
            newObj.GetComponent<SphereCollider>().center = new Vector3(0f,0.1f,0f);

            newObj.AddComponent(typeof(Rigidbody));

            newObj.transform.DOMove(sliceinJuicerPos.position, 6, false).SetEase(Ease.Linear).OnComplete
               (() =>
               {
                   Destroy(newObj);
               });
            #endregion Throw cut orange to juicer


            
        });
    }

    /// <summary>
    /// Spawns a fresh orange at cuttingStartPos and slides it to the cutting spot over 3 seconds,
    /// then enables the cut button.
    /// </summary>
    public void OrangeInatilizationForCutting()
    {
        GameObject newObj = Instantiate(orangeForCutting, cuttingStartPos.position, Quaternion.identity);

        newObj.transform.DOMove(orangeAtCuttingPos.position, 3, false).OnComplete
            (() =>
            {
                btn_OrangeCutting.SetActive(true);

                // One time only
                if (!progress_once)
                {
                    progressBar.gameObject.SetActive(true);
                    progress_once = true;
                    progressBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0;
                    wash_Particles.SetActive(true);
                }
               

            });
    }





    #endregion Cutting Threshold

    #region Juice Filling Threshold

     public void JuiceFillingProcess()
     {
        // The bottle travels for 8 seconds to the filling spot before the fill button appears.
        jcBtl = Instantiate(juiceBotle, juiceBotle_Start_Pos.position, Quaternion.identity);

            jcBtl.transform.DOMove(juiceBotle_Fill_Pos.position, 8, false).OnComplete
            (() =>
            {
                btn_JuiceFill.SetActive(true);

                // One time only
                if (progress_once)
                {
                    progressBar.gameObject.SetActive(true);
                    progress_once = false;
                    progressBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0;
                }
            });
     }

    /// <summary>
    /// Disabling the box collider stops further trigger contacts with this bottle. The bottle then
    /// grows to unit scale over 3 seconds, after which the pipes stop and the bottle leaves 3
    /// seconds later.
    /// </summary>
    public void SizeOnTriggerStay(GameObject other)
    {
        other.GetComponent<BoxCollider>().enabled = false;
        other.gameObject.transform.DOScale(Vector3.one, 3).OnComplete
            (() =>
            {
                juicePipes.SetActive(false);
                Invoke("JuiceBotleToFinalPos", 3);
            });
       
    }

    /// <summary>
    /// Starts the pipes and hides the button; only the first press touches the bar.
    /// </summary>
    public void OnFillJuiceBtn()
    {
        juicePipes.SetActive(true);
        btn_JuiceFill.SetActive(false);

        if (!progress_once_1)
        {
            progressBar.gameObject.SetActive(true);
            progress_once_1 = true;
            progressBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0;
        }
    }

    void JuiceBotleToFinalPos()
    {
        // The guard keeps overlapping calls from sending the same bottle twice.
        if (!jucieBtlCheck)
        {
            btn_JuiceFill.SetActive(false);
            jucieBtlCheck = true;

            jcBtl.transform.DOMove(juiceBotle_FinalPos.position, 5, false).OnComplete
         (() => {
             Destroy(jcBtl);

             jucieBtlCheck = false;

             // For example, numToFill 3 gives fills of 1/3, 2/3 and then 1.0; while below the
             // target, the next bottle is spawned.
             juicesFillCounter++;

             progressBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = juicesFillCounter / (float)numToFill;

             if (juicesFillCounter == numToFill || juicesFillCounter > numToFill)
             {
                 }
                 else
             {
                 JuiceFillingProcess();
             }
         });
        }

        
    }
#endregion Juice Filling Threshold
}
