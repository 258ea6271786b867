/*
 * Lets this collider carry one object tagged PickMe to an object tagged DropHere. On pickup the
 * object is parented here, has its first child hidden, is tweened two units below the hook and
 * loses its box collider, while the hook's own box collider grows to 10 by 2 by 10. On drop the
 * target is hidden and child 0 is rotated and moved to placingObjPos over animationSpeed seconds,
 * then scaled to 1 and unparented.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Hook : MonoBehaviour
{
    /// <summary>
    /// Gates the cycle: a second PickMe is ignored while carrying, and DropHere is ignored until
    /// something is carried.
    /// </summary>
    private bool isPick;

    public Transform placingObjPos;
    public float animationSpeed;

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "PickMe")
        {
            if (!isPick)
            {
                other.gameObject.transform.parent = transform;
                other.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                other.gameObject.transform.DOMove(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 2f, gameObject.transform.position.z), 0.5f).OnComplete(() => { });
                isPick = true;

                Destroy(other.gameObject.GetComponent<BoxCollider>());
                gameObject.GetComponent<BoxCollider>().size = new Vector3(10, 2, 10);
            }
        }
        else if (other.gameObject.tag == "DropHere")
        {
            if (isPick)
            {
                isPick = false;
                other.gameObject.SetActive(false);
                gameObject.transform.GetChild(0).transform.DORotate(placingObjPos.eulerAngles, animationSpeed);
                gameObject.transform.GetChild(0).transform.DOMove(placingObjPos.transform.position, animationSpeed).OnComplete(() =>
                {
                    gameObject.transform.GetChild(0).transform.DOScale(1f, 3f).OnComplete(() =>
                    {

                    });
                    // Released once placed, so it stays at placingObjPos and the next pick is
                    // child 0 again.
                    gameObject.transform.GetChild(0).transform.parent = null;

                });

            }
        }
    }

}
