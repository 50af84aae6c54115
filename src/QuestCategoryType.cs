// What a quest asks for
public enum QuestCategoryType
{
	kQuestCategoryTypeBlank,
	kQuestCategoryTypeClear,
	kQuestCategoryTypeCombo,
	kQuestCategoryTypeAccuracy,
	kQuestCategoryTypeScore
}
