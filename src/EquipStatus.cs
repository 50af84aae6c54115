// Blank = not owned
public enum EquipStatus
{
	kEquipStatusBlank,
	kEquipStatusEquip,
	kEquipStatusUnequip
}
