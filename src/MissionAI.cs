/*
 * Sets up a level at scene start: it activates the player vehicle and up to two more, places each
 * on its spawn transform, turns on the drive controls and, on levels other than 1, opens a
 * briefing panel with the level's story text. The briefing panel slides in and out with DOTween,
 * and closing it sets the time scale back to 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissionAI : MonoBehaviour
{
    public AudioClip buttonSound;
    public AudioSource audioSource;

    public GameObject player;
    public GameObject driver;
    public GameObject secondPlayer;
    public GameObject thirdPlayer;
    public Transform playerPosition;
    public Transform secondPlayerPosition;
    public Transform thirdPlayerPosition;
    [Header("Story Settings")]
    public Text txtStory;
    public string levelStory;
    public GameObject missionPanel;
    public GameObject panelChild;
    public GameObject driveControls;

    private void Start()
    {
        //Player On
        if (player != null)
        {
            player.SetActive(true);
            // On level 6 the controller's canControl is left unchanged, so driving input is not
            // enabled here.
            if (Preferences.Instance.Level != 6)
                player.GetComponent<RCC_CarControllerV3>().canControl = true;
            if (driver != null)
                driver.SetActive(true);
            // Only the vehicles are null-checked, so each spawn transform must be assigned
            // whenever its vehicle is.
            player.transform.position = playerPosition.transform.position;
            player.transform.rotation = playerPosition.transform.rotation;
        }
        if (secondPlayer != null)
        {
            secondPlayer.SetActive(true);
            secondPlayer.transform.position = secondPlayerPosition.transform.position;
            secondPlayer.transform.rotation = secondPlayerPosition.transform.rotation;
        }
        if (thirdPlayer != null)
        {
            thirdPlayer.SetActive(true);
            thirdPlayer.transform.position = thirdPlayerPosition.transform.position;
            thirdPlayer.transform.rotation = thirdPlayerPosition.transform.rotation;
        }
        if (driveControls != null)
            driveControls.SetActive(true);
        if (Preferences.Instance.Level != 1)
        {
            ShowBriefening();
            txtStory.text = levelStory;
        }
    }

    public void HideBriefening()
    {
        audioSource.PlayOneShot(buttonSound);
        Time.timeScale = 1;
        // The panel is deactivated only in the completion callback, so the 0.5 s slide-out stays
        // visible.
        panelChild.transform.DOLocalMoveY(1601, 0.5F).OnComplete(() =>
        {
            missionPanel.SetActive(false);
        });
    }
    public void ShowBriefening()
    {
        audioSource.PlayOneShot(buttonSound);
        // The panel is activated before the tween starts so that the slide-in is shown.
        missionPanel.SetActive(true);
        panelChild.transform.DOLocalMoveY(324, 0.5F);
    }
}
