// Tabs of the item mall
public enum MallContentType
{
	MallContentTypeShard,
	MallContentTypeZel,
	MallContentTypeMana,
	MallContentTypeMysteryBox
}
