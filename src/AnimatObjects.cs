/*
 * Drives three optional looping DOTween animations, chosen by public flags that Start reads once:
 * a material swap on this object's own MeshRenderer, a pulsing scale on animateArea, and a
 * repeated rise on animateObject. Each loop restarts itself from the OnComplete callback of its
 * last tween, so it keeps running while the object exists. BlinkingObject is the only loop that
 * checks its flag again on every cycle.
 */
using UnityEngine;
using DG.Tweening;

public class AnimatObjects : MonoBehaviour
{
    private MeshRenderer blinkObject;
    public Material mat1;
    public Material mat2;
    [Header("Only use for animate Area")]
    public bool animatPointingArea;
    public GameObject anayEmptyGameObject;
    public GameObject animateArea;
    [Header("Animate Object up and down")]
    public bool animatUpDown;
    public GameObject animateObject;
    [Header("Only use for blinking objects")]
    public bool blinking=true;
    private float xValue = 1f;
    private float zValue = 1f;
    private float yValue = 1f;
    public float animateValue = .8f;
    public float moveValue = .44f;

    
    // Start is called before the first frame update
    void Start()
    {
        // The scale is read before any tween starts, so the blink tweens target this object's
        // starting size.
        xValue = gameObject.transform.localScale.x;
        zValue = gameObject.transform.localScale.z;
        yValue = gameObject.transform.localScale.y;
        blinkObject = gameObject.GetComponent<MeshRenderer>();
        if (blinking) {
            BlinkingObject();
        }
        if (animatPointingArea) {
            PointingArea();
        }
        if (animatUpDown) {
            AnimateUpDown();
        }
    }
    public void BlinkingObject() {
        if (!blinking)
        {
            return;
        }
        // Both tweens target the scale captured in Start, so the size does not change and each
        // tween acts as a 0.2-second timer between material swaps.
        gameObject.transform.DOScale(new Vector3(xValue, yValue, zValue), .2f).OnComplete(() => {
            blinkObject.material = mat2;
            gameObject.transform.DOScale(new Vector3(xValue, yValue, zValue), .2f).OnComplete(() => {
                blinkObject.material = mat1;
                BlinkingObject();
            });
        });
    }
    void PointingArea() {
        animateArea.transform.DOScale(1f, .2f).OnComplete(() => {
            animateArea.transform.DOScale(animateValue, .2f).OnComplete(() => {
                PointingArea();
            });
        });
    }
    void AnimateUpDown() {
        animateObject.transform.DOLocalMoveY(moveValue, 1.5f).OnComplete(() => {
            // A zero duration snaps the object back to local y 0, so the motion is a 1.5-second
            // rise followed by an instant reset.
            animateObject.transform.DOLocalMoveY(0f, 0f).OnComplete(() => {
            AnimateUpDown();
        });
        });
    }
}
