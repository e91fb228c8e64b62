/*
 * Static table of the three planets. Each entry sits at the index equal to its Planet.Type value,
 * which GetPlanet and GetNextPlanet rely on; for example, GetNextPlanet(Earth) returns All[1],
 * which is Mars.
 */
using UnityEngine;

public class Planets {
	/// <summary>
	/// Each color channel is a byte value divided by 255, giving the 0–1 range that Color expects.
	/// </summary>
	public static Planet[] All = new Planet[3] {
		// earth mul 1
		new Planet(Planet.Type.Earth, "Ingame", new PlanetUIColors(new Color(30/255f, 42/255f, 54/255f), new Color(22/255f, 31/255f, 39/255f)), 1f, 0, 0, 1, 1),
		// mars mul 3
		new Planet(Planet.Type.Mars, "IngameMars", new PlanetUIColors(new Color(73/255f, 55/255f, 45/255f), new Color(47/255f, 35/255f, 29/255f)), 3f, 2500, Constants.MarsPeopleRequiredForAccess, 10, 3),
		// europa mul 5
		new Planet(Planet.Type.Europa, "IngameEuropa", new PlanetUIColors(Color.white, Color.white), 5f, 7500, 500, 25, 3),
	};

	public static Planet GetPlanet(Planet.Type planet) {
		return All[(int)planet];
	}

	public static Planet GetNextPlanet(Planet.Type planet) {
		return All[(int)planet + 1];
	}

	public static Planet GetPlanetWithIndex(int index) {
		return All[index];
	}

}
