// States of a gem on the board
public enum GemState
{
	kGemStateNormal,
	kGemStateFreeze1,
	kGemStateFreeze2,
	kGemStateFreeze3,
	kGemStateFreeze4,
	kGemStateBurn1,
	kGemStateBurn2,
	kGemStateBlind,
	kGemStateDisable
}
