// Stand-ins for two outside parts: the ad SDK (ZalrefenSdk), an ad service that is not rebuilt and
// only keeps whether its banner shows; and FracturedChunk from the fracturing tool, a chunk that a
// collision breaks off once, raising the static counter that the scripts follow.
using UnityEngine;

public class ZalrefenSdk
{
    static ZalrefenSdk instance;

    public static ZalrefenSdk Instance => instance ??= new ZalrefenSdk();

    public bool BannerShown { get; private set; } = true;

    public void HideBanner() => BannerShown = false;

    internal static void Reset() => instance = null;
}

public class FracturedChunk : MonoBehaviour
{
    public static int counter;
    bool detached;

    void OnCollisionEnter(Collision collision)
    {
        if (!detached)
        {
            detached = true;
            counter++;
        }
    }
}
