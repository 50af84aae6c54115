// Kinds of power-up
public enum PowerUpType
{
	/// <summary>
	/// kPowerUpTypeBlank comes first, so a PowerUpType field that is never set reads as blank.
	/// </summary>
	kPowerUpTypeBlank,
	kPowerUpTypeBomb,
	kPowerUpTypeGemChanger,
	kPowerUpTypePetFood,
	kPowerUpTypeSpiritCharger,
	kPowerUpTypeStopTime
}
