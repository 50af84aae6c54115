using UnityEngine;
using WyrmTale;

/// <summary>
/// SUBSCRIBER script.
/// The attached controls as an instance <see cref="allInbox.cs"/> prototype
/// to show: gift from system notification - which could be from login bonus or mystery box lottery
/// </summary>
public class InboxSystemScript : MonoBehaviour {

	private Inbox inboxData; // instance of <see cref="Inbox"> data model to parse JSON data from API;
	private int index; // counter for this instance to keep track in what order it is displaed in the list

	// instance UI prefab GameObject
	public GameObject content_bg = null;
	/// <summary>
	/// These fields are public, but Awake overwrites all of them from child paths, so Inspector
	/// values are not kept.
	/// </summary>
	public GameObject systemMessage = null;
	public GameObject claimButton = null;
	public GameObject senderPic = null;

	/// <summary>
	/// Initiate prefab GameObject reference before its data are set
	/// </summary>
	private void Awake() {
		content_bg = transform.FindChild("content_bg").gameObject;
		systemMessage = transform.FindChild("system_text").gameObject;
		senderPic = transform.FindChild("system_pic/fbPic").gameObject;
		claimButton = transform.FindChild("button_systemClaim").gameObject;

		claimButton.GetComponentInChildren<UILabel>().text = GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("UIText108");
	}
	
	/// <summary>
	/// Disable button
	/// Send request to <see cref="InboxController"> to claim gift from system to Prince
	/// </summary>
	public void claimGift(){
		disableClaimButton();
		// Same claim path as the other inbox rows, but with SYSTEM as the action.
		GameObject.Find("InboxController").GetComponent<InboxController>().sendClaimInboxOne(index, "SYSTEM");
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
	/// <param name="aNotice"> notice JSON data for each prefab instance</param>
	/// <param name="assignedIndex"></param>
	/// <param name="profilePic"> given from <see cref="allInbox.cs"> the cached FB profile photo Texture2D</param>
	public void setSystemContent(JSON aNotice, int assignedIndex, Texture2D profilePic){
		// Rows with an even index (0, 2, 4...) get a transparent background, which gives
		// alternating row shading.
		if (assignedIndex % 2 == 0) {
			// turn off background for even numbers
            content_bg.GetComponent<UISprite>().alpha = 0.0f;
        }

		inboxData = new Inbox(aNotice);
		index = assignedIndex;

		systemMessage.GetComponent<UILabel>().text = inboxData.getText();

		// quantity will be -1 to show that these are system auto message notices
		if(inboxData.getQty() > 0){
			// A quantity of zero also hides the button, not only -1.
			claimButton.SetActive(true);
		} else {
			claimButton.SetActive(false);
        }

		// No download happens here. The caller passes an already loaded texture, so many system
		// rows can use the same one.
		senderPic.GetComponent<UITexture>().mainTexture = profilePic;
	}
}
