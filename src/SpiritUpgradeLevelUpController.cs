/*
 * Plays the level-up result screen. It fills in the spirit image, the old and new level and the
 * skill descriptions, then runs a chain of timers and tween callbacks that fills a bar, slides the
 * spirit left, pops in the level and skill panels and closes the screen three seconds later.
 * updateScreenInfo starts the chain, and each later step is triggered only by the one before it.
 */
using UnityEngine;

public class SpiritUpgradeLevelUpController : MonoBehaviour {
	
	AudioController audioController;
	Game game;
	CommonScreenObject commonScreenObject;
	
	void Awake () {
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController>();
		game = GameObject.Find ("Game").GetComponent<Game>();
		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Shows the previous level as the current level minus one, so the spirit must already hold its
	/// new level when this is called. The bar starts filling after 0.5 s.
	/// </summary>
	public void updateScreenInfo (int aSpiritIndex) {
		GameData gameData = game.getGameData ();
		Spirit spirit = gameData.getSpirit (aSpiritIndex);

		GameObject iconObject = GameObject.Find ("SpiritUpgradeLevelUpImage");
		UITexture icon = iconObject.GetComponent<UITexture>();
		icon.mainTexture = commonScreenObject.loadTexture ("Texture/Spirit/"+spirit.getSpiritRefId ());
		
		GameObject levelPreviousObject = GameObject.Find ("SpiritUpgradeLevelUpLevelPreviousLbl");
		UILabel levelPrevious = levelPreviousObject.GetComponent<UILabel>();
		levelPrevious.text = "LV "+(spirit.getLevel()-1);
		
		GameObject levelCurrentObject = GameObject.Find ("SpiritUpgradeLevelUpLevelCurrentLbl");
		UILabel levelCurrent = levelCurrentObject.GetComponent<UILabel>();
		levelCurrent.text = "LV "+spirit.getLevel();
		
		GameObject skillObject = GameObject.Find ("SpiritUpgradeLevelUpSkillLbl");
		UILabel skill = skillObject.GetComponent<UILabel>();
		skill.text = spirit.getSkillName ();
		
		GameObject skillPreviousObject = GameObject.Find ("SpiritUpgradeLevelUpSkillPreviousLbl");
		UILabel skillPrevious = skillPreviousObject.GetComponent<UILabel>();
		skillPrevious.text = spirit.getSkillDescriptionLevelPrevious ();
		
		GameObject skillCurrentObject = GameObject.Find ("SpiritUpgradeLevelUpSkillCurrentLbl");
		UILabel skillCurrent = skillCurrentObject.GetComponent<UILabel>();
		skillCurrent.text = spirit.getSkillDescriptionLevelCurrent ();
		
		Invoke ("startProgress", 0.5f);
	}
	
	void startProgress(){
		GameObject fgObject = GameObject.Find ("SpiritUpgradeLevelUpFg");
		TweenScale fgScale = fgObject.GetComponent<TweenScale>();
		// Scales the bar from zero width to full in 0.5 s; completion calls progressFgComplete.
		commonScreenObject.tweenScale (fgScale, new Vector3(0,1,1), Vector3.one, 0.5f, gameObject, "progressFgComplete");
	}
	
	/// <summary>
	/// The shine and the spirit slide together from x 0 to -150. Only the spirit tween reports
	/// completion, so the chain continues once.
	/// </summary>
	void moveSpiritToLeft(){
		GameObject shineObject = GameObject.Find ("Effect_SpiritUpgradeShine");
		TweenPosition shinePosition = shineObject.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition (shinePosition, new Vector3(0,30,0), new Vector3(-150,30,0), 0.5f, null, string.Empty);
		
		GameObject spiritObject = GameObject.Find ("SpiritUpgradeLevelUpImage");
		TweenPosition spiritPosition = spiritObject.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition (spiritPosition, new Vector3(0,30,0), new Vector3(-150,30,0), 0.5f, gameObject, "moveSpiritComplete");
	}
	
	/// <summary>
	/// Staggers the two panels: the level panel appears after 0.01 s and the skill panel after 0.2
	/// s.
	/// </summary>
	void showScreenStats(){
		Invoke ("showScreenLevel", 0.01f);
		Invoke ("showScreenSkill", 0.2f);
	}
	
	void showScreenLevel(){
		GameObject levelObject = GameObject.Find ("SpiritUpgradeLevelUpLevel");
		TweenScale levelScale = levelObject.GetComponent<TweenScale>();
		commonScreenObject.tweenScale (levelScale, Vector3.zero, Vector3.one, 0.4f, null, string.Empty);
	}
	
	void showScreenSkill(){
		GameObject skillObject = GameObject.Find ("SpiritUpgradeLevelUpSkill");
		TweenScale skillScale = skillObject.GetComponent<TweenScale>();
		// Only the skill tween calls back, because it finishes last, about 0.6 s after
		// showScreenStats.
		commonScreenObject.tweenScale (skillScale, Vector3.zero, Vector3.one, 0.4f, gameObject, "showScreenStatsComplete");
	}
	
	void destroyScreen(){
		ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
		viewController.destroySpiritUpgradeLevelUp ();
	}
	
	void progressFgComplete(){
		moveSpiritToLeft ();
	}
	
	void moveSpiritComplete(){
		showScreenStats ();
	}
	
	/// <summary>
	/// Keeps the result on screen for 3 s before destroying it.
	/// </summary>
	void showScreenStatsComplete(){
		Invoke ("destroyScreen", 3f);
	}
}
