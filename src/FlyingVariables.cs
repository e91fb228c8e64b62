/*
 * Inspector-editable boost settings: a boost time and a per-piece boost that defaults to 150.
 */
using UnityEngine;

[System.Serializable]
public class FlyingVariables {
	public float BoostTime;
	public float BoostPerPiece = 150f;
}
