using UnityEngine;

/// <summary>
/// The sand that pours into the area: its fill height, the y scale, rises toward upComingValue.
/// </summary>
public class SandParticles : MonoBehaviour
{
    public float upComingValue;
    public float riseSpeed = 0.1f;

    void Update()
    {
        Vector3 scale = transform.localScale;
        if (scale.y < upComingValue)
        {
            transform.localScale = new Vector3(scale.x, Mathf.Min(scale.y + riseSpeed * Time.deltaTime, upComingValue), scale.z);
        }
    }
}
