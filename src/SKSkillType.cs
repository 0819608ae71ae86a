/// <summary>
/// Sidekick skill kinds: NONE is 0 and POWERUP is 1.
/// </summary>
public enum SKSkillType
{
	NONE,
	POWERUP
}
