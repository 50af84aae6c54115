/*
 * ServerResponse.value holds one of these. Each list's field name is its table's key in the data,
 * since LitJson matches fields by name, and a table whose key is absent leaves its list at null,
 * so each list needs a null check before use.
 */
using System.Collections.Generic;

// The reference data: one list a table (read by LitJson)
public class ServerValue
{
	public List<ServerGameConstant> RefGameConstant;
	public List<ServerTip> RefTip;
	public List<ServerLevelUp> RefLevelUp;
	public List<ServerStoryDialogue> RefStoryDialogue;
	public List<ServerScene> RefScene;
	public List<ServerText> RefText;
	public List<ServerArea> RefArea;
	public List<ServerAreaQuest> RefAreaQuest;
	public List<ServerWave> RefWave;
	public List<ServerWaveBonus> RefWaveBonus;
	public List<ServerCreature> RefCreature;
	public List<ServerBossSkill> RefBossSkill;
	public List<ServerMaterial> RefMaterial;
	public List<ServerPowerUp> RefPowerUp;
	public List<ServerMallItem> RefItemMall;
	public List<ServerMysteryBox> RefMysteryBox;
	public List<ServerSpirit> RefSpirit;
	public List<ServerSuit> RefAvatarSuit;
	public List<ServerSuitSkill> RefSuitSkill;
	public List<ServerMount> RefMount;
	public List<ServerPet> RefPet;
}
