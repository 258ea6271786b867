/*
 * Plays a two-step reward animation on enable. It records each icon's starting local position and
 * hides its Image, then flies object_1 to destination1 and shakes its scale. It then puts object_1
 * back and deactivates this GameObject, so the next enable replays the sequence. GoToDestination_2
 * runs the same chain for object_2 and destination2, but nothing in this class starts it. Each
 * step begins from the previous tween's DOTween OnComplete callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StarsAndCoins : MonoBehaviour
{
    /// <summary>
    /// Set on every enable, so it refers to the instance enabled most recently.
    /// </summary>
    public static StarsAndCoins instance;
    public GameObject object_1;
    public GameObject object_2;
    Vector3 obj_1_IntPos;
    Vector3 obj_2_IntPos;
    public GameObject destination1;
    public GameObject destination2;
    public int add;
    Vector3 randomDirection;
    public GameManager gm;
    /// <summary>
    /// Added to 0.1 to give the flight duration, so the default 0.5 gives a 0.6 second move.
    /// </summary>
    public float time = 0.5f;
    int radius = 100;
    Vector3[] path = new Vector3[2];
    Vector3 zero = Vector3.zero;
    private void OnEnable()
    {
        instance = this;
        if(object_1 != null)
        {
            object_1.GetComponent<Image>().enabled = false;
            object_1.transform.localScale = Vector3.one;
            // Recorded before any tween moves the icon, so destroy_1 can return it here.
            obj_1_IntPos = object_1.GetComponent<RectTransform>().localPosition;
        }

        if(object_2 != null)
        {
            object_2.GetComponent<Image>().enabled = false;
            object_2.transform.localScale = Vector3.one;
            obj_2_IntPos = object_2.GetComponent<RectTransform>().localPosition;
        }
        GoToDestination_1();
    }

    public void GoToDestination_1()
    {
        object_1.GetComponent<Image>().enabled = true;
        // DOMove tweens the world position toward the destination's world position, and InCirc
        // starts slow and finishes fast.
        object_1.transform.DOMove(destination1.transform.position, 0.1f + time).SetEase(Ease.InCirc).OnComplete(Animation_1);
    }

    public void GoToDestination_2()
    {
        object_2.GetComponent<Image>().enabled = true;
        object_2.transform.DOMove(destination2.transform.position, 0.1f + time).SetEase(Ease.InCirc).OnComplete(Animation_2);
    }

    void Animation_1()
    {
        object_1.GetComponent<Image>().enabled = false;
        // Shakes the scale for 0.3 seconds with strength 1, vibrato 10 and randomness 90 before
        // the reset step runs.
        object_1.transform.DOShakeScale(0.3f, 1f, 10,90).OnComplete(destroy_1);
    }
    void Animation_2()
    {
        object_2.GetComponent<Image>().enabled = false;
        object_2.transform.DOShakeScale(0.3f, 1f, 10, 90).OnComplete(destroy_2);
    }
    void destroy_1()
    {
        if(add > 0)
        {
            switch (gameObject.name)
            {
                case "Star":
                    break;

                case "Coin":
                    break;
            }
        }
        destination1.transform.DOScale(Vector3.one, 0.1f);
        object_1.transform.localPosition = zero;
        object_1.GetComponent<Image>().enabled = false;
        object_1.transform.localPosition = obj_1_IntPos;
        gameObject.SetActive(false);
    }

    void destroy_2()
    {
        if (add > 0)
        {
            switch (gameObject.name)
            {
                case "Star":
                    break;

                case "Coin":
                    break;
            }
        }
        destination2.transform.DOScale(Vector3.one, 0.1f);
        object_2.GetComponent<Image>().enabled = false;
        object_2.GetComponent<RectTransform>().localPosition = obj_2_IntPos;
        gameObject.SetActive(false);
    }
}
