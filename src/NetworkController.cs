/*
 * Sends every request to the game server as a form post along one path: a public method packs its
 * arguments with data(), send picks the URL and failure handler, and the request coroutine posts
 * the action, the stored player id and the JSON data, then calls back. A success callback gets
 * both the raw body and its "value" node. It writes the answer into the Game model through
 * setPlayer, updatePlayer, setPlayerStats or setDynamicData, then tells the screen controller
 * found by name to refresh. The first launch chains create player, finishCreatePlayer, getRefURL,
 * then getRefData or the cache file, then getAllPlayerInfo. A failure at any of those steps opens
 * the retry popup naming that step. Game, ViewController and the screen controllers are looked up
 * by GameObject name on every call rather than kept in fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using WyrmTale;

public class NetworkController : MonoBehaviour {

	/// <summary>
	/// Set by getRefURL and read by getRefData, so getRefURL must succeed first; while refDataUrl
	/// is still null, send falls back to the game server URL.
	/// </summary>
	private string refDataUrl;
	private string refDataVersion;

	//CACHE
	//----------------------------------------------------------------------------------------
	private Game getGame(){
		return GameObject.Find("Game").GetComponent<Game>();
	}

	private ViewController getViewController(){
		return GameObject.Find("ViewController").GetComponent<ViewController>();
	}

	/// <summary>
	/// Finds the object named exactly like the type, e.g. "InboxController"; returns null when that
	/// screen is not in the scene, which is why some callbacks check the result before using it.
	/// </summary>
	private T getController<T>() where T : Component {
		GameObject controllerObject = GameObject.Find(typeof(T).Name);
		return controllerObject == null ? null : controllerObject.GetComponent<T>();
	}

	//REQUEST
	//----------------------------------------------------------------------------------------
	private void send(string aAction, Dictionary<string, object> aData, Action<string, JSON> aSuccess, Action<string> aFail = null, string aUrl = null){
		// A null URL means the game server, and a null failure handler means showError, so a
		// request given no handler reports errors in the general popup.
		StartCoroutine(request(aUrl == null ? getGame().getServerUrl() : aUrl, aAction, aData, aSuccess, aFail == null ? showError : aFail));
	}

	private IEnumerator request(string aUrl, string aAction, Dictionary<string, object> aData, Action<string, JSON> aSuccess, Action<string> aFail){
		WWWForm form = new WWWForm();
		form.AddField("action", aAction);
		// The player id is kept encrypted in PlayerPrefs and is decrypted for every request.
		form.AddField("playerID", CommonAPI.Decrypt(PlayerPrefs.GetString("PlayerID"), Constants.ENCODE_KEY_PLAYER));
		form.AddField("data", JsonMapper.ToJson(aData));
		CommonAPI.debug("request " + aAction);
		WWW www = new WWW(aUrl, form);
		yield return www;

		string error = www.error;
		// The success callback runs only when the transfer had no error and the body's "success"
		// field converts to true; Convert.ToBoolean accepts "true" or "True".
		if(String.IsNullOrEmpty(error)){
			JSON body = new JSON();
			body.serialized = www.text;
			if(Convert.ToBoolean(body.ToString("success"))){
				aSuccess(www.text, body.ToJSON("value"));
				yield break;
			}
			// A server-side refusal is reported through its errorMsg text, so both kinds of
			// failure reach aFail as one string.
			error = body.ToString("errorMsg");
		}
		CommonAPI.debug("request " + aAction + " failed: " + error);
		aFail(error);
	}

	/// <summary>
	/// Arguments alternate key, value: data("name", "Ann", "language", "EN") gives two entries, and
	/// data() gives an empty table that is sent as "{}". An odd count runs past the array, and a
	/// repeated key makes Dictionary.Add throw.
	/// </summary>
	private Dictionary<string, object> data(params object[] aKeyValues){
		Dictionary<string, object> dict = new Dictionary<string, object>();
		for(int i = 0; i < aKeyValues.Length; i += 2){
			dict.Add((string)aKeyValues[i], aKeyValues[i + 1]);
		}
		return dict;
	}

	//a failed in-game request shows the server's text in the general popup
	private void showError(string aError){
		// The error string is first tried as a text refID; when the lookup returns an empty
		// string, the raw error is shown instead.
		string text = getGame().getGameData().getTextByRefId(aError);
		getViewController().showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, text.Equals(String.Empty) ? aError : text, null, 0);
	}

	//a failed request during the download opens the retry popup
	private Action<string> retryPopup(RetryDlFunctionType aType, Dictionary<string, object> aHashResult = null){
		// The error text is ignored; the step and its original arguments are captured so that the
		// popup can repeat the same request.
		return delegate(string aError) {
			getViewController().showAssetDownloadPopup(AssetDownloadPopupType.AssetDownloadPopupTypeFirstTime, aType, aHashResult);
		};
	}

	//MODEL
	//----------------------------------------------------------------------------------------
	private bool has(JSON aJSON, string aKey){
		return aJSON.fields.ContainsKey(aKey);
	}

	private int toInt(JSON aJSON, string aKey){
		// The field is read as a string and converted, so a non-numeric value throws
		// FormatException.
		return Convert.ToInt32(aJSON.ToString(aKey));
	}

	private void setPlayer(JSON aPlayer){
		// The global language is switched here as well as being stored on the player.
		Constants.LANGUAGE = CommonAPI.getLanguageType(aPlayer.ToString("language"));
		getGame().setPlayer(aPlayer.ToString("playerID"), aPlayer.ToString("socialID"), aPlayer.ToString("deviceID"),
			toInt(aPlayer, "zel"), toInt(aPlayer, "shard"), toInt(aPlayer, "mana"), toInt(aPlayer, "medal"),
			aPlayer.ToString("lastManaUpdateTime"), aPlayer.ToString("name"), aPlayer.ToString("socialType"),
			CommonAPI.getSocialRewardType(aPlayer.ToString("socialReward")),
			CommonAPI.getLanguageType(aPlayer.ToString("language")),
			CommonAPI.getTutorialStatus(aPlayer.ToString("tutorialStatus")),
			CommonAPI.getTutorialProgressStatus(aPlayer.ToString("tutorialProgressStatus")),
			aPlayer.ToString("triggeredTutorial"));
	}

	//the account's details into the player who is there, what the player owns kept
	private void updatePlayer(JSON aPlayer){
		// Takes the same fields as setPlayer except triggeredTutorial, and leaves
		// Constants.LANGUAGE unchanged.
		getGame().setPlayerStats(aPlayer.ToString("playerID"), aPlayer.ToString("socialID"), aPlayer.ToString("deviceID"),
			toInt(aPlayer, "zel"), toInt(aPlayer, "shard"), toInt(aPlayer, "mana"), toInt(aPlayer, "medal"),
			aPlayer.ToString("lastManaUpdateTime"), aPlayer.ToString("name"), aPlayer.ToString("socialType"),
			CommonAPI.getSocialRewardType(aPlayer.ToString("socialReward")),
			CommonAPI.getLanguageType(aPlayer.ToString("language")),
			CommonAPI.getTutorialStatus(aPlayer.ToString("tutorialStatus")),
			CommonAPI.getTutorialProgressStatus(aPlayer.ToString("tutorialProgressStatus")));
	}

	//puts the currencies the answer carries into the player and refreshes the stats bar
	private void setPlayerStats(JSON aPlayer){
		// Only the keys present in the answer are written, so a reply carrying just "zel" leaves
		// shard, mana, medal and the mana time as they were.
		Player player = getGame().getPlayer();
		if(has(aPlayer, "zel")) player.setZel(toInt(aPlayer, "zel"));
		if(has(aPlayer, "shard")) player.setShard(toInt(aPlayer, "shard"));
		if(has(aPlayer, "mana")) player.setMana(toInt(aPlayer, "mana"));
		if(has(aPlayer, "medal")) player.setMedal(toInt(aPlayer, "medal"));
		if(has(aPlayer, "lastManaUpdateTime")) player.setLastManaUpdateTime(aPlayer.ToString("lastManaUpdateTime"));

		// The stats bar is refreshed only when its controller is in the scene.
		StatsController statsController = getController<StatsController>();
		if(statsController != null){
			statsController.updateScreenPlayerStats();
		}
	}

	//a key holds one row or a list of rows
	private JSON[] rows(JSON aValue, string aKey){
		// Example: {"Area":{...}} gives one row, {"Area":[{...},{...}]} gives two, and no "Area"
		// key gives none, so the loops in setDynamicData skip tables the answer lacks.
		if(!has(aValue, aKey)) return new JSON[0];
		if(aValue.fields[aKey] is JSON) return new JSON[] { aValue.ToJSON(aKey) };
		return aValue.ToArray<JSON>(aKey);
	}

	private List<T> toList<T>(JSON aValue, string aKey){
		List<T> list = new List<T>();
		foreach(JSON row in rows(aValue, aKey)){
			// Each row is parsed again from its own JSON text by LitJson into the typed object.
			list.Add(JsonMapper.ToObject<T>(row.serialized));
		}
		return list;
	}

	//puts every dynamic table the answer carries into the model
	private void setDynamicData(JSON aValue){
		Game game = getGame();
		GameData gameData = game.getGameData();
		DynamicDataController dynamicDataController = GameObject.Find("DynamicDataController").GetComponent<DynamicDataController>();

		// Currencies go in first; each following table changes only the rows it carries.
		if(has(aValue, "Player")) setPlayerStats(aValue.ToJSON("Player"));

		foreach(JSON row in rows(aValue, "Area")){
			Area area = gameData.getAreaByRefId(row.ToString("areaRefID"));
			// areaID is optional in a row, while the status is always read.
			if(has(row, "areaID")) area.setAreaId(row.ToString("areaID"));
			area.setAreaStatus(CommonAPI.getAreaStatus(row.ToString("status")));
		}
		foreach(JSON row in rows(aValue, "AreaQuest")){
			AreaQuest quest = gameData.getQuestByRefId(row.ToString("areaQuestRefID"));
			quest.setAreaQuestId(row.ToString("areaQuestID"));
			quest.setQuestStatus(CommonAPI.getQuestStatus(row.ToString("status")));
			// Parsed with the invariant culture, so "0.95" reads as 0.95 even on devices whose
			// locale uses a decimal comma.
			quest.setAccuracy(float.Parse(row.ToString("accuracy"), CultureInfo.InvariantCulture));
			quest.setMaxHpLeft(toInt(row, "maxHpLeft"));
			quest.setMaxCombo(toInt(row, "maxCombo"));
			quest.setDashCompleted(toInt(row, "dashCompleted"));
		}
		foreach(JSON row in rows(aValue, "Spirit")){
			Spirit spirit = gameData.getSpiritByRefId(row.ToString("spiritRefID"));
			spirit.setSpiritId(row.ToString("spiritID"));
			if(has(row, "level")) spirit.setLevel(toInt(row, "level"));
			if(has(row, "equipStatus")) spirit.setEquipStatus(CommonAPI.getEquipStatus(row.ToString("equipStatus")));
			// Checked after the status is updated, so an equipped spirit is placed in the player's
			// slot for its gem type; rows with any other status make no call to the player.
			if(spirit.getEquipStatus() == EquipStatus.kEquipStatusEquip) game.getPlayer().equipSpirit(spirit, spirit.getGemType());
		}
		foreach(JSON row in rows(aValue, "Material")){
			gameData.getMaterialByRefId(row.ToString("materialRefID")).setQuantity(toInt(row, "quantity"));
		}
		foreach(JSON row in rows(aValue, "PowerUp")){
			gameData.getPowerUpByRefId(row.ToString("powerUpRefID")).setQuantity(toInt(row, "quantity"));
		}
		foreach(JSON row in rows(aValue, "Creature")){
			gameData.getCreatureByRefId(row.ToString("creatureRefID")).setKillCount(toInt(row, "killCount"));
		}
		foreach(JSON row in rows(aValue, "MysteryBox")){
			// The box type string is passed both raw and converted to its enum.
			game.getPlayer().setMysteryBox(row.ToString("mysteryBoxID"), toInt(row, "quantity"), row.ToString("boxType"), CommonAPI.getBoxType(row.ToString("boxType")));
		}
		// Suits, mounts and pets are passed as typed lists to DynamicDataController rather than
		// being applied here.
		if(has(aValue, "AvatarSuit")) dynamicDataController.processDynamicSuit(toList<ServerDynSuit>(aValue, "AvatarSuit"));
		if(has(aValue, "Mount")) dynamicDataController.processDynamicMount(toList<ServerDynMount>(aValue, "Mount"));
		if(has(aValue, "Pet")) dynamicDataController.processDynamicPet(toList<ServerDynPet>(aValue, "Pet"));
	}

	//ASSET DOWNLOAD
	//----------------------------------------------------------------------------------------
	private AssetDownloadController getAssetDownloadController(){
		return GameObject.Find("AssetDownloadController").GetComponent<AssetDownloadController>();
	}

	//a created player is stored, then the reference data follows
	private void finishCreatePlayer(JSON aValue){
		// Order matters: the player row goes to the download screen's store, then into the Game
		// model, then the downloading text is shown, and getRefURL starts the next step.
		AssetDownloadController assetDownloadController = getAssetDownloadController();
		assetDownloadController.insertPlayer(aValue.ToJSON("Player"));
		setPlayer(aValue.ToJSON("Player"));
		assetDownloadController.enableDownloadingText();
		getRefURL();
	}

	public void sendCreateNoFB(string aName){
		send("sendCreateNoFB", data("name", aName, "language", CommonAPI.getEnumWord(Constants.LANGUAGE)), delegate(string aBody, JSON aValue) {
			finishCreatePlayer(aValue);
		}, retryPopup(RetryDlFunctionType.RetryDlFunctionTypeSendCreateNoFB));
	}

	public void sendCreateWithFB(Dictionary<string, object> aFbResult){
		send("sendCreateWithFB", aFbResult, delegate(string aBody, JSON aValue) {
			// When the social account already has a player, only the "exists" popup is shown and
			// nothing is stored.
			if(Convert.ToBoolean(aValue.ToString("existing"))){
				getViewController().showAssetDownloadPopup(AssetDownloadPopupType.AssetDownloadPopupTypeFacebookExist);
			}else{
				//from the home screen's social popup the player stays, with the account
				bool home = GameObject.Find("AssetDownloadController") == null;
				if(home) updatePlayer(aValue.ToJSON("Player"));
				else finishCreatePlayer(aValue);
				// A "socialReward" key in the answer adds the shard reward popup.
				if(has(aValue, "socialReward")){
					getViewController().showAssetDownloadPopup(AssetDownloadPopupType.AssetDownloadPopupTypeShard);
				}
				if(home) getViewController().closeSocialPopup();
			}
		}, retryPopup(RetryDlFunctionType.RetryDlFunctionTypeSendCreateWithFB, aFbResult));
	}

	//sign up with the publisher first, then hand its answer to the game server
	public void sendToWELVONIX(Dictionary<string, object> aPublisherResult){
		StartCoroutine(registerWELVONIX(aPublisherResult));
	}

	/// <summary>
	/// Every publisher field is posted as text together with the network id to the publisher URL. A
	/// transport error opens the retry popup; otherwise the publisher's reply is forwarded to the
	/// game server as "publisherResult". Both failure handlers carry the original publisher fields,
	/// so a retry starts again from the publisher.
	/// </summary>
	private IEnumerator registerWELVONIX(Dictionary<string, object> aPublisherResult){
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, object> pair in aPublisherResult){
			form.AddField(pair.Key, pair.Value.ToString());
		}
		form.AddField("networkID", Constants.WELVONIX_NETWORKID);
		WWW www = new WWW(Constants.URL_WELVONIX, form);
		yield return www;

		if(!String.IsNullOrEmpty(www.error)){
			retryPopup(RetryDlFunctionType.RetryDlFunctionTypeSendToWELVONIX, aPublisherResult)(www.error);
		}else{
			send("sendToWELVONIX", data("publisherResult", www.text), delegate(string aBody, JSON aValue) {
				finishCreatePlayer(aValue);
			}, retryPopup(RetryDlFunctionType.RetryDlFunctionTypeSendWELVONIXResultBackend, aPublisherResult));
		}
	}

	//version check, then the reference data from the server or from the cache file
	public void getRefURL(){
		send("getRefURL", data(), delegate(string aBody, JSON aValue) {
			// A client version that differs from the server's stops the chain here with the
			// new-version popup.
			if(!aValue.ToString("clientVersion").Equals(Constants.VERSION)){
				getViewController().showAssetDownloadPopup(AssetDownloadPopupType.AssetDownloadPopupTypeNewVersion);
				return;
			}
			refDataUrl = aValue.ToString("refDataURL");
			refDataVersion = aValue.ToString("refDataVersion");
			// Example: the server says "12", PlayerPrefs holds "12" and AUTODOWNLOAD is false, so
			// the cached file is used; any other stored value, or AUTODOWNLOAD, downloads again.
			if(Constants.AUTODOWNLOAD || !refDataVersion.Equals(PlayerPrefs.GetString("RefDataVersion"))){
				getRefData();
			}else{
				GetComponent<RefDataController>().getRefDataFromFile();
				getAssetDownloadController().finishRefDownload();
			}
		}, retryPopup(RetryDlFunctionType.RetryDlFunctionTypeGetRefURL));
	}

	public void getRefData(){
		send("getRefData", data(), delegate(string aBody, JSON aValue) {
			// The whole raw body is mapped to ServerResponse, not just the "value" node. The
			// version is stored only after processing, so a failed download keeps the old version
			// and the next launch downloads again.
			GetComponent<RefDataController>().processRefData(JsonMapper.ToObject<ServerResponse>(aBody));
			PlayerPrefs.SetString("RefDataVersion", refDataVersion);
			getAssetDownloadController().finishRefDownload();
		}, retryPopup(RetryDlFunctionType.RetryDlFunctionTypeGetRefData), refDataUrl);
	}

	public void getAllPlayerInfo(){
		// The player is set before the dynamic tables are applied, because setDynamicData writes
		// into the player that Game holds.
		send("getAllPlayerInfo", data(), delegate(string aBody, JSON aValue) {
			setPlayer(aValue.ToJSON("Player"));
			setDynamicData(aValue);
			getAssetDownloadController().finishDynamicDownload();
		}, retryPopup(RetryDlFunctionType.RetryDlFunctionTypeGetAllPlayerInfo));
	}

	//HOME
	//----------------------------------------------------------------------------------------
	public void sendManaRegenReq(){
		send("sendManaRegenReq", data(), delegate(string aBody, JSON aValue) {
			// The mana controller receives the whole response parsed again, not only its "value"
			// node.
			JSON body = new JSON();
			body.serialized = aBody;
			getController<ManaRegenAndBackController>().setPlayerData(body);
		});
	}

	public void sendNotificationReq(){
		send("sendNotificationReq", data(), delegate(string aBody, JSON aValue) {
			NotificationController notificationController = getController<NotificationController>();
			if(notificationController != null){
				notificationController.setNewLabels(aBody);
			}
		});
	}

	public void sendPlayerStatsNotificationReq(){
		send("sendPlayerStatsNotificationReq", data(), delegate(string aBody, JSON aValue) {
			bool newInbox = false;
			// The inbox mark is raised when any notification is of type INBOX with status NEW.
			foreach(JSON item in aValue.ToArray<JSON>("NotificationList")){
				if(item.ToString("type") == "INBOX" && item.ToString("status") == "NEW"){
					newInbox = true;
				}
			}
			StatsController statsController = getController<StatsController>();
			if(statsController != null){
				statsController.updateInboxExclaimationMark(newInbox);
			}
		});
	}

	public void sendGetWebViewLinks(){
		send("sendGetWebViewLinks", data(), delegate(string aBody, JSON aValue) {
			getViewController().showFirstWebviewPopup(aBody);
		});
	}

	public void getDailyLoginInfo(){
		send("getDailyLoginInfo", data(), delegate(string aBody, JSON aValue) {
			setPlayerStats(aValue.ToJSON("Player"));
			getController<DailyLoginController>().setDailyLoginInfo(aBody);
		});
	}

	public void getPromoCodeIAH(){
		send("getPromoCodeIAH", data(), delegate(string aBody, JSON aValue) {
			getController<PromoCodePopupController>().loadPromoCode(aBody);
		});
	}

	//INBOX AND FRIENDS
	//----------------------------------------------------------------------------------------
	public void sendDownloadInbox(bool aShowCollect){
		send("sendDownloadInbox", data(), delegate(string aBody, JSON aValue) {
			getController<InboxController>().loadInboxContent(aBody, aShowCollect);
		});
	}

	public void sendClaimInboxOne(string aInboxId, string aCategory){
		send("sendClaimInboxOne", data("inboxID", aInboxId, "category", aCategory), delegate(string aBody, JSON aValue) {
			getController<InboxController>().claimInboxGift(aBody);
			if(has(aValue, "Player")) setPlayerStats(aValue.ToJSON("Player"));
		}, delegate(string aError) {
			showError(aError);
			getController<InboxController>().enableClaimButtonBack();
		});
	}

	public void sendClaimInboxAll(string aCategory, List<string> aIds){
		send("sendClaimInboxAll", data("category", aCategory, "ids", aIds), delegate(string aBody, JSON aValue) {
			getController<InboxController>().claimAllInboxGift(aBody);
			if(has(aValue, "Player")) setPlayerStats(aValue.ToJSON("Player"));
		});
	}

	//the first id of a facebook request dialog is the request, the others are the friends
	public void sendInviteFriends(List<string> aIds){
		// Example: ["r1", "f1", "f2"] sends requestID "r1" and friendIDs ["f1", "f2"]; a
		// one-element list sends no friends, and an empty list makes aIds[0] throw.
		send("sendInviteFriends", data("requestID", aIds[0], "friendIDs", aIds.GetRange(1, aIds.Count - 1)), delegate(string aBody, JSON aValue) {});
	}

	public void sendRequestFriend(List<string> aIds){
		send("sendRequestFriend", data("requestID", aIds[0], "friendIDs", aIds.GetRange(1, aIds.Count - 1)), delegate(string aBody, JSON aValue) {});
	}

	//TUTORIAL
	//----------------------------------------------------------------------------------------
	public void updateDoneTutorial(string aTutorialStatus){
		// The success callback does nothing, while a failure still shows the general popup through
		// the default handler.
		send("updateDoneTutorial", data("tutorialStatus", aTutorialStatus), delegate(string aBody, JSON aValue) {});
	}

	public void updateTutorial(string aField, string aValue){
		send("updateTutorial", data("field", aField, "value", aValue), delegate(string aBody, JSON aResult) {});
	}

	//STAGE SELECT AND BATTLE
	//----------------------------------------------------------------------------------------
	public void unlockArea(string aAreaRefId){
		send("unlockArea", data("areaRefID", aAreaRefId), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);
			getController<StageSelectController>().unlockUpdateUI();
		});
	}

	//from the stage select the battle starts after the mana animation, from result or pause at once
	public void useManaAndPowerUp(List<PowerUp> aPowerUps){
		List<string> refIds = new List<string>();
		foreach(PowerUp powerUp in aPowerUps){
			refIds.Add(powerUp.getPowerUpRefId());
		}
		// The retry count is sent only while the result screen exists; from the stage select it is
		// always 0.
		send("useManaAndPowerUp", data("powerUps", refIds, "retry", getController<ResultController>() == null ? 0 : getGame().getPlayer().getRetry()), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);
			// The stage select runs its own mana animation before the battle; with no stage
			// select, the loading screen leads to the before-battle dialogue.
			StageSelectController stageSelectController = getController<StageSelectController>();
			if(stageSelectController != null){
				stageSelectController.checkInfoRetrieved();
			}else{
				getViewController().startLoading(LoadingType.kLoadingTypeDialogueBeforeBattle);
			}
		});
	}

	public void completeQuest(string aAreaQuestId, int aStageScore, int aMaxCombo, int aBonusScore, float aClickAccuracy, int aBattleZel, List<string> aBattleMysteryBoxTypes){
		send("completeQuest", data("areaQuestID", aAreaQuestId, "score", aStageScore, "maxCombo", aMaxCombo, "bonusScore", aBonusScore,
			"accuracy", aClickAccuracy, "battleZel", aBattleZel, "mysteryBoxTypes", aBattleMysteryBoxTypes), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);

			GameData gameData = getGame().getGameData();
			// The leaderboard is emptied and refilled in the order of the answer's rows, which the
			// image loader below relies on.
			gameData.clearLeaderBoard();
			foreach(JSON row in aValue.ToArray<JSON>("LeaderBoard")){
				gameData.addLeaderBoard(row.ToString("playerID"), row.ToString("playerName"), row.ToString("fbPhoto"),
					toInt(row, "rank"), toInt(row, "highScore"), Convert.ToBoolean(row.ToString("isPlayer")),
					Convert.ToBoolean(row.ToString("isNewHighScore")), Convert.ToBoolean(row.ToString("isNewRank")));
			}

			// Each reward row queues one unlock popup of its type.
			foreach(JSON row in rows(aValue, "Reward")){
				getViewController().addUnlockPopup(CommonAPI.getUnlockPopUpType(row.ToString("type")), row.ToString("refID"));
			}

			getController<ResultController>().resultUpdateUI(Convert.ToBoolean(aValue.ToString("claimReward")));
		});
	}

	public void defeatLog(string aAreaQuestRefId, int aDefeatedBefore, int aDefeatedAfter){
		send("defeatLog", data("areaQuestRefID", aAreaQuestRefId, "defeatedBefore", aDefeatedBefore, "defeatedAfter", aDefeatedAfter), delegate(string aBody, JSON aValue) {});
	}

	//leaderboard pictures from facebook
	public void loadAllFacebookImage(){
		StartCoroutine(loadFacebookImages());
	}

	/// <summary>
	/// Downloads pictures one at a time, only for entries whose photo contains "http". Index i is
	/// passed so that each image lands in the matching leaderboard row.
	/// </summary>
	private IEnumerator loadFacebookImages(){
		List<LeaderBoardPlayer> leaderBoard = getGame().getGameData().getLeaderBoardArray();
		for(int i = 0; i < leaderBoard.Count; i++){
			if(leaderBoard[i].getFbPhoto().Contains("http")){
				WWW www = new WWW(leaderBoard[i].getFbPhoto());
				yield return www;
				// Looked up after each download, because the result screen may have closed while
				// waiting.
				ResultController resultController = getController<ResultController>();
				if(String.IsNullOrEmpty(www.error) && resultController != null){
					resultController.imageUpdateUI(www, i);
				}
			}
		}
	}

	//POWER UP AND SPIRIT
	//----------------------------------------------------------------------------------------
	public void buyPowerUp(string aPowerUpRefId){
		send("buyPowerUp", data("powerUpRefID", aPowerUpRefId), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);
			getController<PowerUpSelectController>().powerUpBuyUpdateUI();
		});
	}

	public void equipSpirit(string aSpiritId){
		send("equipSpirit", data("spiritID", aSpiritId), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);
			getController<SpiritSelectController>().spiritEquipUpdateUI();
		});
	}

	public void upgradeSpirit(string aSpiritId, Dictionary<string, int> aMaterials){
		send("upgradeSpirit", data("spiritID", aSpiritId, "materials", aMaterials), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);
			SpiritSelectController spiritSelectController = getController<SpiritSelectController>();
			if(spiritSelectController != null){
				spiritSelectController.spiritUpdateSpiritDetail();
			}
			getController<SpiritUpgradeController>().upgradeSpiritUpdateUI();
		});
	}

	//CUSTOMIZE
	//----------------------------------------------------------------------------------------
	private void sendCustomize(string aAction, string aKey, string aId){
		send(aAction, data(aKey, aId), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);
			getController<CustomizeController>().customizeUpdateUI();
		});
	}

	public void buySuit(string aSuitRefId){
		sendCustomize("buySuit", "suitRefID", aSuitRefId);
	}

	public void upgradeSuit(string aSuitId){
		sendCustomize("upgradeSuit", "suitID", aSuitId);
	}

	public void equipSuit(string aSuitId){
		sendCustomize("equipSuit", "suitID", aSuitId);
	}

	public void buyMount(string aMountRefId){
		sendCustomize("buyMount", "mountRefID", aMountRefId);
	}

	public void equipMount(string aMountId){
		sendCustomize("equipMount", "mountID", aMountId);
	}

	public void buyPet(string aPetRefId){
		sendCustomize("buyPet", "petRefID", aPetRefId);
	}

	public void equipPet(string aPetId){
		sendCustomize("equipPet", "petID", aPetId);
	}

	//ITEM MALL AND MYSTERY BOX
	//----------------------------------------------------------------------------------------
	public void buyItem(int aItemMallRefId, string aReceipt){
		// The item type is checked before sending, so that a failed mystery box purchase also
		// reloads the mall's box tab.
		bool mysteryBox = getGame().getGameData().getItemByRefId(aItemMallRefId.ToString()).getMallItemType() == "MYSTERY_BOX";
		send("buyItem", data("itemMallRefID", aItemMallRefId, "receipt", aReceipt), delegate(string aBody, JSON aValue) {
			setDynamicData(aValue);
			getController<ItemMallController>().buyItemUpdateUI();
		}, mysteryBox ? (Action<string>)mysteryBoxError : showError);
	}

	//the mall disabled its buttons before a box request; loading its content enables them again
	private void mysteryBoxError(string aError){
		showError(aError);
		// Reloading the mystery box tab also refreshes its buttons after the error popup.
		getController<ItemMallController>().LoadContent(MallContentType.MallContentTypeMysteryBox);
	}

	public void openMysteryBox(string aBoxType){
		send("openMysteryBox", data("boxType", aBoxType), delegate(string aBody, JSON aValue) {
			// The raw body goes to the popup; the flag is false for a single box and true for
			// openMultipleMysteryBox.
			getViewController().showMysteryBoxPopup(aBody, false);
		}, mysteryBoxError);
	}

	public void openMultipleMysteryBox(string aBoxType){
		send("openMultipleMysteryBox", data("boxType", aBoxType), delegate(string aBody, JSON aValue) {
			getViewController().showMysteryBoxPopup(aBody, true);
		}, mysteryBoxError);
	}

	public void getMysteryBoxInfoLink(string aBoxType){
		send("getMysteryBoxInfoLink", data("boxType", aBoxType), delegate(string aBody, JSON aValue) {
			getViewController().showMysteryBoxInfoPopup(aBody);
			getController<ItemMallController>().LoadContent(MallContentType.MallContentTypeMysteryBox);
		}, mysteryBoxError);
	}
}
