// Main or side quest
public enum QuestType
{
	kQuestTypeBlank,
	kQuestTypeMain,
	kQuestTypeSub
}
