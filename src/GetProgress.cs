/*
 * Fills a UI progress bar from a running count and fires OnComplete three seconds after the count
 * reaches numToDo. Update feeds one unit per frame for each chunk the static
 * FracturedChunk.counter reports beyond those already counted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GetProgress : MonoBehaviour
{
    public Image progressBar;
    private bool once;

    public UnityEvent OnComplete;

    public int counter, numToDo;

    int countedChunks;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void OnProgressBar(int count)
    {
        counter += count;

        progressBar.fillAmount = (float)counter / numToDo;

        // Exact equality triggers completion; an overshoot triggers it only while once is still
        // unset.
        if (counter == numToDo || (counter > numToDo && !once))
        {
            once = true;
            Invoke("OnLevelComplete", 3f);
        }
    }

    void Update()
    {
        if (countedChunks < FracturedChunk.counter)
        {
            OnProgressBar(1);
            countedChunks++;
            print("Inabc");
        }
    }

    void OnLevelComplete()
    {
        OnComplete.Invoke();
    }
}
