/*
 * Drives a crane from state values set by the UI. StateRotatPart turns rotatPart about local y
 * within minRotatePart and maxRotatePart, and StateScroll slides scrollPart along its local z
 * between fixed limits. DownUpStat, set by the four pointer handlers, changes the rope's y scale.
 * All of this runs in FixedUpdate only while stop is false, and each step also keeps hook and
 * base1 pinned to their reference transforms.
 */
using System.Collections;
using UnityEngine;

public class CranControllerTelmevel : MonoBehaviour
{
    [Header("Basic Excvator Controlls")]
    public Transform rotatPart;
    public Transform scrollPart;
    public float minRotatePart;
    public float maxRotatePart;
    public float minScroll;
    public float maxScroll;
    public int StateRotatPart;
    public int StateScroll;
    public GameObject controls;
    public GameObject rope;
    public GameObject hook;
    public Transform position;
    public Transform hookPosition;
    [Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;
    public GameObject base1;
    public Transform basePoint;
    private float angle;
    public bool stop;
    public int DownUpStat = 0;
    private bool moveDown;
    private bool moveUp;
    private float ropeScale = 9f;
    // Start is called before the first frame update
    void Start()
    {
        // Controls are enabled on every level except 10.
        if (Preferences.Instance.Level != 10) {
            controls.SetActive(true);
        }
    }
    void FixedUpdate()
    {
        if (!stop)
        {
            // The hook and base are snapped to their anchor transforms on every physics step, so
            // they follow the moving parts without being parented to them.
            hook.transform.position = hookPosition.transform.position;
            base1.transform.position = basePoint.transform.position;
            switch (StateRotatPart)
            {
                case (1):
                    angle = rotatPart.transform.localEulerAngles.y;
                    // Maps 0–360 degrees to -180..180; for example, 300 becomes -60 before the
                    // limit test.
                    angle = (angle > 180) ? angle - 360 : angle;
                    if (angle < maxRotatePart)
                    {
                        // Turns 0.4 degrees per fixed step, which is 20 degrees per second at
                        // Unity's default 0.02 s step.
                        rotatPart.localEulerAngles += new Vector3(0f, .4f, 0f);
                    }
                    break;
                case (-1):
                    angle = rotatPart.transform.localEulerAngles.y;
                    angle = (angle > 180) ? angle - 360 : angle;
                    if (angle > minRotatePart)
                    {
                        rotatPart.localEulerAngles -= new Vector3(0f, .4f, 0f);
                    }
                    break;
            }

            switch (StateScroll)
            {
                case (1):
                    // At either extension limit only the switch is left, so the rope step below
                    // still runs while that button is held.
                    if (scrollPart.transform.localPosition.z >= 55.86)
                    {
                        break;
                    }
                    // Moves 5 units per second along scrollPart's own forward axis.
                    scrollPart.transform.Translate(Vector3.forward * Time.deltaTime * 5f);
                    break;
                case (-1):
                    if (scrollPart.transform.localPosition.z <= 4f)
                    {
                        break;
                    }
                    scrollPart.transform.Translate(-Vector3.forward * Time.deltaTime * 5f);
                    break;
            }

            // ropeScale starts at 9 and changes by 0.05 per physics step, staying between 0.1 and
            // about 10.62. DownPointerDown shrinks it and UpPointerDown grows it.
            if(DownUpStat == 1)
            {
                if (ropeScale <= .1f)
                {
                    // The return ends this FixedUpdate, and nothing follows it, so only the rope
                    // step is skipped at a limit.
                    return;
                }
                ropeScale -= .05f;
                rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(ropeScale), rope.transform.localScale.z);
            }
            if (DownUpStat == -1)
            {
                if (ropeScale >= 10.615590f)
                {
                    return;
                }
                ropeScale += .05f;
                rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(ropeScale), rope.transform.localScale.z);

            }
        }
    }
    IEnumerator WaitToTrue() {
        yield return new WaitForSeconds(2f);
        stop = false;
    }
    /// <summary>
    /// The pointer handlers set DownUpStat while a button is held and reset it to zero on release,
    /// so the rope moves only while a button is pressed.
    /// </summary>
    public void DownPointerDown() {
        DownUpStat = 1;
    }
    public void DownPointerUp() {
        DownUpStat = 0;
    }
    public void UpPointerDown()
    {
        DownUpStat = -1;
    }
    public void UpPointerUp()
    {
        DownUpStat = 0;
    }
}
