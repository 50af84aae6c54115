// Whether a quest unlocks its spirit
public enum UnlockSpiritType
{
	kUnlockSpiritTypeBlank,
	kUnlockSpiritTypeUnlock
}
