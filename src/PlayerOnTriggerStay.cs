/*
 * When an object tagged "Player" or "PlayerBody" enters this trigger, it sends "OnPark" up that
 * object's hierarchy and, if parking_2_Check is set, activates parking_2.
 */
using UnityEngine;

public class PlayerOnTriggerStay : MonoBehaviour
{
    public GameObject gb;
     public bool parking_2_Check;
    public GameObject parking_2;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerBody")
        {
            other.SendMessageUpwards("OnPark");

          
            if(parking_2_Check == true)
            {
                parking_2.SetActive(true);
            }


        }
    }

    void OnCollisionEnter(Collision other)
    {
    }
}
