using System.IO;
using UnityEngine;
using Xunit;

public class ResourceRulesTests
{
    static void FreshSave(Planet.Type planet)
    {
        PlayerPrefs.Load(Path.Combine(Path.GetTempPath(), "rocket-rules-" + System.Guid.NewGuid().ToString("N")));
        GameManager.SetPlanet(Planets.GetPlanet(planet));
    }

    [Fact]
    public void CoinsAreAddedDeductedAndCheckedOverTheSave()
    {
        FreshSave(Planet.Type.Earth);
        int reported = 0;
        ResourceManager.OnCoinAmountChanged = change => reported = change;

        ResourceManager.AddCoins(500);
        Assert.Equal(500, reported);
        ResourceManager.DeductCoins(120);
        Assert.Equal(-120, reported);
        ResourceManager.OnCoinAmountChanged = null;

        Assert.Equal(380, SaveData.GetCoinAmount());
        Assert.Equal(380, PlayerPrefs.GetInt("CoinAmount"));
        Assert.True(ResourceManager.HasEnoughCoins(380));
        Assert.False(ResourceManager.HasEnoughCoins(381));
    }

    [Fact]
    public void NextPiecePriceFollowsThePlanetsTableAndEngineCount()
    {
        FreshSave(Planet.Type.Earth);
        Assert.Equal(100, ResourceManager.GetNextPiecePrice());
        SaveData.SaveEngineCount(9);
        Assert.Equal(1250, ResourceManager.GetNextPiecePrice());

        GameManager.SetPlanet(Planets.GetPlanet(Planet.Type.Mars));
        Assert.Equal(20000, ResourceManager.GetNextPiecePrice());
        Assert.Equal(9, SaveData.GetEngineCountOnPlanet(Planet.Type.Earth));

        GameManager.SetPlanet(Planets.GetPlanet(Planet.Type.Europa));
        Assert.Equal(0, ResourceManager.GetNextPiecePrice());
    }
}
