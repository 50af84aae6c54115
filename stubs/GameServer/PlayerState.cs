// Stand-in data for the game's server (DarkEngineConnection.php): what the GameServer stand-in keeps of each
// player, saved as plain JSON in players.json of its data folder.
using System;
using System.Collections.Generic;

public class PlayerState
{
	public string playerID;
	public string socialID = "-1";
	public string deviceID = "";
	public string name;
	public string socialType = "GUEST";
	public string socialReward = "";
	public string language = "ENGLISH";
	public string tutorialStatus = "START";
	public string tutorialProgressStatus = "START_FIRST_BATTLE";
	public string triggeredTutorial = "0$0$0$0$0$0$0";
	public int zel;
	public int shard;
	public int mana;
	public int medal;
	public DateTime lastManaUpdateTime;

	//dynamic rows: areas and quests (status), spirits, suits, mounts, pets (level, equip status),
	//materials, power-ups, boxes (refID = box word) and creatures (quantity = kill count)
	public List<DynRow> areas = new List<DynRow>();
	public List<DynRow> quests = new List<DynRow>();
	public List<DynRow> spirits = new List<DynRow>();
	public List<DynRow> suits = new List<DynRow>();
	public List<DynRow> mounts = new List<DynRow>();
	public List<DynRow> pets = new List<DynRow>();
	public List<DynRow> materials = new List<DynRow>();
	public List<DynRow> powerUps = new List<DynRow>();
	public List<DynRow> boxes = new List<DynRow>();
	public List<DynRow> creatures = new List<DynRow>();
	public List<InboxRow> inbox = new List<InboxRow>();

	public int totalDaysLogin;
	public string lastLoginDate = "";
	public string promoCodeID = "";
	public string pinCode = "";

	public DynRow find(List<DynRow> aRows, string aRefId)
	{
		return aRows.Find(delegate(DynRow aRow) { return aRow.refID == aRefId; });
	}
}

public class DynRow
{
	public string id;
	public string refID;
	public string status;
	public int level;
	public int quantity;
	//quests only
	public float accuracy;
	public int maxCombo;
	public int maxHpLeft;
	public int dashCompleted;
	public int highScore;
}

//category COLLECT (a friend's mana gift), HELP (a friend's mana request) or SYSTEM (a reward);
//status NEW until claimed, a collected gift stays CLAIMED until it is sent back
public class InboxRow
{
	public string id;
	public string category;
	public string type;
	public string refID;
	public int qty;
	public string status = "NEW";
	public string senderName;
	public string senderSocialID;
	public string senderPlayerID;
	public string text;
}
