using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level's end panels and the mission text. Callers may end the level again and again
/// (each pickup past the target, each physics step while fallen); every call leaves the same panel
/// shown.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public GameObject levelCompletePanel;
    public GameObject gameOverPanel;
    public Text missionText;

    void Awake()
    {
        instance = this;
    }

    public void LevelComplete()
    {
        levelCompletePanel.SetActive(true);
    }

    public void GameOver()
    {
        gameOverPanel.SetActive(true);
    }

    public void SetmissionStat(string stat)
    {
        missionText.text = stat;
    }
}
