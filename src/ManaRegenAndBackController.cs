/*
 * Runs the mana regeneration countdown and handles the back button and app pause or resume. While
 * the player's mana is below the MANA_DEFAULT ceiling, Update ticks once a second, grants one mana
 * when the countdown hits zero and asks the server to sync. setPlayerData loads mana, the last
 * update time and the server time from a server reply, then recomputes the seconds left. On pause
 * it schedules an Android local notification from the stored LocalNotification time, and on resume
 * it asks the server to sync and cancels that notification. The countdown label is optional and is
 * attached later through setCountdown.
 */
using UnityEngine;
using WyrmTale;
using System;

public class ManaRegenAndBackController : MonoBehaviour {
	
	private Game game;
	private NetworkController networkController;
	private int timeRemaining;
	private float timePassed;
	private int manaRegenInterval; //in seconds
	private int awayDurationRemainder; //in seconds
	private UILabel countdown;
	private Vector3 countdownScale;
	private DateTime serverTime;
	private DateTime localNoti; //home button notification

	/// <summary>
	/// Mana ceiling: the countdown only runs while the player's mana is below this value.
	/// </summary>
	private int MAX_ENERGY_REGEN;
	
	void Awake () {
		game = GameObject.Find("Game").GetComponent<Game>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		countdownScale = new Vector3(0.22f,0.22f,1f);
		MAX_ENERGY_REGEN = int.Parse(game.getGameData().getConstant("MANA_DEFAULT"));
		// The MANA_REGEN constant is in minutes, so a value of 5 gives a 300 second interval.
		manaRegenInterval = int.Parse(game.getGameData().getConstant("MANA_REGEN"))*60;
		// MinValue marks that no notification time is known, so OnApplicationPause schedules
		// nothing until setPlayerData stores one.
		localNoti = DateTime.MinValue;
		// Until setPlayerData runs, timeRemaining keeps its default of 0.
		networkController.sendManaRegenReq();
		timePassed = 0f;
	
		CommonAPI.debug("Time now: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
	}
	
	void Update () {

		// timePassed holds the time of the last tick, so this gate fires at most once a second and
		// only below the mana ceiling.
		if(Time.time - timePassed >= 1 && game.getPlayer().getMana() < MAX_ENERGY_REGEN) { //every one second decrease timeRemaining
			timePassed = Time.time;
			// A count already at 0, which setPlayerData leaves when mana was full, is reloaded to
			// a full interval instead of granting mana on this tick.
			if(timeRemaining != 0)
				timeRemaining--;
			else
				timeRemaining += manaRegenInterval;
			if(countdown != null) {
				countdown.text = CommonAPI.getTimeFormat(timeRemaining);
				countdown.transform.localScale = countdownScale;
			}
			// One interval has passed: grant one mana locally, restart the interval and ask the
			// server to sync its own mana record.
			if (timeRemaining == 0) {
				timeRemaining = manaRegenInterval;
				GameObject.Find("Game").GetComponent<Game>().getPlayer().setMana(game.getPlayer().getMana() + 1);
				networkController.sendManaRegenReq();
				if(GameObject.Find("StatsController") != null)
					GameObject.Find("StatsController").GetComponent<StatsController>().updateScreenPlayerStats();
				// Hide the timer once this grant reaches the ceiling.
				if(countdown != null && game.getPlayer().getMana() == MAX_ENERGY_REGEN) 
					countdown.text = string.Empty;
			}
		}
		else {
			// On frames without a tick, clear the label whenever mana is at or above the ceiling.
			if(countdown != null && countdown.text != string.Empty && game.getPlayer().getMana()>=MAX_ENERGY_REGEN)
				countdown.text = string.Empty;
		}
		
		// Escape is also the Android back key, and here it opens the quit confirmation popup.
		if(Input.GetKeyDown(KeyCode.Escape)){
			GameObject.Find("ViewController").GetComponent<ViewController>().showGeneralPopup(GeneralPopupType.GeneralPopupTypeQuit, null, null, 0); // quit
		}
	}

	/// <summary>
	/// Only at full mana, and only if a second has passed since the last tick, rearm a full
	/// interval so the next spend starts a fresh countdown.
	/// </summary>
	public void resetCountDown(){
		if(Time.time - timePassed >= 1) {
			if(game.getPlayer().getMana()>=MAX_ENERGY_REGEN){
				timeRemaining = manaRegenInterval;
			}
		}
	}
	
	/// <summary>
	/// Reads value.Player.mana, lastManaUpdateTime and serverTime, plus an optional
	/// value.LocalNotification time.
	/// </summary>
	public void setPlayerData(JSON js) {
		JSON jValue = new JSON();
		jValue.serialized = js.ToJSON("value").serialized;
		JSON jPlayer = jValue.ToJSON("Player");

		game.getPlayer().setMana(Convert.ToInt32(jPlayer.ToString("mana")));
		game.getPlayer().setLastManaUpdateTime(jPlayer.ToString("lastManaUpdateTime"));
		
		serverTime = DateTime.Parse(jPlayer.ToString("serverTime"));
		if (jValue.fields.ContainsKey("LocalNotification")) {
			localNoti = DateTime.Parse(jValue.ToString("LocalNotification"));
		}
		
		if(game.getPlayer().getMana() < MAX_ENERGY_REGEN) {
			// Uses the server clock instead of the device clock. Example: with a 300 s interval
			// and 700 s since the last update, the remainder is 100 and timeRemaining is 200.
			TimeSpan diff = serverTime - DateTime.Parse(game.getPlayer().getLastManaUpdateTime());
			
			awayDurationRemainder = (int)diff.TotalSeconds % manaRegenInterval;
			timeRemaining = manaRegenInterval - awayDurationRemainder;
		}
		else
			timeRemaining = 0;
		if(countdown != null) {
			countdown.text = CommonAPI.getTimeFormat(timeRemaining);
			countdown.transform.localScale = countdownScale;
		}
		
		if(GameObject.Find("StatsController") != null)
			GameObject.Find("StatsController").GetComponent<StatsController>().updateScreenPlayerStats();
	}
	
	public void setCountdown(GameObject countdownObject) {
		countdown = countdownObject.GetComponent<UILabel>();
	}

	void OnApplicationPause(bool pause) {
		if (pause) {
			if (localNoti != DateTime.MinValue) {
				TimeSpan diff = localNoti - DateTime.Parse(game.getPlayer().getLastManaUpdateTime());
				// Delay in milliseconds. Example: diff 900 s, interval 300, timeRemaining 200
				// gives 800 s, which is 800000 ms.
				long howMuchLongerNoti = ((long)diff.TotalSeconds - manaRegenInterval + timeRemaining) * 1000L;
				CommonAPI.debug("diff: " + diff.TotalSeconds + "howMuchLongerNoti: " + howMuchLongerNoti + " timeRemaining: "+ timeRemaining);
			
				CommonAPI.debug("calling local notification");
				if (Application.platform == RuntimePlatform.Android && Constants.PUBLISHER!="BRINORA") {
					using(AndroidJavaClass unityControllerClass = new AndroidJavaClass("com.daylight.androidunityinterface.controller.UnityController")) {
						unityControllerClass.CallStatic("setLocalNotification", Constants.MANANOTIFICATIONID, game.getGameData().getTextByRefId("SPIRIT_HORIZON"), game.getGameData().getTextByRefId("MANA_NOTIFI"), howMuchLongerNoti);
					}
				}
				// Cleared so a later pause schedules nothing until a new server reply supplies a
				// time.
				localNoti = DateTime.MinValue;
			}
		}
		else {
			// On resume, ask the server to resync the countdown and drop the pending notification.
			networkController.sendManaRegenReq ();
			if (Application.platform == RuntimePlatform.Android && Constants.PUBLISHER!="BRINORA") {
				using(AndroidJavaClass unityControllerClass = new AndroidJavaClass("com.daylight.androidunityinterface.controller.UnityController")) {
					unityControllerClass.CallStatic("cancelLocalNotification", Constants.MANANOTIFICATIONID);
				}
			}
		}
	}

}
