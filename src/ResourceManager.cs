/*
 * Holds the game's economy as static state backed by SaveData: coins, people in each planet's
 * rocket, colonists on Mars and Europa, and price and reward lookups. Most values are read from
 * SaveData and written back on each call. The Action events pass the change to listeners as a
 * signed delta or an added count. The current planet's rocket price and headcount are held in
 * static fields that Start loads and AddPeopleToRocket updates and saves. The component also turns
 * the score into coins at game over.
 */
using UnityEngine;
using System;

public class ResourceManager : SingletonBehaviour<ResourceManager>
{
    public static int CustomizationItemCost = 400;
    public static int CoinStartAmount = Constants.StartCoinAmount;
    public static int CurrentPeoplePrice = 1;

    public static Action<int> OnCoinAmountChanged;
    public static Action OnPeopleAmountChangedInRocket;
    public static Action<int> OnPeopleAmountChangedOnMars;
    public static Action<int> OnPeopleAmountChangedOnEuropa;

    public enum AddStyle { SaveNoAnimation, SaveAnimate, JustAnimate }

    /// <summary>
    /// Ad coin rewards are indexed by engine count, so the count must stay within 0–19. The default
    /// count of 5 gives 10 coins on Earth and 2000 on Mars.
    /// </summary>
    private static int[] AdRewardsEarth = new int[]
    {
        10, 10, 10, 10, 10,
        10, 25, 50, 100, 200,
        250, 500, 1000, 1750, 2500,
        3000, 3500, 4000, 5000, 5000
    };

    private static int[] AdRewardsMars = new int[]
    {
        2000, 2000, 2000, 2000, 2000,
        2000, 6000, 12000, 20000, 30000,
        40000, 65000, 90000, 150000, 200000,
        250000, 250000, 250000, 250000, 250000
    };

    public static int CurrentCoinAmount
    {
        get => SaveData.GetCoinAmount();
    }

    public static int CurrentPeopleInMars
    {
        get => SaveData.GetPeopleAmountOnMars();
    }

    public static int CurrentPeopleInEuropa
    {
        get => SaveData.GetPeopleAmountOnEuropa();
    }

    /// <summary>
    /// Cached rocket headcount for the current planet; unlike the other counts, it is not reread
    /// from SaveData on each access.
    /// </summary>
    public static int CurrentPeopleInRocket
    {
        get;
        private set;
    }

    private void Start()
    {
        CurrentPeoplePrice = SaveData.GetPeoplePriceInRocket(GameManager.CurrentPlanet.Origin);
        CurrentPeopleInRocket = SaveData.GetPeopleAmountInRocket(GameManager.CurrentPlanet.Origin);
    }

    /// <summary>
    /// Resets only the saved price and headcount to 1; the static fields keep their values until
    /// Start reads them again.
    /// </summary>
    public void OnCountdown()
    {
        SaveData.SavePeoplePriceInRocket(GameManager.CurrentPlanet.Origin, 1);
        SaveData.SavePeopleAmountInRocket(GameManager.CurrentPlanet.Origin, 1);
    }

    private void OnEnable()
    {
        GameManager.OnGameOver += OnGameOver;
    }

    private void OnDisable()
    {
        GameManager.OnGameOver -= OnGameOver;
    }

    private void OnGameOver()
    {
        // A score of 157 with ScoreMultiplier 1 floors 15.7 to 15, and a CoinMultiplier of 2 then
        // awards 30 coins.
        var baseCoins = Mathf.FloorToInt(GameManager.Instance.Score * 0.1f * GameManager.CurrentPlanet.ScoreMultiplier);

        int coinAmount = baseCoins * GameManager.CurrentPlanet.CoinMultiplier;

        AddCoins(coinAmount);
    }

    public static bool HasEnoughCoins(int price)
    {
        return (SaveData.GetCoinAmount() >= price);
    }

    // Add an amount of coins.
    public static void AddCoins(int amount)
    {
        int totalCoins = SaveData.GetCoinAmount() + amount;
        SaveData.SaveCoinAmount(totalCoins);

        if (OnCoinAmountChanged != null)
            OnCoinAmountChanged(amount);
    }

    // Deduct an amount of coins.
    public static void DeductCoins(int amount)
    {
        // The balance is not checked here, so deducting more than the balance saves a negative
        // total; listeners receive the negated amount.
        int totalCoins = SaveData.GetCoinAmount() - amount;
        SaveData.SaveCoinAmount(totalCoins);

        if (OnCoinAmountChanged != null)
            OnCoinAmountChanged(-amount);
    }

    // Add people to rocket and show it.
    public static void AddPeopleToRocket(int amount, bool first = false)
    {
        // The first call adds people at the current price without raising it or spawning figures.
        // Later calls raise the price by the planet's PeopleCost, so a price of 1 with a
        // PeopleCost of 2 becomes 3.
        if (!first)
            CurrentPeoplePrice += GameManager.CurrentPlanet.PeopleCost;

        CurrentPeopleInRocket += amount;

        if (!first)
            RocketTower.Instance.SpawnPeople();

        if (OnPeopleAmountChangedInRocket != null)
            OnPeopleAmountChangedInRocket();

        SaveData.SavePeoplePriceInRocket(GameManager.CurrentPlanet.Origin, CurrentPeoplePrice);
        SaveData.SavePeopleAmountInRocket(GameManager.CurrentPlanet.Origin, CurrentPeopleInRocket);
    }

