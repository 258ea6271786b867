using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Image bar;

    /// <summary>
    /// Fills the bar to percent of its length, so 100 fills it.
    /// </summary>
    public void Progress(int percent)
    {
        bar.fillAmount = percent / 100f;
    }
}
