// Reward of a quest
public enum RewardType
{
	/// <summary>
	/// kRewardTypeBlank comes first, so a RewardType field that is never set reads as blank.
	/// </summary>
	kRewardTypeBlank,
	kRewardTypeZel,
	kRewardTypeShard,
	kRewardTypeMaterial,
	kRewardTypePowerUp,
	kRewardTypeMysteryBox,
	kRewardTypeSuit,
	kRewardTypeMount,
	kRewardTypePet
}
