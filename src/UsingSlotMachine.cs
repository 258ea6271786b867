/*
 * Runs a slot machine sequence. The button shown at Start hides when pressed and sets the Animator
 * bool SlotMachine. OnSlotAnimEnd then spawns particles at particlesInstPos and, three seconds
 * later, opens the dialog box with a win message.
 */
using UnityEngine;
using UnityEngine.UI;
public class UsingSlotMachine : MonoBehaviour
{
    public Transform camPos1;
    public Transform camPos2;
    public GameObject actor;
    public GameObject slotMachBtn;
    public GameObject slotMachine;
    public GameObject dialogBox;
    public GameObject particles;
    public Transform particlesInstPos;
    void Start()
    {
        slotMachBtn.SetActive(true);
    }

    public void OnSlotBtnPress()
    {
        slotMachBtn.SetActive(false);
        slotMachine.GetComponent<Animator>().SetBool("SlotMachine", true);
    }

    public void OnSlotAnimEnd()
    {
        Instantiate(particles, particlesInstPos.position, Quaternion.identity);
        Invoke("ParticlesEffect", 3f);
        
    }

    public void ParticlesEffect()
    {
        dialogBox.SetActive(true);
        // The message goes into the Text component on the dialog's first child.
        dialogBox.transform.GetChild(0).gameObject.GetComponent<Text>().text = "You Win $10000";            
    }
}
