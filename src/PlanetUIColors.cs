/*
 * Pairs a planet's base UI color with its shadow color.
 */
using UnityEngine;

public class PlanetUIColors {
	public Color Base;
	public Color Shadow;

	public PlanetUIColors(Color baseColor, Color shadowColor) {
		Base = baseColor;
		Shadow = shadowColor;
    }
}
