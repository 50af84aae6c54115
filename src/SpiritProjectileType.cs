// How a spirit special picks its targets
public enum SpiritProjectileType
{
	kSpiritProjectileTypeBlank,
	kSpiritProjectileTypeNext,
	kSpiritProjectileTypeRandom,
	kSpiritProjectileTypeAlternate,
	kSpiritProjectileTypeArea,
	kSpiritProjectileTypeAll,
	kSpiritProjectileTypeTime
}
