/*
 * Activates one level object at start, taken from the saved Preferences level or, when testLevel
 * is set, from testLevelNum, which also overwrites the saved level. Levels is 1-based, so level 1
 * activates Levels[0].
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject[] Levels;
    int curLevel;
    [Header("Only for Testing Levels")]
    public bool testLevel;
    public int testLevelNum=1;

    // Start is called before the first frame update
    void Start()
    {
        if (testLevel)
        {
            curLevel = testLevelNum;
            Preferences.Instance.Level = testLevelNum;
        }
        else
            curLevel = Preferences.Instance.Level;

        Levels[curLevel - 1].SetActive(true);
        Debug.Log("level " + Preferences.Instance.Level);
    }
}
