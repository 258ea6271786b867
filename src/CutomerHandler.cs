using DG.Tweening;
using UnityEngine;

/// <summary>
/// Walks a served customer to endPos, with Animator value 7 on the way and 0 on arrival.
/// </summary>
public class CutomerHandler : MonoBehaviour
{
    public Transform endPos;

    public void AtEndPos()
    {
        GetComponent<Animator>().SetInteger("CitizenAnim", 7);
        transform.DORotate(endPos.localEulerAngles, 2);
        transform.DOMove(endPos.position, 3).OnComplete(delegate ()
        {
            GetComponent<Animator>().SetInteger("CitizenAnim", 0);
        });
    }
}
