/*
 * Operates a mobile tower crane on each physics step from public state fields. StateBody slews the
 * body, StateLBow luffs the boom, StateExtexShrink slides the two extension parts and DownUpStat
 * scales the rope. Every motion stops at fixed limits. Setting stop freezes all of it, including
 * the hook following followPoint. Touching the Destroyer object ends the game.
 */
using UnityEngine;

public class MobileTowerCrane : MonoBehaviour {

	[Header("Basic Mobile Tower Crane Controlls")]
	public Transform body;
	public Transform lBow;

	public float minBody;
	public float maxBody;
	public float minLBow;
	public float maxLBow;

	public int StateBody;
	public int StateLBow;
    public int StateExtexShrink;
	public int DownUpStat;
    public GameObject operatingControls;

    [Header("Basic Mobile Tower Crane Controlls")]
    float angle;
    public GameObject extendPart1;
    public GameObject extendPart2;
    public GameObject rope;
    public GameObject hook;
    public Transform followPoint;
    public bool stop;

    void Start()
    {
        // Level 8 starts with the operating controls hidden; every other level shows them.
        if(Preferences.Instance.Level != 8)
        {
            operatingControls.SetActive(true);
        }
    }

    /// <summary>
    /// The rope starts at its shortest scale, which is also the lower clamp used below.
    /// </summary>
    float ropeScale = 0.005611429f;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Destroyer")
        {
            FindObjectOfType<GameManager>().GameOver();
        }
    }

    void FixedUpdate () {

        if (!stop)
        {
            // The hook copies followPoint's position and rotation each step, so it tracks that
            // point only while stop is false.
            hook.transform.position = followPoint.transform.position;
            hook.transform.rotation = followPoint.transform.rotation;

            // The rope hangs straight down and keeps only its yaw.
            rope.transform.rotation = Quaternion.Euler(0, rope.transform.eulerAngles.y, 0);

            switch (StateBody)
            {
                case 1:

                    angle = body.transform.localEulerAngles.y;

                    // Local euler angles lie between 0 and 360; values over 180 are made negative,
                    // so a 355 degree yaw reads as -5 when compared with minBody and maxBody.
                    angle = (angle > 180) ? angle - 360 : angle;

                    if (angle < maxBody)
                    {

                        body.localEulerAngles += new Vector3(0f, 0.4f, 0f);

                    }

                    break;

                case -1:

                    angle = body.transform.localEulerAngles.y;

                    angle = (angle > 180) ? angle - 360 : angle;

                    if (angle > minBody)
                    {

                        body.localEulerAngles -= new Vector3(0f, 0.4f, 0f);

                    }

                    break;
            }


            switch (StateLBow)
            {
                case 1:
                    // The boom pitches about its local z axis by 0.3 degrees per step, using the
                    // same signed-angle conversion checked against minLBow and maxLBow.
                    angle = lBow.transform.localEulerAngles.z;

                    angle = (angle > 180) ? angle - 360 : angle;

                    if (angle < maxLBow)
                    {

                        lBow.localEulerAngles += new Vector3(0f, 0f, 0.3f);

                    }
                    break;

                case -1:

                    angle = lBow.transform.localEulerAngles.z;

                    angle = (angle > 180) ? angle - 360 : angle;

                    if (angle > minLBow)
                    {

                        lBow.localEulerAngles -= new Vector3(0f, 0f, 0.3f);

                    }
                    break;
            }

            switch (StateExtexShrink)
            {
                case 1:

                    // Both parts move together at one unit per second along their own z axes, but
                    // only extendPart1's local x is checked, keeping it between -0.08088288 and 0.
                    if (extendPart1.transform.localPosition.x < 0.0f)
                    {
                        extendPart1.transform.Translate(Vector3.back * Time.deltaTime);
                        extendPart2.transform.Translate(Vector3.back * Time.deltaTime);
                    }

                    break;

                case -1:

                    if (extendPart1.transform.localPosition.x > -0.08088288f)
                    {
                        extendPart2.transform.Translate(Vector3.forward * Time.deltaTime);
                        extendPart1.transform.Translate(Vector3.forward * Time.deltaTime);
                    }

                    break;
            }

            if (DownUpStat == 1)
            {
                // DownUpStat 1 shortens the rope and -1 lengthens it, by 0.0001 per step; going
                // from the shortest scale to the 0.01652665 limit takes 110 steps.
                if (ropeScale <= 0.005611429f)
                {
                    return;
                }

                ropeScale -= 0.0001f;

                rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(ropeScale), rope.transform.localScale.z);
            }

            if (DownUpStat == -1)
            {
                if (ropeScale >= 0.01652665f)
                {
                    return;
                }

                ropeScale += 0.0001f;

                rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(ropeScale), rope.transform.localScale.z);
            }
        }

	}
}
