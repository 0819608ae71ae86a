/// <summary>
/// Skill kinds numbered from 1: NONE is 1 and TIME_EX is 4, so no member equals 0.
/// </summary>
public enum HamsterSkillType
{
	NONE = 1,
	DES_OBS,
	DASH,
	TIME_EX
}
