// Popups queued after a quest is completed
public enum UnlockPopUpType
{
	kUnlockPopUpTypeSuit,
	kUnlockPopUpTypeSpirit,
	kUnlockPopUpTypeMount,
	kUnlockPopUpTypePet,
	kUnlockPopUpTypeRegion,
	kUnlockPopUpTypeQuest,
	kUnlockPopUpTypePromoCode
}
