/*
 * Drives an excavator from ControlFreak2 input and handles its sand loading. Each physics step
 * reads three axes into the State fields and turns the body, boom, arm and bucket by fixed
 * amounts, within min/max limits. It also ends the game if the vehicle drops below a set height.
 * Update scrolls the track textures while the RCC vehicle is moving. Trigger contacts with a
 * "PickAble" object or "Thrower" load and unload sand through DOTween animations and UnityEvents,
 * and the picked flag ties those handlers to the collision handler.
 */
using UnityEngine;
using System.Collections;
using ControlFreak2;
using DG.Tweening;
using UnityEngine.Events;

public class ExcavatorControl : MonoBehaviour
{
    [Header("Controlls")]
    public Transform body;
    public Transform lBow;
    public Transform arm;
    public Transform hand;
    public float minBody;
    public float maxBody;
    public float minLBow;
    public float maxLBow;
    public float minArm;
    public float maxArm;
    public float minHand;
    public float maxHand;
    public int StateBody;
    public int StateLBow;
    public int StateArm;
    public int StateHand;
    public Renderer chainRigh;
    public Renderer chainLeft;
    public float moveSpeed;
    public GameObject operatingControls;
    public GameObject sandInhand;
    public GameObject pickObjectsParent;
    public GameObject sandParticles;
    public bool picked;

    private float angle;
    private GameObject pickObject;
    public GameObject loaderSand;
    public GameObject sandOnGround;
    public float loadValue=0.3f;


    public UnityEvent onSandDrop;
    public UnityEvent onpick;
    void Start()
    {
           
        
  

    }

    // Update is called once per frame
    void Update()
    {
        // The RCC_CarControllerV3 must be on this same GameObject. Below a speed of 1 the offset
        // stops updating, so it jumps to the current Time.time value when movement resumes.
        if (gameObject.GetComponent<RCC_CarControllerV3>().speed >= 1f)
        {
            // The offset comes from absolute time, not an increment, so both tracks always show
            // the same scroll position.
            float offset = Time.time * moveSpeed;
            chainRigh.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
            chainLeft.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        }
       


    }

