/*
 * Fills a quest-completion popup. Fixed localized text is set on start, and the quest's star,
 * description, reward image and amount are set when updateScreenQuest is called, after which a
 * glow spins without stopping. Pressing OK plays the click sound and hands over to the view
 * controller's unlock popup.
 */
using UnityEngine;

public class CompleteQuestController: MonoBehaviour
{
	private Game game;
	private AudioController audioController;
	private CommonScreenObject commonScreenObject;
	private bool rotateFlip;

	/// <summary>
	/// References are taken in Awake so they already exist if updateScreenQuest is called before
	/// Start.
	/// </summary>
	private void Awake()
	{
		game = GameObject.Find("Game").GetComponent<Game>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		rotateFlip = false;
	}
	
	private void Start()
	{
		updateScreenText();
	}
	
	private void Update()
	{
	}

	private void updateScreenText()
	{
		GameData gameData = game.getGameData();
		GameObject questTitleLblGO = GameObject.Find("PopUpCompleteQuestTitleLbl");
		UILabel questTitleLblLabel = questTitleLblGO.GetComponent<UILabel>();
		questTitleLblLabel.text = gameData.getTextByRefId("UIText148");
		
		GameObject questPhraseLblGO = GameObject.Find("PopUpCompleteQuestPhraseLbl");
		UILabel questPhraseLblLabel = questPhraseLblGO.GetComponent<UILabel>();
		questPhraseLblLabel.text = gameData.getTextByRefId("inGameText110");

		GameObject questOkLblGO = GameObject.Find("PopUpCompleteQuestOkLbl");
		UILabel questOkLblLabel = questOkLblGO.GetComponent<UILabel>();
		questOkLblLabel.text = gameData.getTextByRefId("UIText102");
	}
	
	public void updateScreenQuest(AreaQuest aQuest)
	{
		//PopUpCompleteQuestStar
		GameObject questStarGO = GameObject.Find("PopUpCompleteQuestStar");
		UISprite questStarSprite = questStarGO.GetComponent<UISprite>();
		// Main quests get the gold star; every other quest type gets the blue one.
		if(aQuest.getQuestType() == QuestType.kQuestTypeMain)
			{
				questStarSprite.spriteName = "gold-star";
			}
			else{
				questStarSprite.spriteName = "blue-star";
			}

		GameObject questObjectiveLblGo = GameObject.Find("PopUpCompleteQuestObjectiveLbl");
		UILabel questObjectiveLblLabel = questObjectiveLblGo.GetComponent<UILabel>();
		questObjectiveLblLabel.text = aQuest.getQuestDescription();
		
		//PopUpCompleteQuestImage
		GameObject questImageGO = GameObject.Find("PopUpCompleteQuestImage");
		UISprite questImageSprite = questImageGO.GetComponent<UISprite>();
		
		questImageSprite.spriteName = CommonAPI.getAtlasQuestRewardTypePopUp(aQuest.getRewardType(), aQuest.getRewardRefId());
		
		GameObject questQtyLblGO = GameObject.Find("PopUpCompleteQuestQuantityLbl");
		UILabel questQtyLblLabel = questQtyLblGO.GetComponent<UILabel>();
		// Concatenating with an empty string turns the quantity into text.
		questQtyLblLabel.text = string.Empty + aQuest.getRewardQuantity();
		
		rotateGlow(false);
	}
	
	/// <summary>
	/// Each call runs one 4-second half turn and names rotateGlowComplete as its callback, which
	/// flips the direction flag and calls back here. The legs go from 0 to -179.999 and then from
	/// 179.999 to 0. Since -180 and 180 degrees are the same angle, the glow keeps turning the same
	/// way, one full turn every 8 seconds.
	/// </summary>
	private void rotateGlow(bool aFlip){
		GameObject glowGO = GameObject.Find("PopUpCompleteQuestGlow");		
		TweenRotation glowTR = glowGO.GetComponent<TweenRotation>();
		if(aFlip == false){
			commonScreenObject.tweenRotation(glowTR, new Vector3(0f,0f,0f), new Vector3(0f,0f,-179.999f),4f,gameObject,"rotateGlowComplete");
		}else{
			commonScreenObject.tweenRotation(glowTR, new Vector3(0f,0f,179.999f), new Vector3(0f,0f,0f),4f,gameObject,"rotateGlowComplete");
		}	
	}

	private void destroyScreen(){

		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		viewController.startUnlockPopUp();
	}
	
	private void rotateGlowComplete(){
		if(rotateFlip == false){
			rotateFlip = true;
		}else{
			rotateFlip = false;
		}
		rotateGlow(rotateFlip);
	}
	
	//Ok click
	public void okClick(){
		CommonAPI.debug("Ok click");
		audioController.playButtonAudio();
		destroyScreen();
	}
}
