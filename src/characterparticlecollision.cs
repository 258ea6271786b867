/*
 * Makes each "Watering"-tagged object hit by this object's particles bounce to scale v over one
 * second, once per object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class characterparticlecollision : MonoBehaviour
{
    public Vector3 v;
    private int count;

    public int id = 2;
    public int total = 340;
    private GameManager gm;

    private void Start()
    {
        count = 0;
        gm = FindObjectOfType<GameManager>();
    }

    private void Update()
    {


    }

    void OnParticleCollision(GameObject other)
    {
        if (other.gameObject.tag == "Watering")
        {
            // Changing the tag and disabling the collider keep later particle hits from restarting
            // the tween.
            other.gameObject.tag = "Un";
            other.GetComponent<BoxCollider>().enabled = false;
            other.gameObject.transform.DOScale(v, 1).SetEase(Ease.OutBounce);

            // count grows only when id is 1.
            if (id == 1)
            {
                count++;
            }
        }
    }
}
