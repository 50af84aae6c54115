// Status of an area (region) for the player
public enum AreaStatus
{
	kAreaStatusBlank,
	kAreaStatusLock,
	kAreaStatusLocked,
	kAreaStatusUnlock
}
