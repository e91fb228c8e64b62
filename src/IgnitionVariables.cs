/*
 * Inspector-editable ignition settings: a thrust curve, a maximum thrust and a thrust time.
 */
using UnityEngine;

[System.Serializable]
public class IgnitionVariables {
	public AnimationCurve ThrustCurve;
	public float ThrustMax;
	public float ThrustTime;
}
