using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Serialization;

public class rockCrushing : MonoBehaviour
{
    public string Tag;
    bool destory;
    public GameObject particle;
    GameObject rock;
    int crushedCount, roundCount;
    public UnityEvent OnTriggerEnt, OnDestroyEvent;
    // Renamed from OnTriggerExit, which is now the exit message; the old name keeps its wiring.
    [FormerlySerializedAs("OnTriggerExit")]
    public UnityEvent OnTriggerExt;

    public GameObject rockSet_1, rockSet_2, rockSet_3;

    bool once;

    // Start is called before the first frame update
    void Start()
    {
        destory = false;
        crushedCount = 0;
    }

    /// <summary>
    /// Leaving the trigger clears destory, so a pending destoryIt call only ends the round and
    /// keeps the rock.
    /// </summary>
    void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == Tag)
        {
            collision.gameObject.GetComponent<DOTweenAnimation>().DOPause();
            particle.SetActive(false);
            OnTriggerExt.Invoke();
            destory = false;
        }
    }
    public void destoryIt()
    {
        once = false;
        if (destory)
        {
            rock.gameObject.SetActive(false);
            particle.SetActive(false);
            crushedCount++;
            OnDestroyEvent.Invoke();
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == Tag)
        {
            // Only the first entry in a round schedules destoryIt. Repeat entries before it fires
            // add no extra timers, and roundCount counts rounds.
            if (!once)
            {
                roundCount++;
                once = true;
                Invoke("destoryIt", 6f);
            }
            destory = true;
            collision.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
            particle.SetActive(true);
            rock = collision.gameObject;
            OnTriggerEnt.Invoke();
            InatilizeRock();
        }
    }

    /// <summary>
    /// Reveals sets 1, 2 and 3 on the first three rounds; later rounds reveal nothing. Repeat
    /// entries re-activate the same set.
    /// </summary>
    public void InatilizeRock()
    {
        if (roundCount == 1)
        {
            rockSet_1.SetActive(true);
        }
        else if (roundCount == 2)
        {
            rockSet_2.SetActive(true);
        }
        else if (roundCount == 3)
        {
            rockSet_3.SetActive(true);
        }
    }
}
