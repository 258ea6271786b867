/*
 * Each physics step reads four ControlFreak2 axes, named by string fields, and moves crane parts
 * by fixed amounts. It yaws the body, pitches lBow and slides the two arm sections, each within
 * limits set in the inspector. It also adds to or takes from a rope extension value at time-scaled
 * rates. Start switches on rcc_Ui and controlsFreak.
 */
using UnityEngine;

public class MobileCrane : MonoBehaviour {



    [Header("Basic Excvator Controlls")]

    public GameObject rcc_Ui;
    public GameObject controlsFreak;

    public Transform body;
    public Transform lBow;
    public Transform arm2;
    public Transform arm3;
    public float minBody;
    public float maxBody;
    public float minLBow = 0;
    public float maxLBow;
    public float maxArmEx;
    public float minArmEx;
    public int StateBody = 0;
    public int StateLBow = 0;
    public int StateRope = 0;
    public int StateArm = 0;
    public GameObject rope;
    public float maxrod;
    public float minrod = 0;
    public float currentsize = 0f;
    public Transform position;


    [Header("Sounds Settings")]

    public AudioClip bodyClip;
    public AudioSource audBody;


    float angle;
    float yAxis;
    Vector3 rodsize;
    GameObject controls;
    public string bodycontroll;
    public string LBowRotation;
    public string ropecontroll;
    public string ArmEx;
    public float RopeExtensionSpeed;
    public float RopeShortenSpeed;
    private float m_fRopeExtension;
    Vector3 armspeed = new Vector3(0, 0, 0.05f);

    void Start()
    {


        rcc_Ui.SetActive(true);
		controlsFreak.SetActive(true);






    }



    void FixedUpdate()
    {
        



        // Casting truncates toward zero, so only full deflection moves a part: an axis value of
        // 0.7 becomes 0 and does nothing, while -1.0 stays -1.
        StateBody = (int)ControlFreak2.CF2Input.GetAxis(bodycontroll);
        StateLBow = (int)ControlFreak2.CF2Input.GetAxis(LBowRotation);
        StateRope = (int)ControlFreak2.CF2Input.GetAxis(ropecontroll);
        StateArm = (int)ControlFreak2.CF2Input.GetAxis(ArmEx);
        // Negating the axis swaps the cases: StateBody 1 lands on case -1 and yaws toward maxBody,
        // and StateBody -1 yaws toward minBody.
        switch (-StateBody)
        {
            case -1:
                angle = body.transform.localEulerAngles.y;
                // Euler angles are read back in the range 0 to 360, so 350 becomes -10; this lets
                // the limits lie on both sides of zero.
                angle = angle > 180 ? angle - 360 : angle;

                if (angle < maxBody)
                {
                    // Each step is 0.4 degrees per physics step, not scaled by time. The limit is
                    // checked before the step, so the angle can pass it by up to 0.4.
                    body.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
                break;
            case 1:
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
                break;
        }

        switch (StateLBow)
        {
            case 1:
                angle = lBow.transform.localEulerAngles.x;
                angle = angle > 180 ? angle - 360 : angle;

                if (angle < maxLBow)
                {
                    lBow.localEulerAngles += new Vector3(0.4f, 0, 0);
                }
                break;
            case -1:
                angle = lBow.transform.localEulerAngles.x;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minLBow)
                {
                    lBow.localEulerAngles -= new Vector3(0.4f, 0, 0);
                }
                break;
        }

        switch (StateArm)
        {
            // Input 1 lowers z, moving arm2 down to maxArmEx first and then arm3. Input -1 raises
            // arm3 up to minArmEx first and then arm2, so the sections move in reverse order each
            // way.
            case 1:
                if (arm2.localPosition.z > maxArmEx)
                {
                    arm2.localPosition -= armspeed;
                }
                else if (arm3.localPosition.z > maxArmEx)
                {
                    arm3.localPosition -= armspeed;
                }
                break;
            case -1:
                if (arm3.localPosition.z < minArmEx)
                {
                    arm3.localPosition += armspeed;
                }
                else if (arm2.localPosition.z < minArmEx)
                {
                    arm2.localPosition += armspeed;
                }
                break;
        }


        switch (StateRope)
        {
            case -1:
                m_fRopeExtension += Time.deltaTime * RopeExtensionSpeed;
                break;
            case 1:
                // The shortening rate is the difference of the two speeds: extension 2 and shorten
                // 0.5 give 1.5 units per second. Inside FixedUpdate, Time.deltaTime returns the
                // fixed step.
                m_fRopeExtension -= Time.deltaTime * (RopeExtensionSpeed - RopeShortenSpeed);
                break;

        }
    }

}
