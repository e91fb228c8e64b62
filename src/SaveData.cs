using UnityEngine;

/// <summary>
/// All progress lives in PlayerPrefs under these keys, and renaming a key loses the saved value.
/// Keys built from a Planet.Type use the enum name, e.g. "LaunchCountEarth", so renaming an enum
/// member loses them too.
/// </summary>
public static class SaveData
{
    ////////////////////////
    /// SAVE
    ////////////////////////
    // Authentication => save if the player wants to authenticate.
    public static void SaveAuthenticationChoice(bool authenticate)
    {
        PlayerPrefsX.SetBool("WantsToAuthenticate", authenticate);
    }

    public static bool WantsToAuthenticate()
    {
        // True until the player makes a choice.
        return PlayerPrefsX.GetBool("WantsToAuthenticate", true);
    }

    // Checking whether the player launched for the first time.
    public static bool IsFirstLaunchTime()
    {
        // Stays true until SetFirstLaunch is called.
        return PlayerPrefsX.GetBool("IsFirstLaunchTime", true);
    }

    // Set first launch to false => used for the player has launched more than once
    public static void SetFirstLaunch()
    {
        PlayerPrefsX.SetBool("IsFirstLaunchTime", false);
    }

    // Count how many times the play has launched.
    public static void AddLaunchTimes(Planet.Type planet)
    {
        int launchCount = GetLaunchTimes(planet);
        PlayerPrefs.SetInt("LaunchCount" + planet, launchCount + 1);
    }

    // Return how many times the play has launched.
    public static int GetLaunchTimes(Planet.Type planet)
    {
        return PlayerPrefs.GetInt("LaunchCount" + planet, 0);
    }

    // Save best score if current score is better.
    public static void SaveBestScore(int score)
    {
        switch (GameManager.CurrentPlanet.Origin)
        {
            case (Planet.Type.Earth):
                // Earth stores the raw score.
                if (score > GetBestScore())
                {
                    PlayerPrefs.SetInt("BestScore", score);
                }
                break;

            case (Planet.Type.Mars):
                // Mars stores the score scaled by ScoreMultiplier and truncated, and compares that
                // same scaled value. Score 150 with multiplier 3 saves 450.
                if ((int) (score * GameManager.CurrentPlanet.ScoreMultiplier) > GetBestScore())
                {
                    PlayerPrefs.SetInt("BestScoreMars", (int) (score * GameManager.CurrentPlanet.ScoreMultiplier));
                }
                break;
        }
    }

    public static int GetBestScore()
    {
        switch (GameManager.CurrentPlanet.Origin)
        {
            case (Planet.Type.Earth):
                // Missing keys read as 0.
                return PlayerPrefs.GetInt("BestScore");

            case (Planet.Type.Mars):
                return PlayerPrefs.GetInt("BestScoreMars");
        }

        Debug.Log("Couldn't get best score");
        return 0;
    }

    // Remember that the player has reached Mars, so its welcome shows once.
    public static void SetAccessedMarsBefore()
    {
        PlayerPrefsX.SetBool("HasAccessedMarsBefore", true);
    }

    public static bool HasAccessedMarsBefore()
    {
        return PlayerPrefsX.GetBool("HasAccessedMarsBefore");
    }

    // Save engine count.
    public static void SaveEngineCount(int count)
    {
        switch (GameManager.CurrentPlanet.Origin)
        { 
            case (Planet.Type.Earth):
                PlayerPrefs.SetInt("EngineCount", count);
                break;
            case (Planet.Type.Mars):
                PlayerPrefs.SetInt("EngineCountMars", count);
                break;

            default:
                Debug.Log("Something fucked up.");
                break;
        }
    }

    // Gets the engine count.
    public static int GetEngineCount()
    {
        return GetEngineCountOnPlanet(GameManager.CurrentPlanet.Origin);
    }

    // Get the engine count on Planet.
    public static int GetEngineCountOnPlanet(Planet.Type planet)
    {
        switch (planet)
        {
            case (Planet.Type.Earth):
                // Both planets start at 5 engines. Other types log and return 0.
                return PlayerPrefs.GetInt("EngineCount", 5);

            case (Planet.Type.Mars):
                return PlayerPrefs.GetInt("EngineCountMars", 5);
        }

        Debug.Log("Something fucked up.");
        return 0;
    }

