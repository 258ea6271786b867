using UnityEngine;

public class RemovingObjects : MonoBehaviour
{
   public GameObject obj;
   public bool isPressed;
    private float timer;

    public float AttackRate = 1;
    private float NextAttack = 2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Removes obj's first child every AttackRate seconds from 2 seconds of game time on,
        // whether or not isPressed is set, until none is left.
        if (Time.time > NextAttack && obj.transform.childCount > 0)
        {

        
          

            NextAttack = Time.time + AttackRate;
            print("Child: " + obj.transform.GetChild(0).name);
            Destroy(obj.transform.GetChild(0).gameObject);
        }
    }


}
