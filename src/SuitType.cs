// Default = the starter suit (refID 50000)
public enum SuitType
{
	kSuitTypeDefault,
	kSuitTypeNormal
}