    // Saving coin amount.
    public static void SaveCoinAmount(int amount)
    {
        PlayerPrefs.SetInt("CoinAmount", amount);
    }

    // Getting coin amount.
    public static int GetCoinAmount()
    {
        // Falls back to CoinStartAmount as it stands at the time of the call.
        return PlayerPrefs.GetInt("CoinAmount", ResourceManager.CoinStartAmount);
    }

    // Set no ads.
    public static void SaveNoAds()
    {
        PlayerPrefsX.SetBool("OwnsNoAds", true);
    }

    public static bool OwnsNoAds()
    {
        return PlayerPrefsX.GetBool("OwnsNoAds", false);
    }

    // Check if tutorial has been shown.
    public static bool HasTutorialBeenShown()
    {
        // Reading also marks the tutorial as shown. Only the first call ever returns false, so
        // calling this just to check uses it up. The other tutorial checks below work the same
        // way.
        if (!PlayerPrefsX.GetBool("TutorialShown"))
        {
            PlayerPrefsX.SetBool("TutorialShown", true);
            return false;
        }

        return true;
    }

    public static bool HasAddPeopleTutorialBeenShown()
    {
        if (!PlayerPrefsX.GetBool("TutorialShownAddPeople"))
        {
            PlayerPrefsX.SetBool("TutorialShownAddPeople", true);
            return false;
        }

        return true;
    }

    // Fuel station level.
    public static void SetFuelStationLevel(int level)
    {
        switch (GameManager.CurrentPlanet.Origin)
        {
            case (Planet.Type.Earth):
                // On Earth the level is never stored; the getter always returns 0 there.
                Debug.Log("On Earth: Fuel station has no effect.");
                break;

            case (Planet.Type.Mars):
                PlayerPrefs.SetInt("FuelStationLevelMars", level);
                break;

            default:
                Debug.Log("Something fucked up.");
                break;
        }
    }

    public static int GetFuelStationLevel()
    {
        switch (GameManager.CurrentPlanet.Origin)
        {
            case (Planet.Type.Earth):
                Debug.Log("On Earth: Fuel station has no effect.");
                return 0;

            case (Planet.Type.Mars):
                return PlayerPrefs.GetInt("FuelStationLevelMars", 0);
        }

        Debug.Log("Something fucked up.");
        return 0;
    }

    // Save cool down time for the launch button.
    private static string m_launchCooldownPrefix = "Cooldown";
    public static void SaveLaunchCooldown(float seconds, Planet.Type planet)
    {
        // One key per planet, e.g. "CooldownMars". An unset key reads as 0.
        PlayerPrefs.SetFloat(m_launchCooldownPrefix + planet, seconds);
    }

    public static float GetLaunchCooldown(Planet.Type planet)
    {
        return PlayerPrefs.GetFloat(m_launchCooldownPrefix + planet, 0);
    }
    
    // Save the People price in rocket on all planets.
    public static void SavePeoplePriceInRocket(Planet.Type planet, int amount)
    {
        PlayerPrefs.SetInt("PeoplePriceInRocket" + planet, amount);
    }

    public static int GetPeoplePriceInRocket(Planet.Type planet)
    {
        // The price defaults to the planet's own PeopleCost, while the amount below defaults to 1.
        int startCost = Planets.GetPlanet(planet).PeopleCost;
        return PlayerPrefs.GetInt("PeoplePriceInRocket" + planet, startCost);
    }

    // Save the People amount in rocket on all planets.
    public static void SavePeopleAmountInRocket(Planet.Type planet, int amount)
    {
        PlayerPrefs.SetInt("PeopleAmountInRocket" + planet, amount);
    }

    public static int GetPeopleAmountInRocket(Planet.Type planet)
    {
        return PlayerPrefs.GetInt("PeopleAmountInRocket" + planet, 1);
    }

