using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WyrmTale;

/// <summary>
/// SUBSCRIBER script.
/// The attached controls as an instance <see cref="allInbox.cs"/> prototype
/// to show: mana collect notification
/// </summary>
public class InboxCollectScript : MonoBehaviour {

	private Inbox inboxData; // instance of <see cref="Inbox"> data model to parse JSON data from API;
	private int index; // counter for this instance to keep track in what order it is displaed in the list

	// instance UI prefab GameObject
	private GameObject content_bg = null;
	private GameObject giftMessage = null;
	private GameObject senderPic = null;
	private GameObject claimButton = null;

	private bool pictureLoaded = false;

	/// <summary>
	/// Initiate prefab GameObject reference before its data are set
	/// </summary>
	private void Awake() {
		content_bg = transform.FindChild("content_bg").gameObject;
		giftMessage = transform.FindChild("friend_text").gameObject;
		senderPic = transform.FindChild("friend_pic/fbPic").gameObject;
		claimButton = transform.FindChild("button_inboxClaim").gameObject;

		// The label comes from the game text table, so the scene must hold a GameObject named Game
		// with a Game component.
		claimButton.GetComponentInChildren<UILabel>().text = GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("UIText108");
	}

	/// <summary>
	/// Disable button
	/// Send request to <see cref="InboxController"/> to claim gift to Prince
	/// </summary>
	public void claimGift(){
		// The button is disabled before sending, so a second tap cannot send another claim for the
		// same index.
		disableClaimButton();
		GameObject.Find("InboxController").GetComponent<InboxController>().sendClaimInboxOne(index, "COLLECT");
	}

	/// <summary>
	/// Turns the claim button into a send-back button with a new name, sprite and label. It is
	/// enabled again because claimGift disabled it.
	/// </summary>
	public void changeButtonSendBack(){
		// change button name and label
		claimButton.name = "button_inboxSendBack";
		claimButton.GetComponentInChildren<UISprite>().spriteName = "inbox-button-send";
		claimButton.GetComponentInChildren<UILabel>().text = GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("inboxText05");
		enableClaimButton();
	}

	/// <summary>
	/// Uses the same index as claimGift with SENDBACK as the action. The button is not disabled
	/// here.
	/// </summary>
	public void sendBackMana(){
		GameObject.Find("InboxController").GetComponent<InboxController>().sendClaimInboxOne(index,"SENDBACK");
	}

	/// <summary>
	/// enable button UI elements
	/// </summary>
	public void enableClaimButton(){
		claimButton.GetComponent<UIButton>().isEnabled = true;
		claimButton.GetComponent<UIButton>().UpdateColor(true, true);
	}
	
	/// <summary>
	/// disable button UI elements
	/// </summary>
	public void disableClaimButton(){
		claimButton.GetComponent<UIButton>().isEnabled = false;
		claimButton.GetComponent<UIButton>().UpdateColor(false, true);
	}

	/// <summary>
	/// SUBSCRIBER method
	/// Set prefab data for prefab GameObject that has been set by the publisher <see cref="InboxController"> 
	/// and the index that show the order in which this prefab is displayed in list
	/// </summary>
	/// <param name="aGift"> gift JSON data for each prefab instance</param>
	/// <param name="assignedIndex"></param>
	public void setGift(JSON aGift, int assignedIndex){
		// Rows with an even index (0, 2, 4...) get a transparent background, which gives
		// alternating row shading.
		if (assignedIndex % 2 == 0) {
            // turn off background for even numbers
			content_bg.GetComponent<UISprite>().alpha = 0.0f;
        }
		
		inboxData = new Inbox(aGift);
		index = assignedIndex;

		giftMessage.GetComponent<UILabel>().text = inboxData.getText();
	
		// Only the first setGift call starts a download. Later calls update the text and index but
		// keep the existing picture.
		if(!pictureLoaded){
			pictureLoaded = true;
			StartCoroutine(retrieveProfilePic(inboxData.getSenderSocialID()));
        }
	}

	/// <summary>
	/// Handle the downloading of SENDER facebook profile photo
	/// </summary>
	private IEnumerator retrieveProfilePic (double FBID) {
		
		WWW www = new  WWW("https://graph.facebook.com/"+FBID+"/picture?type=square");
		
		yield return www;
		
		CommonAPI.debug("***bytes:"+www.bytes);
		CommonAPI.debug("***error:"+www.error);
		
		// On any error, senderPic keeps whatever texture it already had.
		if (www.error == null) { 
			
			// LoadImage replaces this 50x50 size with the size of the downloaded image.
			Texture2D photo = new Texture2D(50,50,TextureFormat.RGB24,false);
			photo.LoadImage(www.bytes);

			senderPic.GetComponent<UITexture>().mainTexture = photo;
		}
	}
}
