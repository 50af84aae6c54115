// What a spirit special does
public enum SpiritDamageType
{
	/// <summary>
	/// Blank is the enum's zero value, so an unset SpiritDamageType field reads as Blank.
	/// </summary>
	kSpiritDamageTypeBlank,
	kSpiritDamageTypeDamage,
	kSpiritDamageTypeDamageMult,
	kSpiritDamageTypeDrain,
	kSpiritDamageTypeDrainMult,
	kSpiritDamageTypeReduce,
	kSpiritDamageTypeShield,
	kSpiritDamageTypeShieldMult
}
