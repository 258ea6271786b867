using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Loading : MonoBehaviour
{
    public Image load, blackscreen;
    void Start()
    {
        Time.timeScale = 1;
        /* Async it's like Begin but not always display, you can 
         * activate it when you want.
         * 
         * Usually in every games when You see loading with increasing percentage
         * it means that specific scene is async.
         */
        async = SceneManager.LoadSceneAsync(level);
        // Holds scene activation until the bar finishes.
        async.allowSceneActivation = false;
        if (load)
        {
            _Loading();
        }
        else
        {
            // With no bar assigned, the scene switches as soon as it is loaded.
            async.allowSceneActivation = true;
        }
        ZalrefenSdk.Instance.HideBanner();

    }

    public static void startDialog()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();


    }

    public void _Loading()
    {
        // Unity stops reporting progress at 0.9 while activation is held, so this marks loading as
        // finished.
        if(async.progress>= 0.9f)
        {
            // Fills to full over 5 seconds, shows the black screen, then waits wait_after_loading
            // seconds before switching.
            load.DOFillAmount(1, 5).OnComplete(() =>
            {
            blackscreen.enabled = true;
            Invoke("LoadingCompleted", wait_after_loading);
            }).WaitForCompletion();
        }
        else
        {
			// Moves the bar toward current progress over 1 second, then checks again after 0.5
			// seconds.
			load.DOFillAmount(async.progress, 1).OnComplete(() =>
           {
               Invoke("_Loading", 0.5f);
           }).WaitForCompletion();
        }
    }

    public void LoadingCompleted()
    {
        async.allowSceneActivation = true;

    }


    AsyncOperation async;
    public string level;
    public float wait_after_loading = 1f;
    public void OnClick(string level)
    {
        Time.timeScale = 1;
        load.fillAmount = 0;
        // A held load stalls every load queued after it, so the one from Start is let in first.
        // Activation is not held here, so the new scene switches in once it is loaded.
        async.allowSceneActivation = true;
        async = SceneManager.LoadSceneAsync(level);
    }

}
