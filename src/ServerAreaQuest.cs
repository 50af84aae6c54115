// A row of the reference data's RefAreaQuest table
public class ServerAreaQuest
{
	/// <summary>
	/// areaRefID ties each quest to a RefArea row. rewardType, areaQuestCategory and areaQuestType
	/// arrive as strings, while RewardType, QuestCategoryType and QuestType are enums, so each
	/// needs converting before use.
	/// </summary>
	public string areaRefID;
	public string areaQuestRefID;
	public string areaQuestName;
	public string areaQuestDescription;
	public string spiritRefID;
	public string unlockAreaQuestRefID;
	public string unlockAreaRefID;
	public string nextAreaQuestRefID;
	public string dialogueBeforeSetID;
	public string dialogueAfterSetID;
	public string rewardItemRefID;
	public string waveBonusID;
	public string hpMultiplier;
	public string percent;
	public string qty;
	public string rewardQty;
	public string duration;
	public string areaQuestOrder;
	public string unlockSpirit;
	public string rewardType;
	public string areaQuestCategory;
	public string areaQuestType;
}
