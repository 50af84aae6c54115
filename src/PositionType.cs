// Positions of a speaker in a dialogue
public enum PositionType
{
	kPositionTypeBlank,
	kPositionTypeLeft,
	kPositionTypeLeft1,
	kPositionTypeLeft2,
	kPositionTypeRight1,
	kPositionTypeRight2
}
