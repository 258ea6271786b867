using UnityEngine;

public class MoveTiles : MonoBehaviour
{
    public bool startMove;
    public Renderer rend;
    public float scrollSpeedx = 0.5f,scrollSpeedY=0.5f;
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (startMove)
        {
            // Offset follows Time.time, so after a release and a new press the texture jumps to
            // where it would be by now, not where it stopped.
            float offsetX = Time.time * scrollSpeedx;
            float offsetY = Time.time * scrollSpeedY;
            // .material gives this renderer its own material instance.
            rend.material.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));

        }
        
    }

    public void IsPressed()
    {
        startMove = true;
    }
    public void IsReleased()
    {
        startMove = false;
    }
}
