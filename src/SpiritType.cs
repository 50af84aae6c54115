// Spirit family (first digit of its refID: 1 fire, 2 earth, 3 water, 4 wind)
public enum SpiritType
{
	kSpiritTypeBlank,
	kSpiritTypeFire,
	kSpiritTypeEarth,
	kSpiritTypeWater,
	kSpiritTypeWind
}
