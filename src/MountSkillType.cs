// Element of a mount's skill
public enum MountSkillType
{
	kMountSkillTypeNormal,
	kMountSkillTypeFire,
	kMountSkillTypeEarth,
	kMountSkillTypeWater,
	kMountSkillTypeWind
}
