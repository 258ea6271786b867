using UnityEngine;


/// <summary>
/// Has no behaviour, since Start and Update are both empty.
/// </summary>
public class ProgressTraker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
