using UnityEngine;

/// <summary>
/// Base and Shadow interface colours for one planet.
/// </summary>
public class PlanetUIColors {
	public Color Base;
	public Color Shadow;

	public PlanetUIColors(Color b, Color s) {
		Base = b;
		Shadow = s;
    }
}
