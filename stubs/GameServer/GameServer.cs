// Stand-in for the game's server (DarkEngineConnection.php on the game-server hosts, Game.getServerUrl) and for
// the publisher's sign-in address (Constants.URL_WELVONIX). A small HTTP server on 127.0.0.1 that the process
// reaches through http_proxy, so the game's URLs stay as written: it answers any host and path. It keeps its
// players in memory and in <data folder>/players.json, applies each NetworkController action to them and
// answers in the shapes the game's handlers read. Its reference data is Data/refdata.json beside this assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
	private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
	//error answers: errorMsg is a text refID of the reference data, errorCode its place here
	private static readonly string[] ERRORS = { "unknownPlayer", "notEnoughShard", "notEnoughZel", "notEnoughMana", "notEnoughStar",
		"notEnoughMaterial", "nothingToClaim", "noMysteryBox", "maxLevel", "alreadyOwned", "notOwned", "paymentFailed", "unknownAction", "notEnoughPowerUp" };
	private static readonly string[] BOX_TYPES = { "MYSTERY_BOX", "MYSTERY_BOX_2", "MYSTERY_BOX_3", "MYSTERY_BOX_EVENT" };
	//day 1..7 of the daily login: reward type and quantity
	private static readonly string[] DAILY_TYPES = { "ZEL", "MANA", "ZEL", "SHARD", "MANA", "ZEL", "SHARD" };
	private static readonly int[] DAILY_QTY = { 500, 2, 1000, 5, 5, 2000, 20 };
	//the other names on every leaderboard
	private static readonly string[] RIVAL_NAMES = { "LUNA", "KAITO", "MIRA" };
	private static readonly int[] RIVAL_SCORES = { 1400, 1000, 600 };
	private static readonly string[] RIVAL_SUITS = { "50010", "50020", "50000" };
	//a 1x1 picture for the announcement and mystery box images
	private static readonly byte[] PICTURE = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

	private string dataFolder;
	private JObject refData;
	private int nextID;
	private string clientVersion;
	private Dictionary<string, PlayerState> players;
	private TcpListener listener;
	private Random random = new Random();
	private object stateLock = new object();

	private class Refusal : Exception
	{
		public Refusal(string aTextRefId) : base(aTextRefId) { }
	}

	private class SavedState
	{
		public int nextID = 100001;
		//the version the store offers: one other than the game's makes it ask for the download
		public string clientVersion = "1.3.3";
		public Dictionary<string, PlayerState> players = new Dictionary<string, PlayerState>();
	}

	public GameServer(string aDataFolder)
	{
		dataFolder = aDataFolder;
		string folder = Path.GetDirectoryName(typeof(GameServer).Assembly.Location);
		refData = JObject.Parse(File.ReadAllText(Path.Combine(folder, "Data", "refdata.json")));

		SavedState saved = new SavedState();
		if(File.Exists(getPlayersFile())) {
			saved = JsonConvert.DeserializeObject<SavedState>(File.ReadAllText(getPlayersFile()));
		}
		nextID = saved.nextID;
		clientVersion = saved.clientVersion;
		players = saved.players;
	}

	//SERVER
	//----------------------------------------------------------------------------------------
	public void start()
	{
		listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Thread thread = new Thread(acceptLoop);
		thread.IsBackground = true;
		thread.Start();
	}

	public int getPort()
	{
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	public void stop()
	{
		listener.Stop();
	}

	public string getPlayersFile()
	{
		return Path.Combine(dataFolder, "players.json");
	}

	private void acceptLoop()
	{
		try {
			while(true) {
				TcpClient client = listener.AcceptTcpClient();
				Thread thread = new Thread(delegate() { serve(client); });
				thread.IsBackground = true;
				thread.Start();
			}
		} catch(SocketException) {
			//stopped
		} catch(ObjectDisposedException) {
		} catch(InvalidOperationException) {
			//stopped before the next accept
		}
	}

	//one connection: requests one after another (keep-alive) until the client closes it
	private void serve(TcpClient aClient)
	{
		try {
			using(aClient)
			using(NetworkStream stream = aClient.GetStream()) {
				BufferedStream input = new BufferedStream(stream);
				while(true) {
					string requestLine = readLine(input);
					if(string.IsNullOrEmpty(requestLine)) {
						return;
					}
					Dictionary<string, string> headers = new Dictionary<string, string>();
					string header;
					while((header = readLine(input)) != string.Empty && header != null) {
						int colon = header.IndexOf(':');
						headers[header.Substring(0, colon).Trim().ToLower()] = header.Substring(colon + 1).Trim();
					}
					byte[] body = readBody(input, headers);

					string[] parts = requestLine.Split(' ');
					if(parts[0] == "CONNECT") {
						//no tunnels: nothing leaves the machine
						write(stream, "502 Bad Gateway", "text/plain", new byte[0]);
						return;
					}
					string target = parts[1];
					Uri url = target.StartsWith("http") ? new Uri(target) : new Uri("http://" + headers["host"] + target);
					try {
						handle(stream, parts[0], url, body);
					} catch(Exception e) when(!(e is IOException)) {
						write(stream, "500 Internal Server Error", "text/plain", Encoding.UTF8.GetBytes(e.ToString()));
					}
				}
			}
		} catch(IOException) {
			//the client went away
		}
	}

	private static string readLine(Stream aStream)
	{
		StringBuilder line = new StringBuilder();
		int b;
		while((b = aStream.ReadByte()) != -1) {
			if(b == '\n') {
				return line.ToString().TrimEnd('\r');
			}
			line.Append((char)b);
		}
		return line.Length > 0 ? line.ToString() : null;
	}

	private static byte[] readBody(Stream aStream, Dictionary<string, string> aHeaders)
	{
		// Only a body sized by Content-Length is read here. A body sent with the chunked transfer
		// coding that HTTP/1.1 allows is not decoded, and its bytes stay on the stream.
		int length = aHeaders.ContainsKey("content-length") ? int.Parse(aHeaders["content-length"]) : 0;
		byte[] body = new byte[length];
		int read = 0;
		while(read < length) {
			int n = aStream.Read(body, read, length - read);
			if(n == 0) {
				throw new IOException("body cut short");
			}
			read += n;
		}
		return body;
	}

	private static void write(Stream aStream, string aStatus, string aContentType, byte[] aBody)
	{
		string head = "HTTP/1.1 " + aStatus + "\r\nContent-Type: " + aContentType + "\r\nContent-Length: " + aBody.Length + "\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		aStream.Write(headBytes, 0, headBytes.Length);
		aStream.Write(aBody, 0, aBody.Length);
		aStream.Flush();
	}

	//the urlencoded form of the body (WWWForm) and the query's fields
	private static Dictionary<string, string> readForm(Uri aUrl, byte[] aBody)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		addPairs(form, Encoding.UTF8.GetString(aBody));
		addPairs(form, aUrl.Query.TrimStart('?'));
		return form;
	}

	private static void addPairs(Dictionary<string, string> aForm, string aText)
	{
		foreach(string pair in aText.Split('&')) {
			if(pair == string.Empty) {
				continue;
			}
			string[] keyValue = pair.Split(new char[] { '=' }, 2);
			string key = Uri.UnescapeDataString(keyValue[0].Replace('+', ' '));
			if(!aForm.ContainsKey(key)) {
				aForm[key] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1].Replace('+', ' ')) : string.Empty;
			}
		}
	}

	private void handle(Stream aStream, string aMethod, Uri aUrl, byte[] aBody)
	{
		Dictionary<string, string> form = readForm(aUrl, aBody);
		JObject answer;
		if(aUrl.AbsolutePath.EndsWith("/gamification/auth/register/standard")) {
			answer = signIn(form);
		} else if(form.ContainsKey("action")) {
			answer = act(form["action"], form.ContainsKey("playerID") ? form["playerID"] : string.Empty,
				form.ContainsKey("data") && form["data"] != string.Empty ? JObject.Parse(form["data"]) : new JObject(), aUrl);
		} else if(aMethod == "GET" && aUrl.AbsolutePath.EndsWith(".png")) {
			write(aStream, "200 OK", "image/png", PICTURE);
			return;
		} else {
			write(aStream, "404 Not Found", "text/plain", new byte[0]);
			return;
		}
		write(aStream, "200 OK", "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToString(Formatting.None)));
	}

	//ANSWERS
	//----------------------------------------------------------------------------------------
	private static JObject success(JObject aValue)
	{
		return new JObject { { "success", true }, { "errorCode", 0 }, { "errorMsg", "" }, { "value", aValue } };
	}

	//the publisher's sign-up: an id and a token for whatever was posted, which it echoes
	private JObject signIn(Dictionary<string, string> aForm)
	{
		JObject value = new JObject();
		foreach(KeyValuePair<string, string> pair in aForm) {
			value[pair.Key] = pair.Value;
		}
		lock(stateLock) {
			value["userID"] = "W" + random.Next(100000, 999999);
			value["token"] = Guid.NewGuid().ToString("N");
		}
		return success(value);
	}

	private JObject act(string aAction, string aPlayerId, JObject aData, Uri aUrl)
	{
		lock(stateLock) {
			try {
				JObject value = perform(aAction, aPlayerId, aData, aUrl);
				if(value == null) {
					//the reference data is the whole answer's value as it stands
					return success(refData);
				}
				save();
				return success(value);
			} catch(Refusal refusal) {
				return new JObject { { "success", false }, { "errorCode", Array.IndexOf(ERRORS, refusal.Message) + 1 },
					{ "errorMsg", refusal.Message }, { "value", new JObject() } };
			}
		}
	}

	private void save()
	{
		SavedState saved = new SavedState();
		saved.nextID = nextID;
		saved.clientVersion = clientVersion;
		saved.players = players;
		Directory.CreateDirectory(dataFolder);
		File.WriteAllText(getPlayersFile(), JsonConvert.SerializeObject(saved, Formatting.Indented));
	}

	private JObject perform(string aAction, string aPlayerId, JObject aData, Uri aUrl)
	{
		switch(aAction) {
		case "sendCreateNoFB":
			return new JObject { { "Player", playerJson(createPlayer(str(aData, "name"), "-1", str(aData, "language"))) } };
		case "sendCreateWithFB":
			return createWithFacebook(aPlayerId, aData);
		case "sendToWELVONIX":
			return createWithPublisher(aPlayerId, aData);
		case "getRefURL":
			return new JObject { { "refDataVersion", "1" }, { "clientVersion", clientVersion },
				{ "refDataURL", aUrl.GetLeftPart(UriPartial.Path) + "?action=getRefData" } };
		case "getRefData":
			return null;
		}

		if(!players.ContainsKey(aPlayerId)) {
			throw new Refusal("unknownPlayer");
		}
		PlayerState player = players[aPlayerId];
		regenerateMana(player);
		string site = aUrl.GetLeftPart(UriPartial.Authority);

		switch(aAction) {
		case "getAllPlayerInfo":
			return allTables(player);
		case "sendManaRegenReq":
			return manaRegen(player);
		case "sendNotificationReq":
		case "sendPlayerStatsNotificationReq":
			bool unread = player.inbox.Exists(delegate(InboxRow aRow) { return aRow.status == "NEW" && aRow.qty > 0; });
			return new JObject { { "NotificationList", new JArray(new JObject { { "type", "INBOX" }, { "status", unread ? "NEW" : "READ" } }) } };
		case "sendGetWebViewLinks":
			return new JObject { { "webLinkList", new JArray(
				new JObject { { "URL", site + "/images/announcement1.png" }, { "redirectPath", "http://www.publisher.example/spirithorizon/news" }, { "buttonText", "Read more" } },
				new JObject { { "URL", site + "/images/announcement2.png" }, { "redirectPath", "" }, { "buttonText", "" } }) } };
		case "getMysteryBoxInfoLink":
			return new JObject { { "MysteryBoxLink", new JObject { { "URL", site + "/images/" + str(aData, "boxType") + ".png" } } } };
		case "getPromoCodeIAH":
			if(player.promoCodeID == string.Empty) {
				player.promoCodeID = "SH" + player.playerID + random.Next(1000, 9999);
				player.pinCode = random.Next(1000, 9999).ToString();
			}
			return new JObject { { "promoCodeID", player.promoCodeID }, { "pinCode", player.pinCode } };
		case "getDailyLoginInfo":
			return dailyLogin(player);
		case "updateTutorial":
			if(str(aData, "field") == "triggeredTutorial") {
				player.triggeredTutorial = str(aData, "value");
			}
			return new JObject();
		case "updateDoneTutorial":
			player.tutorialStatus = str(aData, "tutorialStatus");
			player.tutorialProgressStatus = player.tutorialStatus == "START" ? "START_FIRST_BATTLE" : player.tutorialStatus;
			return new JObject();
		case "defeatLog":
		case "sendInviteFriends":
			return new JObject();
		case "sendRequestFriend":
			return requestFriends(player, aData);
		case "sendDownloadInbox":
			return inboxLists(player);
		case "sendClaimInboxOne":
			return claimInboxOne(player, str(aData, "inboxID"), str(aData, "category"));
		case "sendClaimInboxAll":
			return claimInboxAll(player, str(aData, "category"), aData["ids"] == null ? new List<string>() : aData["ids"].ToObject<List<string>>());
		case "useManaAndPowerUp":
			return useManaAndPowerUp(player, aData["powerUps"] == null ? new List<string>() : aData["powerUps"].ToObject<List<string>>(), (int?)aData["retry"] ?? 0);
		case "completeQuest":
			return completeQuest(player, aData);
		case "unlockArea":
			return unlockArea(player, str(aData, "areaRefID"));
		case "buyPowerUp":
			return buyPowerUp(player, str(aData, "powerUpRefID"));
		case "equipSpirit":
			return equipSpirit(player, str(aData, "spiritID"));
		case "upgradeSpirit":
			return upgradeSpirit(player, str(aData, "spiritID"), aData["materials"] as JObject ?? new JObject());
		case "buySuit":
			return buySuit(player, str(aData, "suitRefID"));
		case "upgradeSuit":
			return upgradeSuit(player, str(aData, "suitID"));
		case "equipSuit":
			return equip(player, player.suits, str(aData, "suitID"), "AvatarSuit");
		case "buyMount":
			return buyThing(player, player.mounts, "RefMount", "mountRefID", str(aData, "mountRefID"), "mountCost", "mountCostType", "Mount");
		case "equipMount":
			return equip(player, player.mounts, str(aData, "mountID"), "Mount");
		case "buyPet":
			return buyThing(player, player.pets, "RefPet", "petRefID", str(aData, "petRefID"), "petCost", "petCostType", "Pet");
		case "equipPet":
			return equip(player, player.pets, str(aData, "petID"), "Pet");
		case "buyItem":
			return buyItem(player, str(aData, "itemMallRefID"), str(aData, "receipt"));
		case "openMysteryBox":
			return openMysteryBox(player, str(aData, "boxType"), false);
		case "openMultipleMysteryBox":
			return openMysteryBox(player, str(aData, "boxType"), true);
		}
		throw new Refusal("unknownAction");
	}

	//REFERENCE DATA
	//----------------------------------------------------------------------------------------
	private IEnumerable<JObject> table(string aTable)
	{
		return ((JArray)refData[aTable]).Cast<JObject>();
	}

	private JObject refRow(string aTable, string aKey, string aValue)
	{
		return table(aTable).FirstOrDefault(delegate(JObject aRow) { return (string)aRow[aKey] == aValue; });
	}

	private static int num(JObject aRow, string aKey)
	{
		return int.Parse((string)aRow[aKey]);
	}

	private int constant(string aKey)
	{
		return num(refRow("RefGameConstant", "lookUpKey", aKey), "value");
	}

	private static string str(JObject aData, string aKey)
	{
		return aData[aKey] == null ? string.Empty : aData[aKey].ToString();
	}

	private string newId()
	{
		return (nextID++).ToString();
	}

	private static string date(DateTime aTime)
	{
		return aTime.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
	}

	//PLAYER
	//----------------------------------------------------------------------------------------
	//a new player: some currency, the four starting spirits and the default suit and mount equipped, area 1-1
	//open with its main quest, the other regions' first areas shown locked, and a filled inbox
	private PlayerState createPlayer(string aName, string aSocialId, string aLanguage)
	{
		PlayerState player = new PlayerState();
		player.playerID = newId();
		player.name = aName;
		player.socialID = aSocialId;
		if(aLanguage != string.Empty) {
			player.language = aLanguage;
		}
		player.zel = 1000;
		player.shard = 50;
		player.mana = constant("MANA_DEFAULT");
		player.lastManaUpdateTime = DateTime.Now;

		foreach(JObject area in table("RefArea")) {
			int refId = num(area, "areaRefID");
			string status = refId == 1001 ? "UNLOCK" : refId % 1000 == 1 ? "LOCK" : "LOCKED";
			player.areas.Add(new DynRow { id = newId(), refID = refId.ToString(), status = status });
			foreach(JObject quest in table("RefAreaQuest").Where(delegate(JObject aQuest) { return num(aQuest, "areaRefID") == refId; })) {
				bool open = (string)area["areaType"] == "EVENT" || (status == "UNLOCK" && num(quest, "areaQuestOrder") == 1);
				player.quests.Add(new DynRow { id = newId(), refID = (string)quest["areaQuestRefID"], status = open ? "UNLOCK" : "LOCK" });
			}
		}
		foreach(string spirit in new string[] { "1001", "2001", "3001", "4001" }) {
			player.spirits.Add(new DynRow { id = newId(), refID = spirit, level = 1, status = "EQUIP" });
		}
		player.suits.Add(new DynRow { id = newId(), refID = "50000", level = 1, status = "EQUIP" });
		player.mounts.Add(new DynRow { id = newId(), refID = "1000", level = 1, status = "EQUIP" });
		foreach(JObject material in table("RefMaterial")) {
			string refId = (string)material["materialRefID"];
			player.materials.Add(new DynRow { refID = refId, quantity = refId == "101" ? 1 : 0 });
		}
		foreach(JObject powerUp in table("RefPowerUp")) {
			string refId = (string)powerUp["powerUpRefID"];
			player.powerUps.Add(new DynRow { refID = refId, quantity = refId == "201" ? 1 : 0 });
		}
		foreach(string boxType in BOX_TYPES) {
			player.boxes.Add(new DynRow { id = newId(), refID = boxType, quantity = boxType == "MYSTERY_BOX" ? 1 : 0 });
		}
		foreach(JObject creature in table("RefCreature")) {
			player.creatures.Add(new DynRow { refID = (string)creature["creatureRefID"] });
		}

		addFriendMessage(player, "COLLECT", "LUNA", "100000000000001", 1, "LUNA sent you 1 mana!");
		addFriendMessage(player, "COLLECT", "KAITO", "100000000000002", 2, "KAITO sent you 2 mana!");
		addFriendMessage(player, "HELP", "MIRA", "100000000000003", 1, "MIRA needs mana! Send 1 mana to help.");
		addFriendMessage(player, "HELP", "LUNA", "100000000000001", 1, "LUNA needs mana! Send 1 mana to help.");
		addSystemMessage(player, "MANA", "", 2, "Welcome gift: 2 mana.");
		addSystemMessage(player, "SHARD", "", 10, "Welcome gift: 10 shards.");
		addSystemMessage(player, "ZEL", "", 500, "Welcome gift: 500 zel.");
		addSystemMessage(player, "MYSTERY_BOX", "", 1, "Welcome gift: a mystery box.");
		addSystemMessage(player, "POWERUP", "201", 2, "Welcome gift: 2 bombs.");
		addSystemMessage(player, "MATERIAL", "102", 2, "Welcome gift: 2 flame crystals.");
		addSystemMessage(player, "AVATAR_SUIT", "50040", 1, "Welcome gift: the Storm Cloak.");
		addSystemMessage(player, "MOUNT", "1001", 1, "Welcome gift: the Flame Steed.");
		addSystemMessage(player, "PET", "6001", 1, "Welcome gift: the Ember Fox.");
		addSystemMessage(player, "", "", 0, "Welcome to Spirit Horizon!");

		players[player.playerID] = player;
		return player;
	}

	private void addFriendMessage(PlayerState aPlayer, string aCategory, string aSender, string aSenderSocialId, int aQty, string aText)
	{
		aPlayer.inbox.Add(new InboxRow { id = newId(), category = aCategory, type = "MANA", qty = aQty, senderName = aSender,
			senderSocialID = aSenderSocialId, senderPlayerID = "0", text = aText });
	}

	private void addSystemMessage(PlayerState aPlayer, string aType, string aRefId, int aQty, string aText)
	{
		aPlayer.inbox.Add(new InboxRow { id = newId(), category = "SYSTEM", type = aType, refID = aRefId, qty = aQty, senderName = "Wickham",
			senderSocialID = "0", senderPlayerID = "0", text = aText });
	}

	//a Facebook sign-up: links the calling player, answers an existing one, or creates a new player
	private JObject createWithFacebook(string aPlayerId, JObject aData)
	{
		string socialId = aData["socialID"] != null ? str(aData, "socialID") : str(aData, "id");
		foreach(PlayerState other in players.Values) {
			if(other.socialID == socialId && other.playerID != aPlayerId) {
				return new JObject { { "Player", playerJson(other) }, { "existing", true } };
			}
		}
		PlayerState player = players.ContainsKey(aPlayerId) ? players[aPlayerId] : createPlayer(str(aData, "name"), socialId, string.Empty);
		player.socialID = socialId;
		player.socialType = "FACEBOOK";
		JObject value = new JObject { { "existing", false } };
		if(player.socialReward != "CLAIM") {
			player.socialReward = "CLAIM";
			player.shard += 200;
			value["socialReward"] = new JObject { { "shard", "200" } };
		}
		value["Player"] = playerJson(player);
		return value;
	}

	//the publisher's answer handed on by the game: the calling player, or a new one named after it
	private JObject createWithPublisher(string aPlayerId, JObject aData)
	{
		if(players.ContainsKey(aPlayerId)) {
			return new JObject { { "Player", playerJson(players[aPlayerId]) } };
		}
		JObject publisher = JObject.Parse(str(aData, "publisherResult"));
		JObject result = publisher["value"] as JObject ?? publisher;
		string name = str(result, "name") != string.Empty ? str(result, "name") : str(result, "username") != string.Empty ? str(result, "username") : "PLAYER";
		return new JObject { { "Player", playerJson(createPlayer(name, "-1", str(result, "language"))) } };
	}

	private JObject playerJson(PlayerState aPlayer)
	{
		return new JObject {
			{ "playerID", aPlayer.playerID }, { "socialID", aPlayer.socialID }, { "deviceID", aPlayer.deviceID },
			{ "zel", aPlayer.zel }, { "shard", aPlayer.shard }, { "mana", aPlayer.mana }, { "medal", aPlayer.medal },
			{ "lastManaUpdateTime", date(aPlayer.lastManaUpdateTime) }, { "serverTime", date(DateTime.Now) },
			{ "name", aPlayer.name }, { "socialType", aPlayer.socialType }, { "socialReward", aPlayer.socialReward },
			{ "language", aPlayer.language }, { "tutorialStatus", aPlayer.tutorialStatus },
			{ "tutorialProgressStatus", aPlayer.tutorialProgressStatus }, { "triggeredTutorial", aPlayer.triggeredTutorial } };
	}

	//every table of the player, as getAllPlayerInfo answers it (the others answer the same tables)
	private JObject allTables(PlayerState aPlayer)
	{
		JObject value = new JObject { { "Player", playerJson(aPlayer) } };
		value["Area"] = new JArray(aPlayer.areas.Select(delegate(DynRow aRow) {
			return new JObject { { "areaID", aRow.id }, { "areaRefID", aRow.refID }, { "status", aRow.status } }; }));
		value["AreaQuest"] = new JArray(aPlayer.quests.Select(delegate(DynRow aRow) {
			return new JObject { { "areaQuestID", aRow.id }, { "areaQuestRefID", aRow.refID }, { "status", aRow.status },
				{ "accuracy", aRow.accuracy.ToString("0.0", CultureInfo.InvariantCulture) }, { "maxHpLeft", aRow.maxHpLeft },
				{ "maxCombo", aRow.maxCombo }, { "dashCompleted", aRow.dashCompleted } }; }));
		value["Spirit"] = new JArray(aPlayer.spirits.Select(spiritJson));
		value["Material"] = new JArray(aPlayer.materials.Select(materialJson));
		value["PowerUp"] = new JArray(aPlayer.powerUps.Select(powerUpJson));
		value["MysteryBox"] = new JArray(aPlayer.boxes.Select(boxJson));
		value["Creature"] = new JArray(aPlayer.creatures.Select(delegate(DynRow aRow) {
			return new JObject { { "creatureRefID", aRow.refID }, { "killCount", aRow.quantity } }; }));
		value["AvatarSuit"] = new JArray(aPlayer.suits.Select(suitJson));
		value["Mount"] = new JArray(aPlayer.mounts.Select(mountJson));
		value["Pet"] = new JArray(aPlayer.pets.Select(petJson));
		return value;
	}

	private static JObject spiritJson(DynRow aRow)
	{
		return new JObject { { "spiritID", aRow.id }, { "spiritRefID", aRow.refID }, { "level", aRow.level }, { "equipStatus", aRow.status } };
	}

	private static JObject materialJson(DynRow aRow)
	{
		return new JObject { { "materialRefID", aRow.refID }, { "quantity", aRow.quantity } };
	}

	private static JObject powerUpJson(DynRow aRow)
	{
		return new JObject { { "powerUpRefID", aRow.refID }, { "quantity", aRow.quantity } };
	}

	private static JObject boxJson(DynRow aRow)
	{
		return new JObject { { "mysteryBoxID", aRow.id }, { "boxType", aRow.refID }, { "quantity", aRow.quantity } };
	}

	//suits, mounts and pets are read with LitJson into string fields
	private static JObject suitJson(DynRow aRow)
	{
		return new JObject { { "avatarSuitID", aRow.id }, { "avatarSuitRefID", aRow.refID }, { "level", aRow.level.ToString() }, { "equipStatus", aRow.status } };
	}

	private static JObject mountJson(DynRow aRow)
	{
		return new JObject { { "mountID", aRow.id }, { "mountRefID", aRow.refID }, { "equipStatus", aRow.status } };
	}

	private static JObject petJson(DynRow aRow)
	{
		return new JObject { { "petID", aRow.id }, { "petRefID", aRow.refID }, { "equipStatus", aRow.status } };
	}

	//CURRENCY AND MANA
	//----------------------------------------------------------------------------------------
	//pays aCost in a cost word (ZEL or SHARD), or refuses
	private static void pay(PlayerState aPlayer, string aCostType, int aCost)
	{
		if(aCostType == "SHARD") {
			if(aPlayer.shard < aCost) {
				throw new Refusal("notEnoughShard");
			}
			aPlayer.shard -= aCost;
		} else {
			if(aPlayer.zel < aCost) {
				throw new Refusal("notEnoughZel");
			}
			aPlayer.zel -= aCost;
		}
	}

	//one mana each MANA_REGEN minutes up to MANA_DEFAULT, counted from lastManaUpdateTime (as the client counts)
	private void regenerateMana(PlayerState aPlayer)
	{
		int full = constant("MANA_DEFAULT");
		TimeSpan interval = TimeSpan.FromMinutes(constant("MANA_REGEN"));
		DateTime now = DateTime.Now;
		if(aPlayer.mana >= full) {
			aPlayer.lastManaUpdateTime = now;
			return;
		}
		int gained = (int)((now - aPlayer.lastManaUpdateTime).Ticks / interval.Ticks);
		if(gained > 0) {
			aPlayer.mana = Math.Min(full, aPlayer.mana + gained);
			aPlayer.lastManaUpdateTime = aPlayer.mana >= full ? now : aPlayer.lastManaUpdateTime + TimeSpan.FromTicks(interval.Ticks * gained);
		}
	}

	private void addMana(PlayerState aPlayer, int aMana)
	{
		aPlayer.mana = Math.Min(constant("MANA_MAX"), aPlayer.mana + aMana);
	}

	//the time the mana will be full, for the client's local notification
	private JObject manaRegen(PlayerState aPlayer)
	{
		JObject value = new JObject { { "Player", playerJson(aPlayer) } };
		int missing = constant("MANA_DEFAULT") - aPlayer.mana;
		if(missing > 0) {
			value["LocalNotification"] = date(aPlayer.lastManaUpdateTime.AddMinutes(missing * constant("MANA_REGEN")));
		}
		return value;
	}

	//DAILY LOGIN
	//----------------------------------------------------------------------------------------
	//the first call of a day counts the day and gives its reward; the week starts again after day 7
	private JObject dailyLogin(PlayerState aPlayer)
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		bool newDay = aPlayer.lastLoginDate != today;
		if(newDay) {
			aPlayer.totalDaysLogin++;
			aPlayer.lastLoginDate = today;
		}
		int day = (aPlayer.totalDaysLogin - 1) % 7;
		if(newDay) {
			addCurrency(aPlayer, DAILY_TYPES[day], DAILY_QTY[day]);
		}
		JObject login = new JObject { { "playerID", aPlayer.playerID }, { "totalDaysLogin", aPlayer.totalDaysLogin },
			{ "lastLoginDate", aPlayer.lastLoginDate }, { "socialID", aPlayer.socialID } };
		for(int i = 0; i < 7; i++) {
			string status = i < day ? "CLAIMED" : i > day ? "" : newDay ? "NEW" : "CLAIMED";
			login["day" + (i + 1)] = new JObject { { "dailyLoginRefID", i + 1 }, { "dailyLoginRewardType", DAILY_TYPES[i] },
				{ "dailyRewardQty", DAILY_QTY[i] }, { "itemMallRefID", 0 },
				{ "expectedLoginDate", DateTime.Now.Date.AddDays(i - day).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) },
				{ "status", status }, { "dailyLoginText", "Day " + (i + 1) + ": " + DAILY_QTY[i] + " " + DAILY_TYPES[i].ToLower() } };
		}
		return new JObject { { "DailyLogin", login }, { "Player", playerJson(aPlayer) } };
	}

	private void addCurrency(PlayerState aPlayer, string aType, int aQty)
	{
		switch(aType) {
		case "ZEL":
			aPlayer.zel += aQty;
			break;
		case "SHARD":
			aPlayer.shard += aQty;
			break;
		case "MANA":
			addMana(aPlayer, aQty);
			break;
		case "MEDAL":
			aPlayer.medal += aQty;
			break;
		}
	}

	//INBOX
	//----------------------------------------------------------------------------------------
	private JObject inboxJson(PlayerState aPlayer, InboxRow aRow)
	{
		string idKey = aRow.category == "COLLECT" ? "inboxFriendGiftID" : aRow.category == "HELP" ? "inboxFriendRequestID" : "inboxSystemID";
		return new JObject { { idKey, aRow.id }, { "senderSocialID", aRow.senderSocialID }, { "senderPlayerID", aRow.senderPlayerID },
			{ "senderName", aRow.senderName }, { "receiverSocialID", aPlayer.socialID }, { "receiverPlayerID", aPlayer.playerID },
			{ "receiverName", aPlayer.name }, { "type", aRow.type }, { "qty", aRow.qty }, { "status", aRow.status },
			{ "text", aRow.text }, { "giftType", aRow.type } };
	}

	private JObject inboxLists(PlayerState aPlayer)
	{
		JObject value = new JObject();
		string[] categories = { "COLLECT", "HELP", "SYSTEM" };
		string[] names = { "InboxFriendGift", "InboxFriendRequest", "InboxSystem" };
		for(int i = 0; i < 3; i++) {
			string category = categories[i];
			List<InboxRow> rows = aPlayer.inbox.FindAll(delegate(InboxRow aRow) { return aRow.category == category && aRow.status == "NEW"; });
			value[names[i] + "Count"] = rows.Count;
			value[names[i] + "List"] = new JArray(rows.Select(delegate(InboxRow aRow) { return inboxJson(aPlayer, aRow); }));
		}
		return value;
	}

	private JObject claimInboxOne(PlayerState aPlayer, string aInboxId, string aCategory)
	{
		string category = aCategory == "SENDBACK" ? "COLLECT" : aCategory;
		InboxRow row = aPlayer.inbox.Find(delegate(InboxRow aRow) {
			return aRow.id == aInboxId && aRow.category == category && (aRow.status == "NEW" || aCategory == "SENDBACK"); });
		if(row == null || (aCategory == "SYSTEM" && row.qty <= 0)) {
			throw new Refusal("nothingToClaim");
		}
		JObject value = new JObject { { "Inbox", new JObject { { "type", row.type }, { "qty", row.qty } } }, { "qty", row.qty } };
		switch(aCategory) {
		case "COLLECT":
			addMana(aPlayer, row.qty);
			row.status = "CLAIMED";
			break;
		case "SENDBACK":
			aPlayer.inbox.Remove(row);
			break;
		case "HELP":
			//helping a friend gives the helper MANA_REQUEST mana, as the client counts it
			addMana(aPlayer, constant("MANA_REQUEST"));
			aPlayer.inbox.Remove(row);
			break;
		case "SYSTEM":
			giveSystemReward(aPlayer, row, value);
			aPlayer.inbox.Remove(row);
			break;
		}
		value["Player"] = playerJson(aPlayer);
		return value;
	}

	private void giveSystemReward(PlayerState aPlayer, InboxRow aRow, JObject aValue)
	{
		switch(aRow.type) {
		case "MYSTERY_BOX":
		case "MYSTERY_BOX_2":
		case "MYSTERY_BOX_3":
			DynRow box = aPlayer.find(aPlayer.boxes, aRow.type);
			box.quantity += aRow.qty;
			aValue["MysteryBox"] = boxJson(box);
			break;
		case "POWERUP":
			DynRow powerUp = aPlayer.find(aPlayer.powerUps, aRow.refID);
			powerUp.quantity += aRow.qty;
			aValue["PowerUp"] = powerUpJson(powerUp);
			break;
		case "MATERIAL":
			DynRow material = aPlayer.find(aPlayer.materials, aRow.refID);
			material.quantity += aRow.qty;
			aValue["Material"] = materialJson(material);
			break;
		case "AVATAR_SUIT":
			aValue["AvatarSuit"] = suitJson(own(aPlayer.suits, aRow.refID));
			break;
		case "MOUNT":
			aValue["Mount"] = mountJson(own(aPlayer.mounts, aRow.refID));
			break;
		case "PET":
			aValue["Pet"] = petJson(own(aPlayer.pets, aRow.refID));
			break;
		default:
			addCurrency(aPlayer, aRow.type, aRow.qty);
			break;
		}
	}

	//claim all of the COLLECT or HELP tab: the listed rows go, their mana is added
	private JObject claimInboxAll(PlayerState aPlayer, string aCategory, List<string> aIds)
	{
		List<InboxRow> rows = aPlayer.inbox.FindAll(delegate(InboxRow aRow) {
			return aRow.category == aCategory && aRow.category != "SYSTEM" && aRow.status == "NEW" && aIds.Contains(aRow.id); });
		if(rows.Count == 0) {
			throw new Refusal("nothingToClaim");
		}
		int qty = 0;
		foreach(InboxRow row in rows) {
			qty += row.qty;
			aPlayer.inbox.Remove(row);
		}
		addMana(aPlayer, aCategory == "COLLECT" ? qty : constant("MANA_REQUEST") * rows.Count);
		return new JObject { { "Inbox", new JObject { { "type", "MANA" }, { "qty", qty } } }, { "Player", playerJson(aPlayer) } };
	}

	//a mana request reaches the asked friends who play here
	private JObject requestFriends(PlayerState aPlayer, JObject aData)
	{
		List<string> friends = aData["friendIDs"] == null ? new List<string>() : aData["friendIDs"].ToObject<List<string>>();
		foreach(PlayerState other in players.Values) {
			if(friends.Contains(other.socialID) && other != aPlayer) {
				other.inbox.Add(new InboxRow { id = newId(), category = "HELP", type = "MANA", qty = constant("MANA_REQUEST"),
					senderName = aPlayer.name, senderSocialID = aPlayer.socialID, senderPlayerID = aPlayer.playerID,
					text = aPlayer.name + " needs mana! Send " + constant("MANA_REQUEST") + " mana to help." });
			}
		}
		return new JObject();
	}

	//BATTLE
	//----------------------------------------------------------------------------------------
	//a battle costs one mana and one of each chosen power-up the player owns; the n-th retry in a row of a lost
	//battle with power-ups costs RETRY_BOMB_n of each instead of the mana
	private JObject useManaAndPowerUp(PlayerState aPlayer, List<string> aPowerUps, int aRetry)
	{
		JObject price = refRow("RefGameConstant", "lookUpKey", "RETRY_BOMB_" + aRetry);
		bool payWithPowerUps = aRetry > 0 && aPowerUps.Count > 0;
		if(!payWithPowerUps && aPlayer.mana < 1) {
			throw new Refusal("notEnoughMana");
		}
		foreach(string refId in aPowerUps) {
			DynRow powerUp = aPlayer.find(aPlayer.powerUps, refId);
			int cost = payWithPowerUps ? (price == null ? int.MaxValue : num(price, "value")) : 1;
			if(payWithPowerUps && powerUp.quantity < cost) {
				throw new Refusal("notEnoughPowerUp");
			}
			powerUp.quantity = Math.Max(0, powerUp.quantity - cost);
		}
		if(!payWithPowerUps) {
			aPlayer.mana--;
		}
		return new JObject { { "Player", playerJson(aPlayer) }, { "PowerUp", new JArray(aPlayer.powerUps.Select(powerUpJson)) } };
	}

	//a won battle: its zel and boxes, the quest's best results and leaderboard; the first clear also claims
	//the quest (star), gives its reward and opens the quests and area it names
	private JObject completeQuest(PlayerState aPlayer, JObject aData)
	{
		string questId = str(aData, "areaQuestID");
		DynRow quest = aPlayer.quests.Find(delegate(DynRow aRow) { return aRow.id == questId; }) ?? aPlayer.find(aPlayer.quests, questId);
		if(quest == null) {
			throw new Refusal("notOwned");
		}
		JObject refQuest = refRow("RefAreaQuest", "areaQuestRefID", quest.refID);
		int score = (int)aData["score"];

		aPlayer.zel += (int)aData["battleZel"];
		foreach(JToken boxType in aData["mysteryBoxTypes"] ?? new JArray()) {
			DynRow box = aPlayer.find(aPlayer.boxes, (string)boxType);
			if(box != null) {
				box.quantity++;
			}
		}
		foreach(JObject wave in table("RefWave").Where(delegate(JObject aWave) { return (string)aWave["areaRefID"] == (string)refQuest["areaRefID"]; })) {
			aPlayer.find(aPlayer.creatures, (string)wave["creatureRefID"]).quantity += num(wave, "spawnCount");
		}
		quest.maxCombo = Math.Max(quest.maxCombo, (int)aData["maxCombo"]);
		quest.accuracy = Math.Max(quest.accuracy, (float)aData["accuracy"]);

		JArray rewards = new JArray();
		bool firstClear = quest.status != "CLAIM";
		if(firstClear) {
			quest.status = "CLAIM";
			rewards.Add(reward("QUEST", quest.refID));
			giveQuestReward(aPlayer, refQuest, rewards);
			unlockQuest(aPlayer, (string)refQuest["unlockAreaQuestRefID"]);
			unlockQuest(aPlayer, (string)refQuest["nextAreaQuestRefID"]);
			DynRow area = aPlayer.find(aPlayer.areas, (string)refQuest["unlockAreaRefID"]);
			if(area != null && (area.status == "LOCKED" || (area.status == "LOCK" && unlockPrice(aPlayer, area.refID) == 0))) {
				openArea(aPlayer, area);
				if(int.Parse(area.refID) % 1000 == 1) {
					rewards.Add(reward("REGION", area.refID));
				}
			}
		}

		JArray leaderBoard = leaderBoardJson(aPlayer, quest, score);
		JObject value = allTables(aPlayer);
		value["Reward"] = rewards;
		value["LeaderBoard"] = leaderBoard;
		value["claimReward"] = firstClear;
		return value;
	}

	private static JObject reward(string aType, string aRefId)
	{
		return new JObject { { "type", aType }, { "refID", aRefId } };
	}

	private void giveQuestReward(PlayerState aPlayer, JObject aQuest, JArray aRewards)
	{
		string refId = (string)aQuest["rewardItemRefID"];
		int qty = num(aQuest, "rewardQty");
		switch((string)aQuest["rewardType"]) {
		case "MATERIAL":
			aPlayer.find(aPlayer.materials, refId).quantity += qty;
			break;
		case "POWERUP":
			aPlayer.find(aPlayer.powerUps, refId).quantity += qty;
			break;
		case "MYSTERY_BOX":
			aPlayer.find(aPlayer.boxes, refId).quantity += qty;
			break;
		case "SUIT":
			own(aPlayer.suits, refId);
			aRewards.Add(reward("SUIT", refId));
			break;
		case "MOUNT":
			own(aPlayer.mounts, refId);
			aRewards.Add(reward("MOUNT", refId));
			break;
		case "PET":
			own(aPlayer.pets, refId);
			aRewards.Add(reward("PET", refId));
			break;
		case "PROMO_CODE":
			aRewards.Add(reward("PROMO_CODE", refId));
			break;
		default:
			addCurrency(aPlayer, (string)aQuest["rewardType"], qty);
			break;
		}
		string spiritRefId = (string)aQuest["spiritRefID"];
		if((string)aQuest["unlockSpirit"] == "UNLOCK" && aPlayer.find(aPlayer.spirits, spiritRefId) == null) {
			aPlayer.spirits.Add(new DynRow { id = newId(), refID = spiritRefId, level = 1, status = "UNEQUIP" });
			aRewards.Add(reward("SPIRIT", spiritRefId));
		}
	}

	//the row of a suit, mount or pet, added (not equipped) when the player has none yet
	private DynRow own(List<DynRow> aRows, string aRefId)
	{
		DynRow row = aRows.Find(delegate(DynRow aRow) { return aRow.refID == aRefId; });
		if(row == null) {
			row = new DynRow { id = newId(), refID = aRefId, level = 1, status = "UNEQUIP" };
			aRows.Add(row);
		}
		return row;
	}

	private static void unlockQuest(PlayerState aPlayer, string aQuestRefId)
	{
		DynRow quest = aPlayer.find(aPlayer.quests, aQuestRefId);
		if(quest != null && quest.status == "LOCK") {
			quest.status = "UNLOCK";
		}
	}

	//an open area opens its main quest
	private void openArea(PlayerState aPlayer, DynRow aArea)
	{
		aArea.status = "UNLOCK";
		foreach(JObject quest in table("RefAreaQuest").Where(delegate(JObject aQuest) { return (string)aQuest["areaRefID"] == aArea.refID && (string)aQuest["areaQuestType"] == "MAIN"; })) {
			unlockQuest(aPlayer, (string)quest["areaQuestRefID"]);
		}
	}

	//yellow stars: claimed main quests outside event areas; blue stars: claimed side quests
	private int stars(PlayerState aPlayer, string aQuestType)
	{
		int count = 0;
		foreach(DynRow quest in aPlayer.quests) {
			JObject refQuest = refRow("RefAreaQuest", "areaQuestRefID", quest.refID);
			string areaType = (string)refRow("RefArea", "areaRefID", (string)refQuest["areaRefID"])["areaType"];
			if(quest.status == "CLAIM" && (string)refQuest["areaQuestType"] == aQuestType && (aQuestType == "SUB" || areaType != "EVENT")) {
				count++;
			}
		}
		return count;
	}

	//the shards the missing stars cost, as the stage select screen prices them
	private int unlockPrice(PlayerState aPlayer, string aAreaRefId)
	{
		string[] required = ((string)refRow("RefArea", "areaRefID", aAreaRefId)["starRequiredQty"]).Split('@');
		int missing = int.Parse(required[0]) + int.Parse(required[1]) - stars(aPlayer, "MAIN") - stars(aPlayer, "SUB");
		return Math.Max(0, missing) * constant("STAGE_UNLOCK");
	}

	private JObject unlockArea(PlayerState aPlayer, string aAreaRefId)
	{
		DynRow area = aPlayer.find(aPlayer.areas, aAreaRefId);
		if(area == null) {
			throw new Refusal("notOwned");
		}
		if(area.status != "UNLOCK") {
			pay(aPlayer, "SHARD", unlockPrice(aPlayer, aAreaRefId));
			openArea(aPlayer, area);
		}
		return allTables(aPlayer);
	}

	//the quest's board: the other names and every player here who cleared it, best score first
	private JArray leaderBoardJson(PlayerState aPlayer, DynRow aQuest, int aScore)
	{
		int oldScore = aQuest.highScore;
		aQuest.highScore = Math.Max(oldScore, aScore);
		List<JObject> entries = new List<JObject>();
		for(int i = 0; i < RIVAL_NAMES.Length; i++) {
			entries.Add(new JObject { { "playerID", (i + 1).ToString() }, { "playerName", RIVAL_NAMES[i] }, { "fbPhoto", RIVAL_SUITS[i] }, { "highScore", RIVAL_SCORES[i] } });
		}
		foreach(PlayerState other in players.Values) {
			DynRow quest = other.find(other.quests, aQuest.refID);
			if(quest != null && quest.highScore > 0) {
				DynRow suit = other.suits.Find(delegate(DynRow aRow) { return aRow.status == "EQUIP"; });
				entries.Add(new JObject { { "playerID", other.playerID }, { "playerName", other.name },
					{ "fbPhoto", suit == null ? "" : suit.refID }, { "highScore", quest.highScore } });
			}
		}
		entries.Sort(delegate(JObject a, JObject b) { return ((int)b["highScore"]).CompareTo((int)a["highScore"]); });
		int oldRank = 1 + entries.Count(delegate(JObject aEntry) { return (string)aEntry["playerID"] != aPlayer.playerID && (int)aEntry["highScore"] >= oldScore; });
		JArray board = new JArray();
		for(int i = 0; i < entries.Count; i++) {
			JObject entry = entries[i];
			bool isPlayer = (string)entry["playerID"] == aPlayer.playerID;
			entry["rank"] = i + 1;
			entry["isPlayer"] = isPlayer;
			entry["isNewHighScore"] = isPlayer && aScore > oldScore;
			entry["isNewRank"] = isPlayer && (oldScore == 0 || i + 1 < oldRank);
			if(i < 10 || isPlayer) {
				board.Add(entry);
			}
		}
		return board;
	}

	//SPIRITS, POWER-UPS, SUITS, MOUNTS, PETS
	//----------------------------------------------------------------------------------------
	private JObject buyPowerUp(PlayerState aPlayer, string aRefId)
	{
		JObject refPowerUp = refRow("RefPowerUp", "powerUpRefID", aRefId);
		pay(aPlayer, (string)refPowerUp["currency"], num(refPowerUp, "powerUpCost"));
		DynRow powerUp = aPlayer.find(aPlayer.powerUps, aRefId);
		powerUp.quantity++;
		return new JObject { { "Player", playerJson(aPlayer) }, { "PowerUp", powerUpJson(powerUp) } };
	}

	private DynRow owned(List<DynRow> aRows, string aId)
	{
		DynRow row = aRows.Find(delegate(DynRow aRow) { return aRow.id == aId; });
		if(row == null) {
			throw new Refusal("notOwned");
		}
		return row;
	}

	private string spiritElement(string aRefId)
	{
		return (string)refRow("RefSpirit", "spiritRefID", aRefId)["spiritType"];
	}

	//one spirit of each element is equipped
	private JObject equipSpirit(PlayerState aPlayer, string aSpiritId)
	{
		DynRow spirit = owned(aPlayer.spirits, aSpiritId);
		foreach(DynRow other in aPlayer.spirits) {
			if(spiritElement(other.refID) == spiritElement(spirit.refID)) {
				other.status = "UNEQUIP";
			}
		}
		spirit.status = "EQUIP";
		return new JObject { { "Spirit", new JArray(aPlayer.spirits.Select(spiritJson)) } };
	}

	//a level up costs the level's zel less MATERIAL_LV<level of the material> for each material used
	private JObject upgradeSpirit(PlayerState aPlayer, string aSpiritId, JObject aMaterials)
	{
		DynRow spirit = owned(aPlayer.spirits, aSpiritId);
		if(spirit.level >= num(refRow("RefSpirit", "spiritRefID", spirit.refID), "spiritMaxLevel")) {
			throw new Refusal("maxLevel");
		}
		int cost = num(refRow("RefLevelUp", "levelRefID", (spirit.level + 1).ToString()), "zelRequired");
		foreach(JProperty material in aMaterials.Properties()) {
			DynRow row = aPlayer.find(aPlayer.materials, material.Name);
			if(row == null || row.quantity < (int)material.Value) {
				throw new Refusal("notEnoughMaterial");
			}
			cost -= (int)material.Value * constant("MATERIAL_LV" + material.Name.Substring(material.Name.Length - 1));
		}
		pay(aPlayer, "ZEL", Math.Max(0, cost));
		foreach(JProperty material in aMaterials.Properties()) {
			aPlayer.find(aPlayer.materials, material.Name).quantity -= (int)material.Value;
		}
		spirit.level++;
		return new JObject { { "Spirit", spiritJson(spirit) }, { "Player", playerJson(aPlayer) },
			{ "Material", new JArray(aPlayer.materials.Select(materialJson)) } };
	}

	private JObject customizeAnswer(PlayerState aPlayer, string aTable)
	{
		JObject value = new JObject { { "Player", playerJson(aPlayer) } };
		value[aTable] = allTables(aPlayer)[aTable];
		return value;
	}

	private JObject buySuit(PlayerState aPlayer, string aRefId)
	{
		return buyThing(aPlayer, aPlayer.suits, "RefAvatarSuit", "avatarSuitRefID", aRefId, "avatarSuitCost", "avatarSuitCostType", "AvatarSuit");
	}

	private JObject buyThing(PlayerState aPlayer, List<DynRow> aRows, string aTable, string aKey, string aRefId, string aCostKey, string aCostTypeKey, string aAnswerTable)
	{
		if(aPlayer.find(aRows, aRefId) != null) {
			throw new Refusal("alreadyOwned");
		}
		JObject refRowFound = refRow(aTable, aKey, aRefId);
		pay(aPlayer, (string)refRowFound[aCostTypeKey], num(refRowFound, aCostKey));
		own(aRows, aRefId);
		return customizeAnswer(aPlayer, aAnswerTable);
	}

	//a suit level costs baseUpgrade + increment x (level - 1) zel
	private JObject upgradeSuit(PlayerState aPlayer, string aSuitId)
	{
		DynRow suit = owned(aPlayer.suits, aSuitId);
		JObject refSuit = refRow("RefAvatarSuit", "avatarSuitRefID", suit.refID);
		if(suit.level >= num(refSuit, "maxLevel")) {
			throw new Refusal("maxLevel");
		}
		pay(aPlayer, "ZEL", num(refSuit, "baseUpgrade") + num(refSuit, "increment") * (suit.level - 1));
		suit.level++;
		return customizeAnswer(aPlayer, "AvatarSuit");
	}

	private JObject equip(PlayerState aPlayer, List<DynRow> aRows, string aId, string aAnswerTable)
	{
		DynRow chosen = owned(aRows, aId);
		foreach(DynRow row in aRows) {
			row.status = "UNEQUIP";
		}
		chosen.status = "EQUIP";
		return customizeAnswer(aPlayer, aAnswerTable);
	}

	//MALL AND MYSTERY BOXES
	//----------------------------------------------------------------------------------------
	//shard packs are paid with real money (a receipt), the rest with shards or zel
	private JObject buyItem(PlayerState aPlayer, string aItemMallRefId, string aReceipt)
	{
		JObject item = refRow("RefItemMall", "itemMallRefID", aItemMallRefId);
		string type = (string)item["itemType"];
		int qty = num(item, "itemQuantity") + num(item, "itemBonusQuantity");
		if(type == "SHARD") {
			if(aReceipt == string.Empty) {
				throw new Refusal("paymentFailed");
			}
		} else if(num(item, "itemPriceShard") > 0) {
			pay(aPlayer, "SHARD", num(item, "itemPriceShard"));
		} else {
			pay(aPlayer, "ZEL", num(item, "itemPriceZel"));
		}
		JObject value = new JObject();
		if(type == "MYSTERY_BOX") {
			DynRow box = aPlayer.find(aPlayer.boxes, (string)item["itemImage"]);
			box.quantity += qty;
			value["MysteryBox"] = boxJson(box);
		} else {
			addCurrency(aPlayer, type, qty);
		}
		value["Player"] = playerJson(aPlayer);
		return value;
	}

	//opens one box, or up to BULK_MYSTERY_BOX; each reward is drawn from the box's contents by probability and
	//carries the running totals after it (the boxes opened are taken first)
	private JObject openMysteryBox(PlayerState aPlayer, string aBoxType, bool aMultiple)
	{
		DynRow box = aPlayer.find(aPlayer.boxes, aBoxType);
		if(box == null || box.quantity < 1) {
			throw new Refusal("noMysteryBox");
		}
		int count = aMultiple ? Math.Min(box.quantity, constant("BULK_MYSTERY_BOX")) : 1;
		box.quantity -= count;
		string boxDigit = (Array.IndexOf(BOX_TYPES, aBoxType) + 1).ToString();
		List<JObject> contents = table("RefMysteryBox").Where(delegate(JObject aRow) { return ((string)aRow["mysteryBoxRefID"]).StartsWith(boxDigit); }).ToList();

		JArray rewards = new JArray();
		for(int i = 0; i < count; i++) {
			rewards.Add(drawReward(aPlayer, contents));
		}
		JObject value = new JObject { { "Reward", aMultiple ? (JToken)rewards : rewards[0] }, { "Player", playerJson(aPlayer) } };
		value["MysteryBox"] = boxJson(box);
		return value;
	}

	private JObject drawReward(PlayerState aPlayer, List<JObject> aContents)
	{
		int pick = random.Next(aContents.Sum(delegate(JObject aRow) { return num(aRow, "probability"); }));
		JObject content = aContents.First(delegate(JObject aRow) { pick -= num(aRow, "probability"); return pick < 0; });
		int qty = random.Next(num(content, "qtyMin"), num(content, "qtyMax") + 1);
		string refId = (string)content["refID"];
		string type = (string)content["type"];
		JObject reward = new JObject { { "type", type }, { "qty", qty }, { "refID", refId },
			{ "mysteryBoxRewardName", (string)content["mysteryBoxRewardName"] } };
		JObject update = new JObject();
		switch(type) {
		case "MATERIAL":
			DynRow material = aPlayer.find(aPlayer.materials, refId);
			material.quantity += qty;
			reward["image"] = (string)refRow("RefMaterial", "materialRefID", refId)["materialImage"];
			reward["updateType"] = "Material";
			update["Material"] = materialJson(material);
			break;
		case "POWERUP":
			DynRow powerUp = aPlayer.find(aPlayer.powerUps, refId);
			powerUp.quantity += qty;
			reward["image"] = (string)refRow("RefPowerUp", "powerUpRefID", refId)["powerUpImage"];
			reward["updateType"] = "PowerUp";
			update["PowerUp"] = powerUpJson(powerUp);
			break;
		case "MYSTERY_BOX":
			DynRow box = aPlayer.find(aPlayer.boxes, refId);
			box.quantity += qty;
			reward["type"] = refId;
			reward["image"] = "box" + (Array.IndexOf(BOX_TYPES, refId) + 1);
			reward["updateType"] = "MysteryBox";
			update["MysteryBox"] = boxJson(box);
			break;
		default:
			addCurrency(aPlayer, type, qty);
			reward["image"] = type.ToLower();
			reward["updateType"] = "Player";
			update["Player"] = new JObject { { "zel", aPlayer.zel }, { "shard", aPlayer.shard }, { "medal", aPlayer.medal } };
			break;
		}
		reward["update"] = update;
		return reward;
	}
}
