/*
 * Types text into a Text component one character at a time, starting a second after enable, then
 * makes the parent's Button interactable. On disable the shown text is copied to the static
 * saveMyText and both strings are cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TyppingText : MonoBehaviour
{
    public Text myText;
    public string text;
    public static string saveMyText;
    private void OnEnable()
    {
        Invoke("Abc", 1f);     
    }

    void Abc()
    {
        myText = GetComponent<Text>();
        StartCoroutine(TypeText(text));
    }

    IEnumerator TypeText(string msg)
    {
        if (msg != null)
        {
            foreach (char letter in msg.ToCharArray())
            {
                // A carriage return clears what is shown, so the text after it starts afresh.
                if (letter == '\r')
                {
                    myText.text = string.Empty;
                }

                myText.text += letter;
                yield return 0;
                yield return new WaitForSeconds(0.0001f);
            }
        }
        this.gameObject.transform.parent.GetComponent<Button>().interactable = true;
        yield return new WaitForSeconds(1.0f);
    }

    private void OnDisable()
    {
        saveMyText = myText.text;
        text = null;
        myText.text = null;
    }
}
