// Skill of a pet gem
public enum PetSkillType
{
	kPetSkillTypeBlank,
	kPetSkillTypeFire,
	kPetSkillTypeWater,
	kPetSkillTypeEarth,
	kPetSkillTypeWind,
	kPetSkillTypeTime,
	kPetSkillTypeBombRow,
	kPetSkillTypeBombColumn,
	kPetSkillTypeBombCross
}
