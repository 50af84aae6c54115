// Tutorials shown the first time a boss effect hits
public enum TriggeredTutorialType
{
	TutorialBlind,
	TutorialBurn,
	TutorialDisable,
	TutorialFrozen,
	TutorialVine,
	TutorialRunningTask
}