    // Check if mars colonization tutorial has been shown.
    public static bool HasMarsColonizationTutorialBeenShown()
    {
        if (!PlayerPrefsX.GetBool("MarsTutorialShown"))
        {
            PlayerPrefsX.SetBool("MarsTutorialShown", true);
            return false;
        }

        return true;
    }

    // Save people on Mars.
    public static void SavePeopleAmountOnMars(int amount)
    {
        // This key has no planet name, yet it holds the Mars colonists.
        PlayerPrefs.SetInt("PeopleAmount", amount);
    }

    public static int GetPeopleAmountOnMars()
    {
        return PlayerPrefs.GetInt("PeopleAmount", 0);
    }

    // Check if Europa colonization tutorial has been shown.
    public static bool HasEuropaColonizationTutorialBeenShown()
    {
        if (!PlayerPrefsX.GetBool("EuropaTutorialShown"))
        {
            PlayerPrefsX.SetBool("EuropaTutorialShown", true);
            return false;
        }

        return true;
    }

    // Save the number of people living on Europa.
    public static void SavePeopleAmountOnEuropa(int amount)
    {
        PlayerPrefs.SetInt("PeopleAmountOnEuropa", amount);
    }

    public static int GetPeopleAmountOnEuropa()
    {
        return PlayerPrefs.GetInt("PeopleAmountOnEuropa", 0);
    }

    // Returns if the player is waiting for the gratulation for a new rank.
    public static bool IsNewRankWaiting()
    {
        // False until a colonist save method records a rank-up.
        return PlayerPrefsX.GetBool("NewRankWaiting");
    }

    // Save a wating rank.
    public static void SaveNewRank(bool waiting)
    {
        PlayerPrefsX.SetBool("NewRankWaiting", waiting);
    }

    // Save the last equipped item.
    public static void SaveLastUsedCustomizationItem(CustomizationItem item)
    {
        PlayerPrefs.SetString("LastUsedItem", item.Name);
    }

    // Load the last equipped item.
    public static CustomizationItem GetLastUsedCustomizationItem()
    {
        // Matched by name. If nothing matches, the first item is returned, so Items must not be
        // empty.
        foreach (CustomizationItem item in RocketCustomization.Instance.Items)
        {
            if (item.Name == PlayerPrefs.GetString("LastUsedItem"))
            {
                return item;
            }
        }

        return RocketCustomization.Instance.Items[0]; // Default item.
    }

    // Save that the player has the item.
    public static void SaveCustomizationItem(CustomizationItem item)
    {
        PlayerPrefsX.SetBool("OwnsItem-" + item.Name, true);
    }

    // Returns if the player already has this item.
    public static bool OwnsCustomizationItem(CustomizationItem item)
    {
        // Unset items read as not owned. Initializer marks the Default item on every launch.
        return PlayerPrefsX.GetBool("OwnsItem-" + item.Name);
    }

    // Returns if the player already has all items.
    public static bool HasPlayerGotAllCustomizationItems()
    {
        // An empty item list counts as all owned.
        foreach (var item in RocketCustomization.Instance.Items)
        {
            if (!OwnsCustomizationItem(item))
            {
                return false;
            }
        }

        return true;
    }

    // Sound, enabled or disabled.
    public static void SetAudio(bool enabled)
    {
        PlayerPrefsX.SetBool("AudioEnabled", enabled);
    }

    // Sound is enabled?
    public static bool AudioEnabled()
    {
        // Sound is on until the player turns it off.
        return PlayerPrefsX.GetBool("AudioEnabled", true);
    }

    // Save the current planet.
    public static void SaveCurrentPlanet(Planet.Type planet)
    {
        // Stored as the enum's integer value, so reordering Planet.Type changes which planet a
        // save loads.
        PlayerPrefs.SetInt("CurrentPlanet", (int) planet);
    }

    // Get the current planet.
    public static Planet GetCurrentPlanet()
    {
        // An unset key reads as 0 and is passed to GetPlanetWithIndex.
        var planetIndex = PlayerPrefs.GetInt("CurrentPlanet");
        return Planets.GetPlanetWithIndex(planetIndex);
    }
}
