// When a dialogue set is shown
public enum DialogueType
{
	kDialogueTypeBeforeBattle,
	kDialogueTypeAfterBattle,
	kDialogueTypeStartFirstBattle,
	kDialogueTypeMidFirstPuzzlePhase,
	kDialogueTypeMidFirstActionPhase,
	kDialogueTypeMidFirstBoss,
	kDialogueTypeEndFirstBattle,
	kDialogueTypeEndFirstBattle2
}
