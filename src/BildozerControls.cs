/*
 * Counts picked-up objects, advancing a progress bar and revealing blade children, then reports
 * level completion to the object tagged GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BildozerControls : MonoBehaviour
{
    public Transform startPos;
    public GameObject objOnBlade;
    int pickedObjs;
    public int numToPick;
    bool once;
    public GameObject itemOnBlade;
    [Space(10)]
    // Progress bar set up
    public GameObject rcc_UI;
    public GameObject progressBar;
    public Image progress;
    private void Start()
    {
        progressBar.SetActive(true);
        rcc_UI.SetActive(true);
        gameObject.transform.position = startPos.position;
        gameObject.transform.localEulerAngles = startPos.localEulerAngles;
        progress.fillAmount = 0;
    }
    public void OnTrigger(GameObject other)
    {
        // Display obj on Bildozer blade
        pickedObjs++;

        // The float cast avoids integer division; 3 of 10 gives 0.3.
        progress.fillAmount = (float)pickedObjs / numToPick;
        other.gameObject.SetActive(false);
        if (!once)
        {
            once = true;
            objOnBlade.SetActive(true);
        }
        // The child index equals the new count, so the first pick reveals child 1; the guard
        // prevents out-of-range access.
        if (pickedObjs < objOnBlade.transform.childCount)
        {
            objOnBlade.transform.GetChild(pickedObjs).gameObject.SetActive(true);
        }
        // This fires again on every later pick past the target.
        if (pickedObjs == numToPick || pickedObjs > numToPick)
        {
            print("Here");
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().LevelComplete();
        }
    }

}
