// What the loading screen leads to
public enum LoadingType
{
	kLoadingTypeBattle,
	kLoadingTypeCustomize,
	kLoadingTypeDialogueBeforeBattle,
	kLoadingTypeDialogueAfterBattle,
	kLoadingTypeResultVictory,
	kLoadingTypeResultDefeated
}
