/*
 * Activates the assigned mission brief panel whenever OnHelp is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OnHelpBtn : MonoBehaviour {

    public GameObject pnMissionBrief;

    public void OnHelp()
    {
        pnMissionBrief.SetActive(true);
    }
}
