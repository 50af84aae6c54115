// Effects of a boss skill on the gems
public enum CreatureSkillEffectType
{
	kCreatureSkillEffectTypeBlank,
	kCreatureSkillEffectTypeFreeze,
	kCreatureSkillEffectTypeBurn,
	kCreatureSkillEffectTypeBlind,
	kCreatureSkillEffectTypeDisable,
	kCreatureSkillEffectTypeRoot
}
