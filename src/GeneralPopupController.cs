/*
 * showPopup has to run before the other methods, because setContent, called from it, fills every
 * widget field. It also stores popupToClose and mallRefID, which dismissGeneralPopup and
 * buySelectedItem read later. For a purchase, the yes button reaches buySelectedItem, which hands
 * the stored ref id to ItemMallController, and disableYesNoBuy greys out both buy buttons.
 */
using UnityEngine;

/// <summary>
/// Controller of the general popup (Panel_GeneralPopup): a message with OK, the quit question
/// with yes/no, the social shard reward with OK, or a purchase to confirm with yes/no.
/// </summary>

public class GeneralPopupController : MonoBehaviour {

	private ViewController viewController;
	private CommonScreenObject commonScreenObject;
	private UILabel textGeneral;
	private GameObject textQuit;
	private GameObject textShard;
	private GameObject button_ok;
	private GameObject button_yes;
	private GameObject button_no;
	private GameObject button_yesBuy;
	private GameObject button_noBuy;
	/// <summary>
	/// Name of a scene object to destroy along with this popup; null means nothing else is closed.
	/// </summary>
	private string popupToClose;
	/// <summary>
	/// Stored only so buySelectedItem can pass it on; it is unused for the other popup types.
	/// </summary>
	private int mallRefID;

	void Awake () {
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
	}

	//the popup's own children (other popups have a button_ok too)
	private void setContent(){
		// GameObject.Find returns only active objects, so the popup has to be in the scene and
		// active before showPopup runs.
		Transform popup = GameObject.Find("Panel_GeneralPopup").transform;
		textGeneral = popup.Find("textGeneral").GetComponent<UILabel>();
		textQuit = popup.Find("textQuit").gameObject;
		textShard = popup.Find("textShard").gameObject;
		button_ok = popup.Find("button_ok").gameObject;
		button_yes = popup.Find("button_yes").gameObject;
		button_no = popup.Find("button_no").gameObject;
		button_yesBuy = popup.Find("button_yesBuy").gameObject;
		button_noBuy = popup.Find("button_noBuy").gameObject;

		// Everything is hidden first, so widgets from the previous type don't stay visible;
		// showPopup then turns on just the set for the requested type.
		textGeneral.gameObject.SetActive(false);
		textQuit.SetActive(false);
		textShard.SetActive(false);
		button_ok.SetActive(false);
		button_yes.SetActive(false);
		button_no.SetActive(false);
		button_yesBuy.SetActive(false);
		button_noBuy.SetActive(false);
	}

	public void showPopup(GeneralPopupType aType, string aDisplayText, string aPopupToClose, int aMallRefID){
		popupToClose = aPopupToClose;
		mallRefID = aMallRefID;
		setContent();

		switch(aType){
			case GeneralPopupType.GeneralPopupTypeGeneral:
				textGeneral.gameObject.SetActive(true);
				button_ok.SetActive(true);
				break;
			case GeneralPopupType.GeneralPopupTypeQuit:
				textQuit.SetActive(true);
				button_yes.SetActive(true);
				button_no.SetActive(true);
				break;
			case GeneralPopupType.GeneralPopupTypeShard:
				textShard.SetActive(true);
				button_ok.SetActive(true);
				break;
			case GeneralPopupType.GeneralPopupTypeBuyConfirmation:
				textGeneral.gameObject.SetActive(true);
				button_yesBuy.SetActive(true);
				button_noBuy.SetActive(true);
				break;
		}
		// A null text keeps the label's current text. For the Quit and Shard types the text still
		// goes to textGeneral, even though that label stays hidden.
		if(aDisplayText != null){
			textGeneral.text = aDisplayText;
		}
	}

	public void changeGeneralText(string aText){
		textGeneral.text = aText;
	}

	//closes the popup and the popup it was asked to close with it
	public void dismissGeneralPopup(){
		// If no object has that name, Find returns null and destroyPrefabImmediate does nothing.
		if(popupToClose != null){
			commonScreenObject.destroyPrefabImmediate(GameObject.Find(popupToClose));
		}
		viewController.closeGeneralPopup();
	}

	//BUY CONFIRMATION
	//------------------------------------------------------------------------------------------------------
	public void buySelectedItem(){
		GameObject.Find("ItemMallController").GetComponent<ItemMallController>().buyItem(mallRefID);
	}

	//no second purchase while the first is on its way
	public void disableYesNoBuy(){
		// UpdateColor is called after isEnabled so the buttons also look disabled.
		button_yesBuy.GetComponent<UIButton>().isEnabled = false;
		button_yesBuy.GetComponent<UIButton>().UpdateColor(false, true);
		button_noBuy.GetComponent<UIButton>().isEnabled = false;
		button_noBuy.GetComponent<UIButton>().UpdateColor(false, true);
	}

	public void linkToAppStore(){
		// For any other publisher that is not in Arabic, nothing is opened.
		if(Constants.PUBLISHER == "WELVONIX"){
			Application.OpenURL("market://details?id=com.examplepublisher.spirithorizonsea");
		}else{
			if(Constants.LANGUAGE == LanguageType.kLanguageTypeArabic){
				Application.OpenURL("market://details?id=com.examplestudio.spirithorizonarabic");
			}
		}
	}
}
