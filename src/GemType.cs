// Gem colours (Red fire, Green earth, Blue water, Yellow wind) and special gems
public enum GemType
{
	kGemTypeBlank,
	kGemTypeRed,
	kGemTypeGreen,
	kGemTypeBlue,
	kGemTypeYellow,
	kGemTypePet,
	kGemTypePowerUp1,
	kGemTypePowerUp2
}
