// Gems a suit skill works on (Fire red, Earth green, Ice blue, Thunder yellow)
public enum SuitSkillType
{
	kSuitSkillTypeBlank,
	kSuitSkillTypeFire,
	kSuitSkillTypeEarth,
	kSuitSkillTypeIce,
	kSuitSkillTypeThunder,
	kSuitSkillTypeAll
}
