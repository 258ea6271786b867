/*
 * Tracks progress through three area levels held on Preferences.Instance and uses them to show or
 * hide this object. Start resets any level above 4 to 1, then fires onStart. Each check method
 * activates this object when its area's level equals currentTask and deactivates it otherwise.
 * Each completion method raises its area's level by one, or sets it back to 1 when it is above 4.
 */
using UnityEngine;
using UnityEngine.Events;

public class TaskTracker : MonoBehaviour {
    /// <summary>
    /// Level number this object stands for, which the check methods compare with an area level.
    /// </summary>
    public int currentTask ;
    public UnityEvent onStart;
    // Start is called before the first frame update
    void Start()
    {
        print("Pref City: " + Preferences.Instance.CityLevel);
        // Play Screen Initializers
        if(Preferences.Instance.CityLevel > 4)
        {
            Preferences.Instance.CityLevel = 1;
        }
        if(Preferences.Instance.DesertLevel > 4)
        {
            Preferences.Instance.DesertLevel = 1;
            print("is equal to 1: " + Preferences.Instance.DesertLevel);
        }
        if(Preferences.Instance.VillageLevel > 4)
        {
            Preferences.Instance.VillageLevel = 1;
        }
        // onStart runs after the clamping above, so its listeners see the stored levels in 1 to 4.
        onStart.Invoke();
    }

    // Desert Checks

    public void OnDesertCheck()
    {
        // The else-if covers every other value, so the object ends active exactly when the level
        // matches currentTask. For example, DesertLevel 2 with currentTask 3 hides it.
        if (Preferences.Instance.DesertLevel == currentTask)
        {
            gameObject.SetActive(true);
        }
        else if (Preferences.Instance.DesertLevel != currentTask)
        {
            gameObject.SetActive(false);
        }
        print("Des Check Fun: " + Preferences.Instance.DesertLevel);
    }

    //City Checks

    public void OnCityCheck()
    {
        if (Preferences.Instance.CityLevel == currentTask)
        {
            gameObject.SetActive(true);
        }

        else if (Preferences.Instance.CityLevel != currentTask)
        {
            gameObject.SetActive(false);
        }
        print("City Check Fun: " + Preferences.Instance.CityLevel);
    }

    //Village Checks
    public void OnVillageCheck()
    {
        if (Preferences.Instance.VillageLevel == currentTask)
        {
            gameObject.SetActive(true);
        }

        else if (Preferences.Instance.VillageLevel != currentTask)
        {
            gameObject.SetActive(false);
        }
    }

    // Desert Environment Complete
    public void OnDesertEnvComp()
    {
        // A level of 4 still increments, to 5. That 5 only goes back to 1 on the next Start or the
        // next completion call, so a check run in between compares currentTask against 5.
        if (Preferences.Instance.DesertLevel <= 4)
        {
            Preferences.Instance.DesertLevel++;
            print("Des Complete Fun Incre: " + Preferences.Instance.DesertLevel);
        }
        else if (Preferences.Instance.DesertLevel > 4)
        {
            Preferences.Instance.DesertLevel = 1;
            print("is equal to 1: " + Preferences.Instance.DesertLevel);
        }
    }

    // City Environment Complete

    public void OnCityEnvComp()
    {
        if (Preferences.Instance.CityLevel <= 4)
        {
            Preferences.Instance.CityLevel++;
            print("City Complete Fun Incre: " + Preferences.Instance.CityLevel);
        }
        else if (Preferences.Instance.CityLevel > 4)
        {
            Preferences.Instance.CityLevel = 1;
        }
    }

    /// <summary>
    /// Same rule as the desert and city versions, applied to VillageLevel.
    /// </summary>
    public void OnVillageEnvComp()
    {
        if (Preferences.Instance.VillageLevel <= 4)
        {
            Preferences.Instance.VillageLevel++;
        }
        else if (Preferences.Instance.VillageLevel > 4)
        {
            Preferences.Instance.VillageLevel = 1;
        }
    }
}
