// Blank = the social connect reward is not claimed yet
public enum SocialRewardType
{
	kSocialRewardTypeBlank,
	kSocialRewardTypeClaim
}
