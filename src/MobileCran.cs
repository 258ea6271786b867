/*
 * Controls a mobile crane on each physics step. UI pointer handlers set DownUpStat, and StateBody
 * and StateLBow are public inputs; FixedUpdate turns these into body slewing, rod scaling and rope
 * scaling. Each movement advances a fixed amount per step and is clamped by its own limit. Falling
 * below a set height or touching the Destroyer object ends the game, and Update toggles the
 * exhaust particles with throttle.
 */
using System.Collections;
using UnityEngine;

public class MobileCran : MonoBehaviour {
	
    [Header("Basic Excvator Controlls")]
	public Transform body;
    public Transform lBow;

	public float minBody;
	public float maxBody;
	public float minLBow;
	public float maxLBow;

	public int StateBody;
	public int StateLBow;
    public int DownUpStat;

    public GameObject cranRod;
    public GameObject rope;
    public GameObject hookParent;
    public GameObject hook;
    public GameObject magnet;
    public Transform position;
    public GameObject cranPosition;
    public GameObject rainParitcles;

    public Transform hookPosition;

    [Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;

    public bool stopMove;

    float angle;
    int randomNumber;
    public GameObject SilencerParticles;

    private void Start()
    {
        // Random.Range with ints excludes the upper bound, so randomNumber is 0 to 3 and rain
        // appears in about one start out of four.
        randomNumber = Random.Range(0, 4);
        print("Random Number: " + randomNumber);
        if (randomNumber == 3)
        {
            rainParitcles.SetActive(true);
        }
        if (Preferences.Instance.Level == 3)
        {
            hook.SetActive(false);
            magnet.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == "Destroyer")
        {
            FindObjectOfType<GameManager>().GameOver();
        }
    }

   
	void Update () {
		// Exhaust particles show only while the vehicle controller reports nonzero throttle input.
		if(gameObject.GetComponent<RCC_CarControllerV3>().gasInput == 0)
        {
            SilencerParticles.SetActive(false);
        }
        else
        {
            SilencerParticles.SetActive(true);
        }
	}

    float rodScale = 0.3210275f;
    float ropeScale = 0.3766888f;
    bool moveUp;
    bool moveDown;
	
	void FixedUpdate () {

        if(gameObject.transform.position.y <= -114.59f){
            FindObjectOfType<GameManager>().GameOver();
        }

        // The rope and hook parent are pinned back to their anchor transforms every step, before
        // any scaling, so they follow the boom.
        rope.transform.position = position.transform.position;
        hookParent.transform.position = hookPosition.transform.position;

		switch(StateBody)
		{
			case 1:

			angle = body.transform.localEulerAngles.y;

				// Euler angles come back in the range 0 to 360, so values above 180 are shifted
				// into a signed range; for example, 350 becomes -10, which can then be compared
				// with minBody and maxBody.
				angle = (angle > 180) ? angle - 360 : angle;

				if(angle < maxBody){

					body.localEulerAngles += new Vector3(0f,0.4f,0f);

				}

			break;

			case -1:
			angle = body.transform.localEulerAngles.y;

				angle = (angle > 180) ? angle - 360 : angle;

				if(angle > minBody){

					body.localEulerAngles -= new Vector3(0f,0.4f,0f);

				}

			break;
		}

		switch(StateLBow)
		{
			case 1:
                    // The rod scale grows by 0.05 per physics step up to maxLBow.
                    if (rodScale >= maxLBow)
                    {
                        break;
                    }

                    rodScale += 0.05f;

				cranRod.transform.localScale = new Vector3(cranRod.transform.localScale.x, Mathf.Abs(rodScale), cranRod.transform.localScale.z);

                break;

			case -1:
                if (rodScale <= 0.3210275f)
                {
                    // Leaves only the switch, so the hook handling below still runs.
                    break;
                }

                rodScale -= 0.05f;

                cranRod.transform.localScale = new Vector3(cranRod.transform.localScale.x, Mathf.Abs(rodScale), cranRod.transform.localScale.z);

                break;
		}

        // Up (-1) shortens the rope by 0.01 per step down to 0.1; from the start value of
        // 0.3766888 that takes 28 steps.
        if(DownUpStat == -1)
        {
            if(ropeScale <= 0.1f)
            {
                return;
            }

            ropeScale -= 0.01f;

            rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(ropeScale), rope.transform.localScale.z);
        }

        if (DownUpStat == 1)
        {
            // While stopMove is set, lowering is held and WaitToTrue clears the flag after 2
            // seconds; a new coroutine starts on every step the button stays held in that time.
            if (stopMove)
            {
                StartCoroutine(WaitToTrue());
            }
            else
            {
                // Down (1) lengthens the rope by 0.01 per step up to 1.033676, which takes 66
                // steps from the start value.
                if (ropeScale >= 1.033676f)
                {
                    return;
                }

                ropeScale += 0.01f;

                rope.transform.localScale = new Vector3(rope.transform.localScale.x, Mathf.Abs(ropeScale), rope.transform.localScale.z);
            }
        }        
	}

    IEnumerator WaitToTrue()
    {
        yield return new WaitForSeconds(2);
        stopMove = false;
    }

    /// <summary>
    /// Pointer handlers for the rope buttons: pressing down sets DownUpStat to 1 (lengthen),
    /// pressing up sets -1 (shorten), and releasing either sets 0 to stop.
    /// </summary>
    public void DownPointerDown()
    {

        DownUpStat = 1;

    }

    public void DownPointerUp()
    {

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
