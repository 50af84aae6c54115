// Buffs the player gets from spirit specials during the action phase
public enum ActionBuff
{
	BLANK,
	DMG_REDUCE,
	DMG_REDUCE_MULT
}
