/*
 * Drives a hold-to-progress button: OnPressed and OnRelease toggle ispressed. While ispressed is
 * set, Update adds one fill step to the Image and destroys obj's first child, at most once per
 * AttackRate seconds from 2 s of game time on. When the fill passes 0.9, OnComplete fires once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class progressOnBtnDown : MonoBehaviour
{
    public bool ispressed;
    public Image filler;
    public float speed = 0.008f;
    private bool once;
    public GameObject obj;
    float fillStep;
    private int childCount;
    public UnityEvent OnComplete;
  

    public float AttackRate = 1;
    private float NextAttack = 2;

    private int count;

    void OnEnable()
    {
        filler = gameObject.GetComponent<Image>();
        once = false;
        ispressed = false;
        childCount = obj.transform.childCount;
        // With 1/27 per step, 25 steps take a fill from 0 to 25/27 ≈ 0.926, the first value past
        // 0.9.
        fillStep = 1f / 27f;
    }


 

    void Update()
    {
        if (ispressed == true && count <= childCount)

        {
            if (Time.time > NextAttack && filler.fillAmount < 0.9f)
            {

                filler.fillAmount += fillStep;
              
                NextAttack = Time.time + AttackRate;
                Destroy(obj.transform.GetChild(0).gameObject);
                count++;
            }
            else if (filler.fillAmount > 0.9f && !once)
            {

                once = true;
              
                OnProgComplete();
            }
        }
        else
        {
            return;
        }



    }

  public  void OnPressed()
    {
        ispressed = true;
    }
    public void OnRelease()
    {
        ispressed = false;
       
    }
    public void OnProgComplete()
    {
        OnComplete.Invoke();
    }

    void OnDisable()
    {}

    
}
