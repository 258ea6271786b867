using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TaskHandler : MonoBehaviour
{
    public static TaskHandler instance;
    public int objNum;
    public GameObject[] SetTask;
    //  With every hit the counter changes; numToDo is the number of steps needed to fill the progress bar, set from other scripts.
    public Image progressBar;
    public int counter;
    public int numToDo;
    bool once;
    //   Functionality to run once the progress bar reaches its max value.
    [Header("Progress Func")]
    public UnityEvent OnComplete;
    public bool ispressed;
    //Delay before the level complete call once all tasks are done.
    public float levelCompCallTime = 2f;
    public float speed = 0.008f;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
       if(SetTask != null)
        {
            OnSetTask(objNum);
        }
    }

    /// <summary>
    /// Each case hides the previous task panel and shows the next one, so SetTask needs at least
    /// obj entries. Any other value changes nothing.
    /// </summary>
    public void OnSetTask(int obj)
    {
        switch (obj)
        {
            case 1:
                SetTask[0].SetActive(true);
                print("Case 1");
                break;

            case 2:
                SetTask[0].SetActive(false);
                SetTask[1].SetActive(true);
                print("Case 2");
                break;

            case 3:
                SetTask[1].SetActive(false);
                SetTask[2].SetActive(true);
                break;

            default:
                break;
        }
    }

    // it's a function for counter progress done.
    public void OnProgressBar(int count)
    {
        counter += count;
        // The float cast avoids integer division, so counter 3 of numToDo 4 gives 0.75. A numToDo
        // of 0 gives a non-finite fill.
        progressBar.fillAmount = (float)counter / numToDo;
        // once lets the call be scheduled only the first time counter reaches numToDo.
        if (counter >= numToDo && !once)
        {
            once = true;
            // Invoked by name after levelCompCallTime seconds (2 by default), so renaming
            // OnLevelComplete stops this call.
            Invoke("OnLevelComplete", levelCompCallTime);
        }
    }

    // Called when the progress is complete; raises the level complete event.
    public void OnLevelComplete()
    {
        OnComplete.Invoke();
    }

    public void OnProgressInFrame()
    {
        if(ispressed)
        {
            // Speed is added per frame, so the fill rate depends on frame rate. At 0.008 it passes
            // 0.9 after about 113 frames, roughly 1.9 s at 60 fps.
            progressBar.fillAmount = progressBar.fillAmount + (speed);
            // once is shared with OnProgressBar, so OnComplete fires only through whichever path
            // gets there first.
            if (progressBar.fillAmount > 0.9f && !once)
            {
                once = true;
                OnComplete.Invoke();
            }
        }
        else
        {
            return;
        }
    }
    public void OnPressed()
    {
        ispressed = true;
    }

    public void OnRelease()
    {
        ispressed = false;
    }
    private void Update()
    {
        if(ispressed)
        {
            OnProgressInFrame();
        }
    }

}
