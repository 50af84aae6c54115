// Rarity of a suit, mount or pet
public enum RarityType
{
	kRarityTypeNormal,
	kRarityTypeRare,
	kRarityTypeEpic
}
