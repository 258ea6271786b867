using UnityEngine;

public class MovingEnvTexture : MonoBehaviour
{
    public RCC_CarControllerV3 spd;
    public Renderer rend;
    public float scrollSpeedY = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Example: speed 30 gives 0.5 texture units per second.
        scrollSpeedY = spd.speed/60;
        // The whole elapsed time is scaled, so a speed change shifts the offset at once.
        float offsetY = Time.time * scrollSpeedY;
        rend.material.SetTextureOffset("_MainTex", new Vector2(0, offsetY));
    }
}
