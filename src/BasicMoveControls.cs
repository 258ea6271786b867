/*
 * Turns the body transform about its local y axis by half a degree per physics step while the
 * ControlFreak2 horizontal axis is held, kept between minBody and maxBody.
 */
using ControlFreak2;
using UnityEngine;

public class BasicMoveControls : MonoBehaviour
{
    [Header("Controlls")]
    public string horString;
    public string verString;
    public Transform body;
    public float minBody;
    public float maxBody;
    public int StateBody;
    private float angle;

    void FixedUpdate()
    {
        // The int cast truncates, so only a full ±1 reading turns the body; a reading of 0.7
        // becomes 0.
        StateBody = (int)CF2Input.GetAxis(horString);
        switch (StateBody)
        {
            case (1):
                angle = body.transform.localEulerAngles.y;
                // Euler y comes back in the range 0–360, and values over 180 are made negative, so
                // 350 reads as -10 against the limits.
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle < maxBody)
                {
                    body.localEulerAngles += new Vector3(0f, .5f, 0f);
                }
                break;
            case (-1):
                angle = body.transform.localEulerAngles.y;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0f, .5f, 0f);
                }
                break;
        }
    }
}