    void OnTriggerEnter(Collider other)
    {
        // Unlike the collision path, this does not check picked, so each entry shrinks the ground
        // pile again.
        if (other.gameObject.tag == "PickAble")
        {
            PickSand(other.gameObject);
            picked = true;
            OnPickSand();
           


        }
        else if (other.gameObject.name == "Thrower" && picked)
        {
            // Only a carried load is dropped, and the bucket is free to pick again.
            picked = false;
            DropSand();
        }
        // This check is separate from the if/else above, so an object named "Destroy" is removed
        // whatever else happened.
        if (other.gameObject.name == "Destroy")
        {
            Destroy(other.gameObject);
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        // Removing the Rigidbody and disabling the BoxCollider stops physics and further contacts,
        // then the object snaps to pickObjectsParent. The object must have a BoxCollider.
        if (other.gameObject.tag == "PickAble" && !picked)
        {
            Destroy(other.gameObject.GetComponent<Rigidbody>());
            pickObject = other.gameObject;
            pickObject.gameObject.GetComponent<BoxCollider>().enabled = false;
            pickObject.gameObject.transform.parent = pickObjectsParent.transform;
            pickObject.gameObject.transform.position = pickObjectsParent.transform.position;
            picked = true;

        }
    }
    void PickSand(GameObject other)
    {
        
        // This tween and FixedUpdate's StateHand rotation both write the bucket's local rotation.
        hand.transform.DOLocalRotate(new Vector3(0, 0, 49), 1f);
        sandInhand.SetActive(true);


    }
    void DropSand()
    {
        hand.transform.DOLocalRotate(new Vector3(0, 0, 180), 1.5f);
        sandInhand.SetActive(false);
        // The target height is read when the call is made. For example, with y at 1 and loadValue
        // at 0.3, it tweens to 1.3 over 3 seconds, and x and z are forced to 1.
        loaderSand.transform.DOScale(new Vector3(1, loaderSand.transform.localScale.y + loadValue, 1), 3f);
        onSandDrop.Invoke();

        print("OnDrop");

    }

    void OnPickSand()
    {

        onpick.Invoke();

        // Nothing stops the height going below zero: 0.2 minus 0.3 gives a target of -0.1.
        sandOnGround.transform.DOScale(new Vector3(1, sandOnGround.transform.localScale.y - loadValue, 1), 2f);
    }

    /// <summary>
    /// Once started as a coroutine, it hides the sand particles after two seconds.
    /// </summary>
    IEnumerator WaitToDeactivePart()
    {
        yield return new WaitForSeconds(2);
        print("Caled");
        
        sandParticles.SetActive(false);

    }


    void FixedUpdate()
    {
        // The (int) cast truncates, so only a fully deflected axis moves a part. For example, 0.7
        // becomes 0.
        StateBody = (int)CF2Input.GetAxis("ExcvatorHor");
        StateLBow = (int)CF2Input.GetAxis("ExcvatorVer");
        StateArm = (int)CF2Input.GetAxis("ExcvatorArmVer");

        

        // GameOver is called on every physics step while the vehicle stays below this height.
        if (this.gameObject.transform.position.y <= (-114.59f ))
        {

            FindObjectOfType<GameManager>().GameOver();

        }
       



        switch (StateBody)
        {
            case 1:
                // localEulerAngles returns 0–360, so values are mapped to -180–180 to allow
                // negative limits. For example, 350 becomes -10.
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? (angle - 360) : angle;

                // The limit is checked before the step, so a part can overshoot by one step: 29.5
                // with a max of 30 ends at 30.3.
                if (angle < maxBody)
                {
                    // Steps are applied per physics step, so at a 50 Hz fixed rate 0.8 degrees
                    // comes to 40 degrees per second.
                    body.localEulerAngles += new Vector3(0, 0.8f, 0);
                }
                break;
            case -1:
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? (angle - 360) : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.8f, 0);
                }
                break;
        }

        switch (StateLBow)
        {
            case 1:

                angle = lBow.transform.localEulerAngles.z;
                angle = angle > 180 ? (angle - 360) : angle;
                if (angle < maxLBow)
                {
                    lBow.localEulerAngles += new Vector3(0, 0, 0.6f);
                }
                break;
            case -1:
                angle = lBow.transform.localEulerAngles.z;
                angle = angle > 180 ? (angle - 360) : angle;

                if (angle > minLBow)
                {

                    lBow.localEulerAngles -= new Vector3(0, 0, 0.6f);
                }
                break;

        }
        switch (StateArm)
        {
            case 1:
                angle = arm.transform.localEulerAngles.z;
                angle = angle > 180 ? (angle - 360) : angle;
                if (angle < maxArm)
                {
                    arm.localEulerAngles += new Vector3(0, 0, 0.4f);
                }
                break;
            case -1:
                angle = arm.transform.localEulerAngles.z;
                angle = angle > 180 ? (angle - 360) : angle;
                if (angle > minArm)
                {

                    arm.localEulerAngles -= new Vector3(0, 0, 0.4f);
                }
                break;

        }
        // FixedUpdate does not read StateHand from input, so its value must be set elsewhere, such
        // as in the inspector.
        switch (StateHand)
        {
            case 1:
                angle = hand.transform.localEulerAngles.z;
                angle = angle > 180 ? (angle - 360) : angle;

                if (angle < maxHand)
                {
                    hand.localEulerAngles += new Vector3(0, 0, 2);
                }
                break;
            case -1:
                angle = hand.transform.localEulerAngles.z;
                angle = angle > 180 ? (angle - 360) : angle;

                if (angle > minHand)
                {

                    hand.localEulerAngles -= new Vector3(0, 0, 2);
                }
                break;

        }
    }
}
