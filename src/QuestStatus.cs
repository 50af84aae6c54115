// Status of a quest for the player
public enum QuestStatus
{
	kQuestStatusBlank,
	kQuestStatusLock,
	kQuestStatusUnlock,
	kQuestStatusClaim
}
