using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WyrmTale;

/// <summary>
/// SUBSCRIBER script.
/// The attached controls as an instance <see cref="allInbox.cs"/> prototype
/// to show: mana help request from friend notification
/// </summary>
public class InboxHelpScript : MonoBehaviour {

	private Inbox inboxData; // instance of <see cref="Inbox"> data model to parse JSON data from API;
	private int index; // counter for this instance to keep track in what order it is displaed in the list

	// instance UI prefab GameObject
	public GameObject content_bg = null;
	/// <summary>
	/// These fields are public, but Awake reassigns them from child paths, so values set in the
	/// Inspector are replaced.
	/// </summary>
	public GameObject helpMessage = null;
	public GameObject senderPic = null;
	public GameObject helpButton = null;

	private bool pictureLoaded = false;

	/// <summary>
	/// Initiate prefab GameObject reference before its data are set
	/// </summary>
	private void Awake() {
		content_bg = transform.FindChild("content_bg").gameObject;
		helpMessage = transform.FindChild("help_text").gameObject;
		senderPic = transform.FindChild("help_pic/fbPic").gameObject;
		helpButton = transform.FindChild("button_inboxHelp").gameObject;

		// The label comes from the game text table, so a GameObject named Game must exist when
		// Awake runs.
		helpButton.GetComponentInChildren<UILabel>().text = GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("inboxText06");
	}

	/// <summary>
	/// Disable button
	/// Send request to <see cref="InboxController"> to help friend to Prince
	/// </summary>
	public void helpFriend(){
		// The button is disabled first, so repeated taps cannot send more HELP requests for this
		// index.
		disableHelpButton();
		GameObject.Find("InboxController").GetComponent<InboxController>().sendClaimInboxOne(index, "HELP");
	}

	/// <summary>
	/// enable button UI elements
	/// </summary>
	public void enableHelpButton(){
		helpButton.GetComponent<UIButton>().isEnabled = true;
		helpButton.GetComponent<UIButton>().UpdateColor(true, true);
	}
	
	/// <summary>
	/// disable help UI elements
	/// </summary>
	public void disableHelpButton(){
		helpButton.GetComponent<UIButton>().isEnabled = false;
		helpButton.GetComponent<UIButton>().UpdateColor(false, true);
	}

	/// <summary>
	/// SUBSCRIBER method
	/// Set prefab data for prefab GameObject that has been set by the publisher <see cref="InboxController"> 
	/// and the index that show the order in which this prefab is displayed in list
	/// </summary>
	/// <param name="aRequest"> request JSON data for each prefab instance</param>
	/// <param name="assignedIndex"></param>
	public void setRequest(JSON aRequest, int assignedIndex){
		// Rows with an even index (0, 2, 4...) get a transparent background, which gives
		// alternating row shading.
		if (assignedIndex % 2 == 0) {
			// turn off background for even numbers
            content_bg.GetComponent<UISprite>().alpha = 0.0f;
        }
		
		inboxData = new Inbox(aRequest);
		index = assignedIndex;

		helpMessage.GetComponent<UILabel>().text = inboxData.getText();

		// Only the first call downloads a picture. A later setRequest keeps the first sender's
		// picture.
		if(!pictureLoaded){
			pictureLoaded = true;
			StartCoroutine(retrieveProfilePic(inboxData.getSenderSocialID()));
        }
	}
	
	/// <summary>
	/// Handle the downloading of SENDER facebook profile photo
	/// </summary>
	private IEnumerator retrieveProfilePic (double FBID) {
		CommonAPI.debug("https://graph.facebook.com/"+FBID+"/picture?type=square");

		WWW www = new  WWW("https://graph.facebook.com/"+FBID+"/picture?type=square");
		
		yield return www;
		
		CommonAPI.debug("***bytes:"+www.bytes);
		CommonAPI.debug("***error:"+www.error);
		
		// On an error, senderPic keeps its current texture.
		if (www.error == null) { 
			
			// LoadImage resizes the texture to match the downloaded image.
			Texture2D photo = new Texture2D(50,50,TextureFormat.RGB24,false);
			photo.LoadImage(www.bytes);

			senderPic.GetComponent<UITexture>().mainTexture = photo;
		}
	}
}
