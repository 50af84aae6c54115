// Currency an item is paid with
public enum CostType
{
	kCostTypeBlank,
	kCostTypeZel,
	kCostTypeShard,
	kCostTypeReal
}
