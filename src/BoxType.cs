// Kinds of mystery box the player holds
public enum BoxType
{
	kBoxTypeMysteryBoxLv1,
	kBoxTypeMysteryBoxLv2,
	kBoxTypeMysteryBoxLv3,
	kBoxTypeMysteryBoxEvent
}
