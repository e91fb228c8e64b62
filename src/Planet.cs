/*
 * Describes one destination: its type, scene name, UI colors, score and coin multipliers, reach
 * score, required people count and people cost.
 */
using UnityEngine;

public class Planet {
	public enum Type {
		Earth,
		Mars,
		Europa,
	}

	public Type Origin;
	public string Scene;
	public PlanetUIColors Colors;

	public float ScoreMultiplier;
	public int CoinMultiplier;
	
	public int ReachScore;
	public int AccessPeopleCount;
	public int PeopleCost;

	/// <summary>
	/// coinMul is the last parameter, coming after peopleCost.
	/// </summary>
	public Planet(Type type, string scene, PlanetUIColors colors, float mul, int reach, int access, int peopleCost, int coinMul) {
		Origin = type;
		Scene = scene;
		Colors = colors;
		ScoreMultiplier = mul;
		CoinMultiplier = coinMul;
		ReachScore = reach;
		AccessPeopleCount = access;
		PeopleCost = peopleCost;
	}
}
