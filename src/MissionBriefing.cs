using UnityEngine;

public class MissionBriefing : MonoBehaviour {

	public string briefing;
	// Use this for initialization
	void Start () {
        // Requires GameManager.instance to exist before this Start runs.
        GameManager.instance.SetmissionStat(briefing);
    }
}
