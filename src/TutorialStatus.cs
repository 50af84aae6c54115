// Stages of the tutorial, in order
public enum TutorialStatus
{
	kTutorialStatusBlank,
	kTutorialStatusStart,
	kTutorialStatusSpirit,
	kTutorialStatusMysteryBox,
	kTutorialStatusComplete
}
