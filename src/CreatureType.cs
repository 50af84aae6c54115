// Kinds of creature
public enum CreatureType
{
	kCreatureTypeBlank,
	kCreatureTypeNormal,
	kCreatureTypeGuardian,
	kCreatureTypeBoss,
	kCreatureTypeBonus
}
