// What a suit skill does
public enum SuitSkillEffectType
{
	kSuitSkillEffectTypeBlank,
	kSuitSkillEffectTypeGemAttack
}
