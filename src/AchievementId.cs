/// <summary>
/// Holds ten achievement identifier strings as static readonly fields, so reporting code names a
/// field instead of repeating a literal. Since they are readonly rather than const, the values are
/// read at run time instead of being copied into calling code.
/// </summary>
public static class AchievementId
{
	public static readonly string FastLifter = "ACHIEVEMENT_ID_FAST_LIFTER";
	public static readonly string Precise = "ACHIEVEMENT_ID_PRECISE";
	public static readonly string DefenseTest = "ACHIEVEMENT_ID_DEFENSE_TEST";
	public static readonly string Deliver = "ACHIEVEMENT_ID_DELIVER";
	public static readonly string StyleTest = "ACHIEVEMENT_ID_STYLE_TEST";
	public static readonly string ForMoney = "ACHIEVEMENT_ID_FOR_MONEY";
	public static readonly string DidIt = "ACHIEVEMENT_ID_DID_IT";
	public static readonly string AwesomeBurn = "ACHIEVEMENT_ID_AWESOME_BURN";
	public static readonly string ExtremeSuccess = "ACHIEVEMENT_ID_EXTREME_SUCCESS";
	public static readonly string Touchdown = "ACHIEVEMENT_ID_TOUCHDOWN";
}
