using UnityEngine;

/// <summary>
/// The saved progress. Each value is kept in PlayerPrefs under its own name and is 1 until set, as
/// level numbers start at 1.
/// </summary>
public class Preferences
{
    public static Preferences Instance { get; } = new Preferences();

    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public int CityLevel
    {
        get { return PlayerPrefs.GetInt("CityLevel", 1); }
        set { PlayerPrefs.SetInt("CityLevel", value); }
    }

    public int DesertLevel
    {
        get { return PlayerPrefs.GetInt("DesertLevel", 1); }
        set { PlayerPrefs.SetInt("DesertLevel", value); }
    }

    public int VillageLevel
    {
        get { return PlayerPrefs.GetInt("VillageLevel", 1); }
        set { PlayerPrefs.SetInt("VillageLevel", value); }
    }
}
