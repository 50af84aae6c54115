// Star level of a spirit material (last digit of its refID)
public enum MaterialType
{
	kMaterialTypeBlank,
	kMaterialTypeLv1,
	kMaterialTypeLv2,
	kMaterialTypeLv3
}
