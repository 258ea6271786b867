/*
 * Stages a TV-watching scene: Start dims the directional light and loops tvSound. At 7 seconds a
 * phone call stops the sound and sets the actor's CitizenAnim value, the mobile appears at 8
 * seconds and the dialog at 12. OnDisable restores the light intensity to 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class WatchingTVAnim : MonoBehaviour {

    public GameObject actor_1;
    public GameObject dialogBox;
    public GameObject directionalLight;
    public GameObject mobile;
    public AudioSource mySource;
    public AudioClip tvSound;
   
    void Start()
    {
        mySource = GetComponent<AudioSource>();
        directionalLight.GetComponent<Light>().intensity = 0.1f;
        Invoke("OnPhoneCall", 7f);
        Invoke("ActiveMyMobile", 8f);
        // Played as the source's clip, since loop has no effect on a one-shot.
        mySource.clip = tvSound;
        // Scales whatever volume the source already has, so a volume of 1 plays at 0.2.
        mySource.volume *= 0.2f;
        mySource.Play();
        mySource.loop = true;     
    }

    public void ActiveMyMobile()
    {
        mobile.SetActive(true);
    }

    public void OnPhoneCall()
    {
        mySource.Stop();
        actor_1.GetComponent<Animator>().SetInteger("CitizenAnim", 27);
        Invoke("OnDialogBox", 5f);
    }

    public void OnDialogBox()
    {
        dialogBox.SetActive(true);
        dialogBox.transform.GetChild(0).gameObject.GetComponent<Text>().text = "There is party in casino. Please come and enjoy the party. Let’s go for party";
    }

    void OnDisable()
    {
        directionalLight.GetComponent<Light>().intensity = 1;

    }

   
}