    // Add people on Mars.
    public static void AddPeopleOnMars(int amount, AddStyle style)
    {
        // SaveNoAnimation saves without notifying, JustAnimate notifies without saving, and
        // SaveAnimate saves before notifying, so listeners that read CurrentPeopleInMars see the
        // new total.
        switch (style)
        {
            case (AddStyle.SaveNoAnimation) :
                SaveMarsPeople(amount);
                break;

            case (AddStyle.JustAnimate) :
                if (OnPeopleAmountChangedOnMars != null)
                    OnPeopleAmountChangedOnMars(amount);
                break;

            case (AddStyle.SaveAnimate) :
                SaveMarsPeople(amount);

                if (OnPeopleAmountChangedOnMars != null)
                    OnPeopleAmountChangedOnMars(amount);
                break;
        }
    }

    // Save people on Mars.
    private static void SaveMarsPeople(int amount)
    {
        // GotRankUp adds amount to the stored count itself, so it must run before the new total is
        // saved, or the people would be counted twice. It picks the rank library from the current
        // planet, and Earth maps to the Mars ranks.
        if (Ranks.GotRankUp(amount))
        {
            SaveData.SaveNewRank(true);
        }

        int totalPeopleInMars = SaveData.GetPeopleAmountOnMars() + amount;
        SaveData.SavePeopleAmountOnMars(totalPeopleInMars);
    }

    // Add people on Europa.
    public static void AddPeopleOnEuropa(int amount, AddStyle style)
    {
        switch (style)
        {
            case (AddStyle.SaveNoAnimation):
                SaveEuropaPeople(amount);
                break;

            case (AddStyle.JustAnimate):
                if (OnPeopleAmountChangedOnEuropa != null)
                    OnPeopleAmountChangedOnEuropa(amount);
                break;

            case (AddStyle.SaveAnimate):
                SaveEuropaPeople(amount);

                if (OnPeopleAmountChangedOnEuropa != null)
                    OnPeopleAmountChangedOnEuropa(amount);
                break;
        }
    }

    // Save people on Europa.
    private static void SaveEuropaPeople(int amount)
    {
        // Same order as in SaveMarsPeople; on Mars, the check uses the Europa ranks.
        if (Ranks.GotRankUp(amount))
        {
            SaveData.SaveNewRank(true);
        }

        int totalPeopleInEuropa = SaveData.GetPeopleAmountOnEuropa() + amount;
        SaveData.SavePeopleAmountOnEuropa(totalPeopleInEuropa);
    }

    // Returns the price the next piece the player buys.
    public static int GetNextPiecePrice()
    {
        // Price tables are indexed by the current planet's engine count; any planet other than
        // Earth or Mars logs a message and returns 0.
        switch (GameManager.CurrentPlanet.Origin)
        {
            case (Planet.Type.Earth):
                return Constants.PiecePricesEarth[SaveData.GetEngineCount()];

            case (Planet.Type.Mars):
                return Constants.PiecePricesMars[SaveData.GetEngineCount()];
        }

        Debug.Log("Couldn't find next piece price.");

        return 0;
    }

    // Returns the reward value modifyed from the engine count, on a certain planet.
    public static int GetAdRewardCoinAmount()
    {
        var engineCount = SaveData.GetEngineCount();


        switch (GameManager.CurrentPlanet.Origin)
        {
            case (Planet.Type.Earth):
                return AdRewardsEarth[engineCount];

            case (Planet.Type.Mars):
                return AdRewardsMars[engineCount];
        }

        Debug.Log("Wrong ad reward!");
        return 0;
    }
 
	// Returns the reward value for a video, summed over all accessible planets.
    public static int GetAdRewardSumOfPlanets()
    {
        // Mars adds its reward only once it is reachable. For example, engine counts of 7 on Earth
        // and 6 on Mars give 50 + 6000 = 6050.
        int earthCount = SaveData.GetEngineCountOnPlanet(Planet.Type.Earth);

        int marsReward = 0;

        if (GameManager.IsPlanetAccessible(Planet.Type.Mars))
        {
            int marsCount = SaveData.GetEngineCountOnPlanet(Planet.Type.Mars);
            marsReward += AdRewardsMars[marsCount];
        }

        return AdRewardsEarth[earthCount] + marsReward;
    }

    /// <summary>
    /// Multiplies the seconds since suspend, clamped to 0–172800, by each rank's CoinsPerSecond and
    /// truncates each planet's coins separately. Earth's rank comes from the Mars library and
    /// Mars's from the Europa library, so 1000 seconds at 0.05556 and 0.27778 gives 55 + 277 = 332.
    /// </summary>
    public static int GetOfflineCoins()
    {
        float secondsSinceClose = TimeManager.Instance.SecondsSinceSuspend;

        // Clamp it to two days.
        secondsSinceClose = Mathf.Clamp(secondsSinceClose, 0, 172800);

        var earthRank = Ranks.GetRankFromPlanet(Planet.Type.Earth);
        var marsRank = Ranks.GetRankFromPlanet(Planet.Type.Mars);

        var earthCpS = earthRank.CoinsPerSecond;
        var marsCpS = marsRank.CoinsPerSecond;

        int earthCoins = (int)(earthCpS * secondsSinceClose);
        int marsCoins = (int)(marsCpS * secondsSinceClose);

        return earthCoins + marsCoins;
    }

    public static int GetFuelStationPrice()
    {
        // On Earth the saved level reads as 0, so this returns the first entry of the Mars price
        // table.
        var level = SaveData.GetFuelStationLevel();
        return Constants.FuelStationPricesMars[level];
    }
}
