/*
 * Tracks an object named UpComing while it stays inside this trigger and lifts it in Update.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
    private bool moveUp;
    private GameObject upCommingObject;

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "UpComing")
        {
            upCommingObject = other.gameObject;
            moveUp = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "UpComing")
        {
            upCommingObject = null;
            moveUp = false;
        }
    }
    void Update()
    {
        // The object rises at 10 units per second along its own up axis only while it is inside
        // the trigger and its local y is 8 or more; below 8 it stays put.
        if (moveUp && upCommingObject)
        {
            if (upCommingObject.transform.localPosition.y < 8f)
            {
                return;
            }
            else {
                upCommingObject.transform.Translate(Vector3.up * 10f * Time.deltaTime);
            }
        }
    }
}
