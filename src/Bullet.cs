using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject blastPrefab; 
    public GameObject breakWallPrefab;
    private bool fire;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        // Only PickAble objects react to a hit. The bullet itself is left in place.
        if (other.gameObject.tag == "PickAble")
        {
            GameObject breakWall = Instantiate(breakWallPrefab, other.transform.position,Quaternion.identity );
            GameObject blast = Instantiate(blastPrefab, other.transform.position, Quaternion.identity);
            // Break and blast effects are cleaned up after 5 s and 6 s. The target is removed at
            // once.
            Destroy(breakWall, 5f);
            Destroy(blast, 6f);
            Destroy(other.gameObject);
        }
    }
}
