using UnityEngine;

public class GetTransfer : MonoBehaviour
{
    public Transform player;
    Quaternion x;

    float y;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copies position only; rotation stays unchanged.
        gameObject.transform.position = player.transform.position;
    }
}
