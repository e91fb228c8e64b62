using UnityEngine;

/// <summary>
/// One rank table per colony. Requirement is a colonist count and must rise with the index for
/// GetRankFromLibrary to work.
/// </summary>
public class Ranks : MonoBehaviour {

    // RANKS MARS
    // Title, Requirement, CoinsPerSecond, People
    public static Rank[] LibraryMars = new Rank[]
    {
        new Rank("新手",                          0, 0f,           0),
        new Rank("飞行运营商",                 15, 0.02222f,     5),
        new Rank("工程师",                 100, 0.05556f,    15),
        new Rank("管理员",                 300, 0.11111f,    30),
        new Rank("参谋长",              600, 0.16667f,    40),
        new Rank("飞行总监",            1200, 0.22222f,    50),
        new Rank("任务计划员",       2000, 0.36111f,    55),
        new Rank("任务主任",       3000, 0.50000f,    60),
        new Rank("总工程师",           6000, 0.61111f,    65),
        new Rank("几乎伦",         10000, 0.75000f,    70)
    };

    // RANKS EUROPA
    // Title, Requirement, CoinsPerSecond, People
    public static Rank[] LibraryEuropa = new Rank[]
    {
        new Rank("Recruit",                0,        0f,      0),
        new Rank("Orbit Operator",        10,  0.13889f,      10),
        new Rank("Cadet Engineer",        50,  0.27778f,      20),
        new Rank("Lead Admin",           100,  1.11111f,      30),
        new Rank("Chief of Station",     300,  3.47222f,      40),
        new Rank("Flight Planner",       600,  5.55556f,      50),
        new Rank("Mission Operator",    1000,  8.33333f,      55),
        new Rank("Lander Director",     1500, 11.11111f,      60),
        new Rank("Head of Colony",      3000, 13.88889f,      65),
        new Rank("Next to Elon",        5000, 16.66667f,      70)
    };

    // Holt den aktuellen Rang vom Planeten.
    public static Rank GetCurrentRank()
    {
        // Depends on the current planet; GetRankFromPlanet decides which colony is counted.
        return GetRankFromPlanet(GameManager.CurrentPlanet.Origin);
    }

    // Holt den gewünschten Rang durch den Planeten der gleichlautet.
    public static Rank GetRankFromPlanet(Planet.Type planet)
    {
        // The Earth rank comes from colonists on Mars, and the Mars rank from colonists on Europa.
        // Any other type logs a warning and returns null.
        switch (planet)
        {
            case (Planet.Type.Earth):
                return GetRankFromLibrary(LibraryMars, ResourceManager.CurrentPeopleInMars);

            case (Planet.Type.Mars):
                return GetRankFromLibrary(LibraryEuropa, ResourceManager.CurrentPeopleInEuropa);
        }

        Debug.LogWarning("Didn't find Rank!");
        return null;
    }

	// Holt den Rang anhand der aktuellen Leute von der Library..
    private static Rank GetRankFromLibrary(Rank[] ranks, int peopleAmount)
    {        
		// Vom letzten Rang zum ersten.
        for (int i = ranks.Length - 1; i > 0; i--)
        {
			// Wenn die neuen Leute über dem gewünschten Rang ist, ist dies der gewünschte Rang.
            if (peopleAmount >= ranks[i].Requirement)
            {
                // Index is written onto the shared Rank object; rank 0 keeps the default 0. E.g.
                // 450 Mars colonists: 300 <= 450 < 600, so index 3.
                ranks[i].Index = i;
                return ranks[i];
            }
        }

        // Reached when no rank above 0 matches, which includes negative counts.
        return ranks[0];
    }

    // Überprüft ob man einen Rank schon aufsteigt.
    public static bool GotRankUp(int add)
    {
        // add is the count about to be saved, so this must run before the stored total grows. E.g.
        // 280 on Mars is index 2; adding 20 reaches index 3's requirement of 300, so the result is
        // true.
        int peopleAmountPlusAdd = add;
        int peopleAmountRequirement = 0;

        switch (GameManager.CurrentPlanet.Origin)
        {
            // Wenn man auf der Erde was hinzubaut, überprüft man ob man einen Rang aufsteigt auf Mars.
            case (Planet.Type.Earth):
                peopleAmountPlusAdd += ResourceManager.CurrentPeopleInMars;

                // Checkt ob man schon im größten Rang ist.
                if (GetCurrentRank().Index >= LibraryMars.Length - 1) { return false; }

                // Bekommt die Req. vom nächsten Rang.
                int nextRank = GetCurrentRank().Index + 1;
                peopleAmountRequirement = LibraryMars[nextRank].Requirement;
                break;

            // Wenn man auf Mars was hinzubaut, überprüft man ob man einen Rang aufsteigt auf Europa.
            case (Planet.Type.Mars):
                peopleAmountPlusAdd += ResourceManager.CurrentPeopleInEuropa;

                // Checkt ob man schon im größten Rang ist.
                if (GetCurrentRank().Index >= LibraryEuropa.Length - 1) { return false; }

                // Bekommt die Req. vom nächsten Rang.
                nextRank = GetCurrentRank().Index + 1;
                peopleAmountRequirement = LibraryEuropa[nextRank].Requirement;
                break;
        }
		
        // Equal counts count as a rank-up.
        return peopleAmountPlusAdd >= peopleAmountRequirement;
    }

}

// Class for info of the ranks in the library.
public class Rank
{
    public Rank(string title, int requirement, float coinsPerSecond, int people)
    {
        this.Title = title;
        this.Requirement = requirement;
        this.CoinsPerSecond = coinsPerSecond;
        this.PeopleOnPlanet = people;
    }

    public string Title;
    public int Requirement;
    public float CoinsPerSecond;
    public int Index;
    public int PeopleOnPlanet;
}
