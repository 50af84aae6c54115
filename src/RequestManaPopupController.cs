/*
 * Runs the popup shown when the player lacks mana, offering either to buy mana through the item
 * mall or to ask Facebook friends for it. Awake fills every label from the text table and the
 * first MANA mall item, and enables the ask button only for a social id other than "-1". askMana
 * opens a Facebook session if needed; sessionOpenedEvent, or an already valid session, leads to
 * getFriends, whose graph result is filtered and shown in an app-request dialog. When that dialog
 * completes, the ids in its returned URL are passed to NetworkController.sendRequestFriend.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using WyrmTale;
using System;

public class RequestManaPopupController : MonoBehaviour {
    protected const string sendRequestID = "YOUR_SEND_REQUEST_ID";
    private Game game;
	private List<MallItem> manaMallRef;
	private Dictionary<string, object> hashResult;
	
	public RequestManaPopupController()
	{
		
	}
	
	// Use this for initialization
	void Awake ()
	{	
		game = GameObject.Find("Game").GetComponent<Game>();	
		setContent();
	}
	
	/// <summary>
	/// The handlers are attached only while the popup is enabled, so the static Facebook events do
	/// not call into a disabled popup.
	/// </summary>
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
	
	/// <summary>
	/// Removing a delegate that is not attached does nothing, so repeating these removals after
	/// OnDisable has no effect.
	/// </summary>
	void OnDestroy()
	{
		// Remove all the event handlers
		FacebookManager.sessionOpenedEvent -= getFriends;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= requestCompleted;
		FacebookManager.dialogFailedEvent -= requestFailed;
	}
	
	public void setContent()
	{

		// Lists the mall items of type MANA. Only the first is used, here and in buyMana, and an
		// empty list makes the index below throw.
		manaMallRef = game.getGameData().getItemByItemType("MANA");
		GameObject.Find("noManaTextTop").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana02");
		GameObject.Find("noManaTextBottom").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana03");
		GameObject.Find("askTextTop").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana08");
		GameObject.Find("askTextBottom").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana04");
		GameObject.Find("buyManaTextTop").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana09");
		GameObject.Find("buyManaTextBottom").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana10");
		CommonAPI.debug("mana price: "+ manaMallRef[0].getPriceShard().ToString());
		GameObject.Find("buyManaButtonLabel").GetComponent<UILabel>().text = manaMallRef[0].getPriceShard().ToString();
		// Only English and Bahasa titles are upper-cased; other languages show the text as stored.
		if(Constants.LANGUAGE == LanguageType.kLanguageTypeEnglish || Constants.LANGUAGE == LanguageType.kLanguageTypeBahasa){
			GameObject.Find("noMana_title").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana01").ToUpper();
			GameObject.Find("askManaButtonLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana06").ToUpper();
		}else{
			GameObject.Find("noMana_title").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana01");
			GameObject.Find("askManaButtonLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("requestMana06");
		}
		GameObject askManaButton = GameObject.Find("askManaButton");
		
		// A social id of "-1" disables the ask button and greys its label; any other value enables
		// it.
		if(game.getPlayer().getSocialId() != "-1"){
			askManaButton.GetComponent<UIButton>().isEnabled = true;
			askManaButton.GetComponent<UIButton>().UpdateColor(true,true);
			
		}else{
			askManaButton.GetComponent<UIButton>().isEnabled = false;
			askManaButton.GetComponent<UIButton>().UpdateColor(false,true);
			GameObject.Find("askManaButtonLabel").GetComponent<UILabel>().color = Color.grey;
		}
	}
	
    private void getFriends()
    {
		CommonAPI.debug("getFriends");
		// Asks the graph API for the friend list with the installed field; the reply arrives in
		// getFriendsHandler.
		Facebook.instance.graphRequest( "me/friends?fields=installed,name", HTTPVerb.GET, getFriendsHandler);
	}
	
	private void getFriendsHandler( string error, object result )
	{
		CommonAPI.debug("after request");
		// On error the flow ends after logging and no dialog is shown.
		if(error != null)
		{
			CommonAPI.debug("error:"+error);
			return;
		}	
		hashResult = (Dictionary<string, object>)result;
		filterFriends();
		
	}
	
	private void filterFriends(){
		JSON json = new JSON();
		
		// The dictionary is encoded back to text so the WyrmTale JSON wrapper can read its "data"
		// array of friend objects.
		json.serialized = Json.encode(hashResult);
		
		JSON[] customFriendsArray = json.ToArray<JSON>("data");
		
		List<string> excludedArray = new List<string>();
		List<string> requestArray = new List<string>();
		
		foreach( JSON jsonFriend in customFriendsArray )
		{
			// Friends whose object lacks an installed field go to the exclude list; those that
			// have it are the request candidates.
			if( !jsonFriend.fields.ContainsKey( "installed" ) )
			{
				excludedArray.Add(jsonFriend.ToString("id"));
			}
			else{
				requestArray.Add(jsonFriend.ToString("id"));
			}
		}
		
		// More than 20 candidates are cut to 20 picked at random, and removing each pick keeps
		// them distinct. With 25 candidates, each pass draws an index below the shrinking count
		// (25, 24, down to 6).
		if( requestArray.Count > 20 )
		{
			List<string> randomRequestArray = new List<string>();
			for(var i = 0; i<20; i++){
				var randomIndex = UnityEngine.Random.Range(0,requestArray.Count);
				randomRequestArray.Add(requestArray[randomIndex]);
				requestArray.RemoveAt(randomIndex);
				
			}
			requestArray = randomRequestArray;
		}
		
		var excludedID = string.Join( ",", excludedArray.ToArray() );
		var requestID = string.Join( ",", requestArray.ToArray() );
		CommonAPI.debug("excludedID:"+excludedID);
		
		// Joining and splitting turns the lists into string arrays; an empty list joins to "" and
		// splits into one empty string.
		string[] excludedArr = excludedID.Split(new char[] {','});
		string[] requestArr = requestID.Split(new char[] {','});
		
		// The dialog gets the exclude list and a recipient cap from Constants.MAX_RECIPIENT.
		var requestDialogParams = new Dictionary<string,object>
		{
			{ "title", "Spirit Horizon" },
			{ "message", "Spirit Horizon"},
			{ "exclude_ids",excludedArr},
			{ "max_recipients", Constants.MAX_RECIPIENT }
		};
		
		FacebookCombo.showDialog( "apprequests", requestDialogParams );
	}
	
	private void loginFailedEvent( P31Error error )
	{
		CommonAPI.debug( "error logging in " + error );
	}
	
	
	/// <summary>
	/// Collects every value that follows an '=' in the returned URL. A trailing '&amp;' is appended
	/// so the last value also ends at an '&amp;'; each pass takes the text between the first '='
	/// and the first '&amp;', then drops everything up to that '&amp;'. For "x?a=1&amp;b=2", this
	/// yields "1", then "2", then the remainder is empty and the loop ends. Each '=' must come
	/// before the next '&amp;', otherwise the length is negative and Substring throws.
	/// </summary>
	private void requestCompleted( string url )
	{
		CommonAPI.debug( "dialogCompletedWithUrlEvent: " + url );
		var searchToken = '&';
		string userId;
			var friendListed = new List<string>();
		url += searchToken;
		while (url.Contains("="))
		{
			userId = url.Substring(url.IndexOf('=') + 1, url.IndexOf('&') - url.IndexOf('=') - 1);
			friendListed.Add(userId);
			url = url.Substring(url.IndexOf(searchToken) + 1);
		}
	
		GameObject.Find("NetworkController").GetComponent<NetworkController>().sendRequestFriend(friendListed);
	}
	
	
	private void requestFailed( P31Error error )
	{
		CommonAPI.debug( "dialogFailedEvent: " + error );
	}
	
	public void buyMana(){
		// The mall ref id must be numeric for Convert.ToInt32; the purchase itself is left to
		// ItemMallController.buyItem.
		GameObject.Find("ItemMallController").GetComponent<ItemMallController>().buyItem(Convert.ToInt32(manaMallRef[0].getMallItemRefId()));
	}
	
	public void askMana(){
		Json.useSimpleJson = true;
		FacebookCombo.init();
		
			// Without a valid session the read-permission login runs, and getFriends follows from
			// sessionOpenedEvent once a session opens; a failed login is only logged through
			// loginFailedEvent.
			if( !FacebookCombo.isSessionValid() )
			{
				CommonAPI.debug("logging in");
				FacebookCombo.loginWithReadPermissions( new string[] { "email", "user_birthday", "user_location" } );
			}else{
				CommonAPI.debug("getting friends");
				getFriends();
			}
	}
}
