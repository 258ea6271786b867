/*
 * Gives a pickable object reactions that depend on the level: on level 3 it destroys itself on
 * hitting Destroyer, and on level 1 entering Final sets progress to 100.
 */
using UnityEngine;

public class PickObjects : MonoBehaviour {
	

	void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == "Destroyer" && Preferences.Instance.Level == 3)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name == "Final" && Preferences.Instance.Level == 1)
        {
            FindObjectOfType<ProgressBar>().Progress(100);
        }
    }
}
