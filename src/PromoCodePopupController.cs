/*
 * Drives the promo-code popup. Awake caches controllers, fills the static labels from localized
 * text (the title is upper-cased only for English), clears the stored code and requests a code
 * from NetworkController. loadPromoCode reads the reply's "value" object, stores and shows the
 * code and PIN, and slides the panel in. sendEmail opens a mailto link holding both values, and
 * openIAHURL opens the address kept in a game constant.
 */
using System;
using UnityEngine;
using WyrmTale;

public class PromoCodePopupController : MonoBehaviour
{
	Game game;
	CommonScreenObject commonScreenObject;
	NetworkController networkController;
		
	string promoCode;
	string pinCode;
	
	// Use this for initialization
	void Awake ()
	{
		game							= GameObject.Find("Game").GetComponent<Game>();
		commonScreenObject				= GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		networkController				= GameObject.Find("NetworkController").GetComponent<NetworkController>();
		
		if(Constants.LANGUAGE == LanguageType.kLanguageTypeEnglish)
		{
			GameObject.Find("PromoCode_title").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo01").ToUpper();
		}
		else
		{	
			GameObject.Find("PromoCode_title").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo01");
		}
		GameObject.Find("PromoHeaderText2").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo02");
		GameObject.Find("sendEmailLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo03");
		GameObject.Find("findOutMoreLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo04");
		GameObject.Find("websiteLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo05");
		
		// Cleared before the request, so sendEmail does nothing until loadPromoCode has stored a
		// code.
		promoCode = string.Empty;
		networkController.getPromoCodeIAH();
	}
	
	public void loadPromoCode(string JSONString)
	{
		WyrmTale.JSON json 				= new WyrmTale.JSON(); 
		WyrmTale.JSON jsonValue 		= new WyrmTale.JSON();

		json.serialized					= JSONString;
		// The code and PIN sit inside a "value" object, so it is re-wrapped before those keys are
		// read.
		jsonValue.serialized			= json.ToJSON("value").serialized;
		
		promoCode							= jsonValue.ToString("promoCodeID");
		pinCode 							= jsonValue.ToString("pinCode");
		GameObject.Find("CardnoLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo07")+" "+jsonValue.ToString("promoCodeID");
		GameObject.Find("PINnoLabel").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("promo08")+" "+jsonValue.ToString("pinCode");
		
		GameObject PromoCodePopupObject 		= GameObject.Find("Panel_PromoCodePopup");
		TweenPosition anim 				= PromoCodePopupObject.GetComponent<TweenPosition>();
		anim.enabled 					= true;
		// The panel slides from y 2000, off screen, to the centre with a duration of 1.
		commonScreenObject.tweenPosition(anim, new Vector3(0, 2000, 0), Vector3.zero, 1, null, string.Empty);
	}
	
	public void openIAHURL()
	{
		CommonAPI.debug("IAH URL: "+game.getGameData().getConstant("THAI_PROMO_WEB_URL"));
		Application.OpenURL(game.getGameData().getConstant("THAI_PROMO_WEB_URL"));
		
	}

	public void sendEmail()
	{
		// Guards against mailing before a code has arrived; pinCode is read only when promoCode is
		// set.
		if(promoCode!=string.Empty)
		{
			string subject 	= escapeString("Promo Code");
			string body 	= escapeString(game.getGameData().getTextByRefId("promo07")+" "+promoCode+" "+game.getGameData().getTextByRefId("promo08")+" "+pinCode);
			Application.OpenURL("mailto:?subject=" + subject+ "&body=" + body);
		}
	}
	
    private string escapeString(string text)
    {
        return WWW.EscapeURL(text).Replace("+", "%20");
    }
}
