/// <summary>
/// The Unity layers that the triggers test, under the names they use; the indices are those of
/// GameGlobal.GameLayer.
/// </summary>
public enum LAYER
{
	Player = (int)GameGlobal.GameLayer.Player,
	PlayerAttract = (int)GameGlobal.GameLayer.PlayerBody,
	CharacterMagnetRange = (int)GameGlobal.GameLayer.Magnetic,
	HitMeleeAttack = (int)GameGlobal.GameLayer.Shake
}
