/*
 * Sends Facebook app-request invitations through the Prime31 plugin. inviteFriends makes sure a
 * session exists and then asks the Graph API for the friend list. Friends are split by whether
 * their entry has an "installed" key, and the apprequests dialog is shown with the installed ones
 * in exclude_ids. When the dialog completes, the values in its result URL are sent to
 * NetworkController.sendInviteFriends. The plugin events are subscribed in OnEnable and removed in
 * OnDisable and OnDestroy, so the handlers run only while the object is enabled. A failed login,
 * graph request or dialog shows a general popup with the "facebookError" text.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class InviteFriendsController : MonoBehaviour
{
		private Game game;

		public InviteFriendsController ()
		{
		}

		private void Awake () {
				game = GameObject.Find("Game").GetComponent<Game>();
				// In English the three labels are shown in upper case; the header text is set
				// as-is for every language.
				if (Constants.LANGUAGE == LanguageType.kLanguageTypeEnglish) {
						GameObject.Find("inviteFriends_title").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("playWithFriends01").ToUpper();
						GameObject.Find("successfulLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("playWithFriends03").ToUpper();
						GameObject.Find("inviteLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("UIText147").ToUpper();
				} else {
						GameObject.Find("inviteFriends_title").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("playWithFriends01");
						GameObject.Find("successfulLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("playWithFriends03");
						GameObject.Find("inviteLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("UIText147");
				}
				GameObject.Find("inviteHeaderText").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("playWithFriends02");
		}

		void OnEnable()
		{
				FacebookManager.sessionOpenedEvent += getFriends;
				FacebookManager.loginFailedEvent += loginFailedEvent;
				FacebookManager.dialogCompletedWithUrlEvent += requestCompleted;
				FacebookManager.dialogFailedEvent += requestFailed;
		}

		void OnDisable()
		{
				FacebookManager.sessionOpenedEvent -= getFriends;
				FacebookManager.loginFailedEvent -= loginFailedEvent;
				FacebookManager.dialogCompletedWithUrlEvent -= requestCompleted;
				FacebookManager.dialogFailedEvent -= requestFailed;
		}
		
		void OnDestroy()
		{
				FacebookManager.sessionOpenedEvent -= getFriends;
				FacebookManager.loginFailedEvent -= loginFailedEvent;
				FacebookManager.dialogCompletedWithUrlEvent -= requestCompleted;
				FacebookManager.dialogFailedEvent -= requestFailed;
		}

		/// <summary>
		/// With no valid session, this starts a login, and getFriends then runs from
		/// sessionOpenedEvent. With a valid session, getFriends is called directly.
		/// </summary>
		public void inviteFriends () {
				CommonAPI.debug("invite friends");
				Prime31.Json.useSimpleJson = true;
				FacebookCombo.init();
				CommonAPI.debug("initializing");
				if (!FacebookCombo.isSessionValid()) {
						FacebookCombo.loginWithReadPermissions(new string[]{"email", "user_birthday", "user_location" });
				} else {
						getFriends();
				}
		}

		private void getFriends() {
				// The response arrives asynchronously in getFriendsHandler.
				Facebook.instance.graphRequest("me/friends?fields=installed,name", Prime31.HTTPVerb.GET, getFriendsHandler);
		}

		private void getFriendsHandler(string error, object result) {
				if (error != null) {
						CommonAPI.debug("error:"+ error);
						GameObject.Find("ViewController").GetComponent<ViewController>().showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, game.getGameData().getTextByRefId("facebookError"), null, 0);
				} else {
						// The cast assumes the parsed result is a Dictionary<string, object>; any
						// other type makes it throw InvalidCastException.
						Dictionary<string, object> hashResult = (Dictionary<string, object>)result;
						filterFriendsInstalled(hashResult);
				}
		}

		private void filterFriendsInstalled(Dictionary<string, object> hashResult) {
				WyrmTale.JSON validJson = new WyrmTale.JSON();
				// The dictionary is encoded back to a JSON string so that WyrmTale.JSON can read
				// its "data" array of friends.
				validJson.serialized = Prime31.Json.encode(hashResult);
				WyrmTale.JSON[] arrJson = validJson.ToArray<WyrmTale.JSON>("data");
				List<string> installedIDs = new List<string>();
				List<string> uninstalledIDs = new List<string>();
				foreach (WyrmTale.JSON friend in arrJson) {
						// A friend counts as installed whenever the key is present, whatever its
						// value is.
						if (friend.fields.ContainsKey("installed")) {
								installedIDs.Add(friend.ToString("id"));
						}else {
								uninstalledIDs.Add(friend.ToString("id"));
						}
				}
				// Above 20 friends without the app, 20 are drawn at random without repeats. Each
				// pick is removed, so the range shrinks: with 25 ids the first index comes from
				// 0–24, the next from 0–23, and so on.
				if (uninstalledIDs.Count > 20) {
						List<string> temp = new List<string>();
						int total = uninstalledIDs.Count;
						for (int i = 0; i < 20; i++) {
								int rand = UnityEngine.Random.Range(0,uninstalledIDs.Count);
								temp.Add(uninstalledIDs[rand]);
								uninstalledIDs.RemoveAt(rand);
						}
						uninstalledIDs = temp;
				}
				string excludedID = string.Join(",",installedIDs.ToArray());
				string invitedIDs = string.Join(",",uninstalledIDs.ToArray());
				CommonAPI.debug("excludedID:"+excludedID);
				// Split turns the joined string back into an array. With no installed friends,
				// Join gives "" and the array holds one empty string.
				string[] ex = excludedID.Split(',');
				string[] invit = invitedIDs.Split(',');
				Dictionary<string, object> dict;
				dict = new Dictionary<string, object>();
				dict.Add("title", "Spirit Horizon");
				dict.Add("message", "Join Izec in his adventure: Spirit Horizon");
				dict.Add("exclude_ids", ex);
				dict.Add("max_recipients", Constants.MAX_RECIPIENT);
				FacebookCombo.showDialog("apprequests", dict);
		}

		void loginFailedEvent( P31Error error )
		{
				CommonAPI.debug( "error logging in " + error );
				GameObject.Find("ViewController").GetComponent<ViewController>().showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, game.getGameData().getTextByRefId("facebookError"), null, 0);
		}

		/// <summary>
		/// Collects every value that follows an '=' in the URL. Adding '&amp;' gives the last value
		/// an end marker. Each pass takes the text between the first '=' and the first '&amp;',
		/// then cuts the string after that '&amp;'. For example, "x?a=1&amp;b=2&amp;" yields "1",
		/// then "2", and stops when no '=' is left.
		/// </summary>
		void requestCompleted(string url) {
				CommonAPI.debug("dialogCompletedWithUrlEvent: "+url);
				string remainingUrl = url + "&";
				List<string> list = new List<string>();
				bool check = true;
				while (remainingUrl.Contains("=")) {
						string idFriend = remainingUrl.Substring(remainingUrl.IndexOf('=')+1, remainingUrl.IndexOf('&')-remainingUrl.IndexOf('=')-1);
						list.Add(idFriend);
						remainingUrl = remainingUrl.Substring(remainingUrl.IndexOf('&')+1);
				}
				NetworkController networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
				// All collected values are sent, including the value of any parameter in the URL.
				networkController.sendInviteFriends(list);
		}

		void requestFailed(P31Error error) {
				CommonAPI.debug("requestFailedEvent: "+error);
				GameObject.Find("ViewController").GetComponent<ViewController>().showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, game.getGameData().getTextByRefId("facebookError"), null, 0);
		}
}
