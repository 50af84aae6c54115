// Kind of area in the reference data
public enum AreaType
{
	kAreaTypeBlank,
	kAreaTypeNormal,
	kAreaTypeEvent
}
