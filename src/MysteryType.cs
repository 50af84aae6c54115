// Kind of reward in a mystery box
public enum MysteryType
{
	kMysteryTypeBlank,
	kMysteryTypeMysteryBox,
	kMysteryTypeMaterial,
	kMysteryTypePowerUp,
	kMysteryTypeShard,
	kMysteryTypeZel,
	kMysteryTypeMedal
}
