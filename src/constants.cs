public static class Constants
{
    // The start amount of coins when the player starts playing for the first time.
    public const int StartCoinAmount = 0;
    // The amount of people required for the player to gain access to Mars
    public const int MarsPeopleRequiredForAccess = 50;
    // The coin value for a person who has moved to Mars.
    public const float PersonOnMarsCoinValue = 0.001f;
    public const float ScoreModifier = 3f;
    public const float ForceModifier = 0.01f;

    public const float PerfectPauseTime1 = 0.5f;
    public const float PerfectPauseTime2 = 0.75f;
    public const float PerfectPauseTime3 = 1f;

    public const float PerfectScale1 = 0.1f;
    public const float PerfectScale2 = 0.07f;
    public const float PerfectScale3 = 0.04f;

    public const int InterstitialInterval = 3;
    public const int RewardAdInterval = 2;
    public const int TelbetorSquareInterval = 1;

    /// <summary>
    /// 14400 s is 4 hours.
    /// </summary>
    public const int FreeSpinCooldownInSeconds = 14400;

    public static string GetSuccessText()
    {
        // The integer Random.Range excludes its max, so every text can be picked. An empty array
        // would throw.
        int index = UnityEngine.Random.Range(0, SuccessTexts.Length);
        return SuccessTexts[index];
    }

    // Earth
    public static int[] PiecePricesEarth = { 0, 0, 0, 0, 0, 100, 250, 500, 750, 1250, 5000, 10000, 20000, 60000, 120000, 200000, 300000, 500000, 500000 };
    /// <summary>
    /// The first five pieces are free. The Mars list is shorter than the Earth list.
    /// </summary>
    public static int[] PiecePricesMars = { 0, 0, 0, 0, 0, 20000, 60000, 120000, 200000, 300000, 600000, 1200000, 2400000, 6000000, 15000000, 15000000, 15000000 };
    public static int[] FuelStationPricesMars = { 1000, 10000, 40000, 120000, 400000, 200000, 200000, 200000, 200000 };
    /// <summary>
    /// Wait drops from 4 h through 2 h, 1 h, 30 min and 15 min down to 5 min.
    /// </summary>
    public static float[] LaunchWaitTimesMars = { 14400f, 7200f, 3600f, 1800f, 900f, 300f };
    public static string[] SuccessTexts =
    {
        "SUCCESS",
        "NICE JOB, ELON",
        "NICE LAUNCH",
        "GREAT SUCCESS",
        "TRIUMPH",
    };
}
