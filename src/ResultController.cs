/*
 * Drives the post-battle result panel as a chain of timed steps. Each step is started either by
 * Invoke with a delay or by handing this object and the next method's name to a CommonScreenObject
 * tween helper. updateProgressBar fills the stats and slides the progress icon. checkWinning then
 * picks a star or try-again label, the doors close, and the win banner or the lose buttons follow.
 * On a win the doors reopen, the score bar fills in coloured runs and Update counts the score up.
 * The leaderboard then slides aside so the pointer marks the player's row. Leaderboard rows are
 * kept in gridObjectArray by index for later lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// * Manage most screen in Result Panel
public class ResultController : MonoBehaviour
{
	/// <summary>
	/// These collaborators are looked up by scene object name in Awake, and nearly every step below
	/// goes through them.
	/// </summary>
	private AudioController audioController;
	private CommonScreenObject commonScreenObject;
	private Game game;
	
	/// <summary>
	/// Channel values are written on the 0-255 scale and divided by 255 to fit Color's 0..1 range.
	/// showScreenProgressBar uses bar1 to bar5 in sequence, each run laying the next colour over
	/// the previous one.
	/// </summary>
	private Color bar1Color = new Color(0, (float)115/255, (float)176/255);
	private Color bar2Color = new Color((float)77/255, (float)192/255, (float)151/255);
	private Color bar3Color = new Color((float)81/255, (float)173/255, (float)70/255);
	private Color bar4Color = new Color((float)213/255, (float)96/255, (float)45/255);
	private Color bar5Color = new Color((float)254/255, (float)167/255, (float)73/255);
	
	/// <summary>
	/// Leaderboard row objects in the order they were created, so position i matches leaderboard
	/// entry i. imageUpdateUI and updateArrowComplete index into it.
	/// </summary>
	private List<GameObject> gridObjectArray;
	
	/// <summary>
	/// Which coloured run of the score bar is being drawn. showDoorOpenComplete resets it to 0 and
	/// showProgressBarComplete advances it.
	/// </summary>
	private int scoreLoopCount;
	
	/// <summary>
	/// currentScore is the number on screen during the count-up, and scoreDiff is what is still
	/// left to add. Update does nothing while scoreDiff is 0, which it stays until
	/// showMultiplierComplete sets it.
	/// </summary>
	private int currentScore;
	private int scoreDiff;
	
	// Use this for initialization
	void Awake()
	{
		// GameObject.Find returns null when no active object has the name, so these objects must
		// already be present and active when this component wakes.
		this.audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		this.commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		this.game = GameObject.Find("Game").GetComponent<Game>();
		
		// Created empty here; updateScreenLeaderBoard only appends to it.
		this.gridObjectArray = new List<GameObject>();
		
		this.scoreLoopCount = 0;
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Counts the displayed score toward the stage score one step per frame, taking bigger
		// steps while more is left. Example with scoreDiff 1300: three steps of 125 leave 925,
		// twenty-four steps of 35 leave 85, nineteen steps of 4 leave 9, and nine steps of 1 reach
		// 0. That is 55 frames adding exactly 1300.
		if (this.scoreDiff > 1000) {
			this.currentScore += 125;
			this.scoreDiff -= 125;
			
			this.updateScreenScore(this.currentScore);
			
			if (this.scoreDiff <= 0) {
				this.moveScreenLeaderBoardOut();
			}
		}
		else if (this.scoreDiff > 100) {
			this.currentScore += 35;
			this.scoreDiff -= 35;
			
			this.updateScreenScore(this.currentScore);
			
			if (this.scoreDiff <= 0) {
				this.moveScreenLeaderBoardOut();
			}
		}
		else if (this.scoreDiff > 10) {
			this.currentScore += 4;
			this.scoreDiff -= 4;
			
			this.updateScreenScore(this.currentScore);
			
			if (this.scoreDiff <= 0) {
				this.moveScreenLeaderBoardOut();
			}
		}
		else if (this.scoreDiff > 0) {
			this.currentScore += 1;
			this.scoreDiff -= 1;
			
			this.updateScreenScore(this.currentScore);
			
			// Only this one-point step can take the remainder to zero, since each larger step runs
			// only while the remainder exceeds its size. The leaderboard then moves once, and
			// scoreDiff stays 0, so Update goes idle.
			if (this.scoreDiff <= 0) {
				this.moveScreenLeaderBoardOut();
			}
		}
	}
	
	/// <summary>
	/// Public entry to the result sequence. It sets the quest name label, fills the stats and
	/// mystery boxes, hides the continue button, and starts the icon animation one second later.
	/// </summary>
	public void updateProgressBar(string aQuestName)
	{	
		Player player = this.game.getPlayer();
		
		GameObject statusLabel = GameObject.Find("ResultProgressQuestLbl");
		UILabel statusUILabel = statusLabel.GetComponent<UILabel>();
		statusUILabel.text = aQuestName;
		
		this.updateScreenResult();
		this.showScreenContinue(false);
		
		// Show Progress Bar
		this.Invoke("showProgressIcon", 1.0f);
	}
	
	/*
	 * Invoke 
	 */
	private void showProgressIcon()
	{	
		this.audioController.playResultProgressAudio();
		
		Player player = this.game.getPlayer();
		
		// The defeated share sets both the icon's travel and, as t, its duration in seconds, so a
		// fuller bar takes longer to fill.
		float defeatedPercent = player.getDefeatedPercentage();
		float t = defeatedPercent * 1.0f;
		
		// Maps the share onto the 526-unit bar that starts at x -263. For example, 0.5 gives 263
		// and the icon ends at x 0, while 1.0 gives 526 and it ends at x 263. The int cast drops
		// any fraction.
		int lengthAdd = (int)(defeatedPercent * 526.0f); // 263.0f + 263.0f
		
		GameObject resultProgressBarIcon = GameObject.Find("ResultProgressBarIcon");
		TweenPosition resultProgressBarIconTweenPos = resultProgressBarIcon.GetComponent<TweenPosition>();
		
		// updateProgressBarComplete is named as the tween's follow-up, and it decides win or lose.
		this.commonScreenObject.tweenPosition(resultProgressBarIconTweenPos, new Vector3(-263.0f, 50.0f, 0.0f), new Vector3(-263.0f + (float)lengthAdd, 50.0f, 0.0f), t, this.gameObject, "updateProgressBarComplete");
	}
	
	/// <summary>
	/// Lose branch of the star step. It hides the star and pops the try-again label from zero to
	/// full scale over 0.5 s, after which showStarTryAgainComplete goes on to the doors.
	/// </summary>
	private void showStarLose()
	{
		GameObject resultProgressStarStar = GameObject.Find("ResultProgressStarStar");
		
		// Close star
		this.commonScreenObject.showImage(resultProgressStarStar, false);
		
		GameObject resultProgressStarTryAgainLbl = GameObject.Find("ResultProgressStarTryAgainLbl");
		UILabel resultProgressStarTryAgainUILabel = resultProgressStarTryAgainLbl.GetComponent<UILabel>();
		resultProgressStarTryAgainUILabel.text = this.game.getGameData().getTextByRefId("UIText160");
		
		TweenScale resultProgressStarTryAgainTweenScale = resultProgressStarTryAgainLbl.GetComponent<TweenScale>();
		
		this.commonScreenObject.tweenScale(resultProgressStarTryAgainTweenScale, Vector3.zero, Vector3.one, 0.5f, this.gameObject, "showStarTryAgainComplete");
		this.commonScreenObject.showImage(resultProgressStarTryAgainLbl, true);
	}
	
	/// <summary>
	/// Win branch of the star step. Main quests get one star sprite and every other quest type gets
	/// the other, scaled up over 0.4 s. The try-again label is hidden in case it was showing.
	/// </summary>
	private void showStar(QuestType aType)
	{
		this.audioController.playResultStarAudio();
		
		GameObject resultProgressStarStar = GameObject.Find("ResultProgressStarStar");
		
		UISprite starUISprite = resultProgressStarStar.GetComponent<UISprite>();
		if (aType == QuestType.kQuestTypeMain) {
			starUISprite.spriteName = "results_win_star";
		}
		else {
			starUISprite.spriteName = "bluestar";
		}
		
		TweenScale resultProgressStarTweenScale = resultProgressStarStar.GetComponent<TweenScale>();
		
		this.commonScreenObject.tweenScale(resultProgressStarTweenScale, Vector3.zero, Vector3.one, 0.4f, this.gameObject, "showStarComplete");
		this.commonScreenObject.showImage(resultProgressStarStar, true);
		
		// Close try again
		GameObject resultProgressStarTryAgainLbl = GameObject.Find("ResultProgressStarTryAgainLbl");
		this.commonScreenObject.showImage(resultProgressStarTryAgainLbl, false);
	}
	
	/// <summary>
	/// Both doors slide from off-screen at x ±1013 to x ±313 over the same 0.5 s. Only the right
	/// door's tween carries the showDoorCloseComplete follow-up, which is enough because both end
	/// together.
	/// </summary>
	private void showDoorClose()
	{
		GameObject leftDoor = GameObject.Find("ResultDoorLeft");
		TweenPosition leftDoorTweenPos = leftDoor.GetComponent<TweenPosition>();
		
		this.commonScreenObject.tweenPosition(leftDoorTweenPos, new Vector3(-1013.0f, 0.0f, 0.0f), new Vector3(-313.0f, 0.0f, 0.0f), 0.5f, null, string.Empty);
		this.commonScreenObject.showImage(leftDoor, true);
		
		GameObject rightDoor = GameObject.Find("ResultDoorRight");
		TweenPosition rightDoorTweenPos = rightDoor.GetComponent<TweenPosition>();
		
		this.commonScreenObject.tweenPosition(rightDoorTweenPos, new Vector3(1013.0f, 0.0f, 0.0f), new Vector3(313.0f, 0.0f, 0.0f), 0.5f, this.gameObject, "showDoorCloseComplete");
		this.commonScreenObject.showImage(rightDoor, true);
	}
	
	/// <summary>
	/// Reverses showDoorClose in 0.2 s while fading the background mask from 0.77 to 0 and pushing
	/// the clear banner from centre to x 800. The right door again carries the follow-up,
	/// showDoorOpenComplete.
	/// </summary>
	private void showDoorOpen()
	{
		GameObject resultProgressBgMask = GameObject.Find("ResultProgressBgMask");
		TweenAlpha resultProgressBgMaskTweenAlpha = resultProgressBgMask.GetComponent<TweenAlpha>();
		
		resultProgressBgMaskTweenAlpha.enabled = true;
		
		this.commonScreenObject.tweenAlpha(resultProgressBgMaskTweenAlpha, 0.77f, 0.0f, 0.2f, null, string.Empty);
		
		GameObject leftDoor = GameObject.Find("ResultDoorLeft");
		TweenPosition leftDoorTweenPos = leftDoor.GetComponent<TweenPosition>();
		
		this.commonScreenObject.tweenPosition(leftDoorTweenPos, new Vector3(-313.0f, 0.0f, 0.0f), new Vector3(-1013.0f, 0.0f, 0.0f), 0.2f, null, string.Empty);
		
		GameObject rightDoor = GameObject.Find("ResultDoorRight");
		TweenPosition rightDoorTweenPos = rightDoor.GetComponent<TweenPosition>();
		
		this.commonScreenObject.tweenPosition(rightDoorTweenPos, new Vector3(313.0f, 0.0f, 0.0f), new Vector3(1013.0f, 0.0f, 0.0f), 0.2f, this.gameObject, "showDoorOpenComplete");
		
		GameObject resultWinClear = GameObject.Find("ResultWinClear");
		TweenPosition resultWinClearTweenPos = resultWinClear.GetComponent<TweenPosition>();
		
		this.commonScreenObject.tweenPosition(resultWinClearTweenPos, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(800.0f, 0.0f, 0.0f), 0.2f, null, string.Empty);
	}
	
	/// <summary>
	/// Lose screen. It shows a random tip, fills the lose and button labels, and then reveals three
	/// buttons at staggered times.
	/// </summary>
	private void showLose()
	{
		GameData gameData = this.game.getGameData();
		// TUTORIAL
		int randId = CommonAPI.getRandomInt(5);
		
		GameObject tutorialBubbleDialogueLeft = GameObject.Find("TutorialBubbleDialogueLeft");
		
		GameObject tutorialBubbleLbl = GameObject.Find("TutorialBubbleLbl");
		UILabel tutorialBubbleUILabel = tutorialBubbleLbl.GetComponent<UILabel>();
		
		// The tip key is the digit 1 followed by the random number, so for example randId 3 looks
		// up tip 13.
		tutorialBubbleUILabel.text = gameData.getTip("1" + randId);
		
		this.commonScreenObject.showImage(tutorialBubbleDialogueLeft, true);
		
		GameObject resultLoseLbl = GameObject.Find("ResultLoseLbl");
		UILabel resultLoseUILabel = resultLoseLbl.GetComponent<UILabel>();
		resultLoseUILabel.text = gameData.getTextByRefId("UIText154");
		this.commonScreenObject.showImage(resultLoseLbl, true);
		
		GameObject resultLoseRetryBombLbl = GameObject.Find("ResultLoseRetryBombLbl");
		UILabel resultLoseRetryBombUILabel = resultLoseRetryBombLbl.GetComponent<UILabel>();
		resultLoseRetryBombUILabel.text = gameData.getTextByRefId("inGameText159");
		
		GameObject resultLoseRetryBombCounterLbl = GameObject.Find("ResultLoseRetryBombCounterLbl");
		UILabel resultLoseRetryBombCounterUILabel = resultLoseRetryBombCounterLbl.GetComponent<UILabel>();
		
		// The bomb counter depends on how many item retries are already counted; retryItemClick
		// increases that count and the other buttons reset it. None shows RETRY_BOMB_1, one shows
		// RETRY_BOMB_2, and two or more show 0.
		switch (this.game.getPlayer().getRetry()) {
		case 0:
			resultLoseRetryBombCounterUILabel.text = this.game.getGameData().getConstant("RETRY_BOMB_1");	
			break;
		case 1:
			resultLoseRetryBombCounterUILabel.text = this.game.getGameData().getConstant("RETRY_BOMB_2");	
			break;
		default:
			resultLoseRetryBombCounterUILabel.text = "0";
			break;
		}
		
		GameObject resultLoseRetryManaLbl = GameObject.Find("ResultLoseRetryManaLbl");
		UILabel resultLoseRetryManaUILabel = resultLoseRetryManaLbl.GetComponent<UILabel>();
		resultLoseRetryManaUILabel.text = gameData.getTextByRefId("inGameText159");
		
		GameObject resultLoseRetryManaCounterLbl = GameObject.Find("ResultLoseRetryManaCounterLbl");
		UILabel resultLoseRetryManaCounterUILabel = resultLoseRetryManaCounterLbl.GetComponent<UILabel>();
		resultLoseRetryManaCounterUILabel.text = "1";
		
		GameObject resultLoseBackLbl = GameObject.Find("ResultLoseBackLbl");
		UILabel resultLoseBackUILabel = resultLoseBackLbl.GetComponent<UILabel>();
		resultLoseBackUILabel.text = gameData.getTextByRefId("UIText156");
		
		// Show Retry
		this.Invoke("showRetryWithItem", 0.3f);
		// The item button comes in at 0.3 s, followed by mana at 0.6 s and back at 0.9 s, so the
		// buttons pop in one after another.
		this.Invoke("showRetryWithMana", 0.6f);
		this.Invoke("showBackToStageSelection", 0.9f);
	}
	
	/// <summary>
	/// Pops the item-retry button from zero scale over 0.5 s and makes it visible. The mana and
	/// back reveals below do the same for their buttons.
	/// </summary>
	private void showRetryWithItem()
	{
		GameObject resultLoseRetryBombButton = GameObject.Find("ResultLoseRetryBombButton");
		
		TweenScale resultLoseRetryBombButtonTweenScale = resultLoseRetryBombButton.GetComponent<TweenScale>();
		this.commonScreenObject.tweenScale(resultLoseRetryBombButtonTweenScale, Vector3.zero, Vector3.one, 0.5f, null, string.Empty);
		
		this.commonScreenObject.showImage(resultLoseRetryBombButton, true);
	}
	
	private void showRetryWithMana()
	{
		GameObject resultLoseRetryManaButton = GameObject.Find("ResultLoseRetryManaButton");
		
		TweenScale resultLoseRetryManaButtonTweenScale = resultLoseRetryManaButton.GetComponent<TweenScale>();
		this.commonScreenObject.tweenScale(resultLoseRetryManaButtonTweenScale, Vector3.zero, Vector3.one, 0.5f, null, string.Empty);
		
		this.commonScreenObject.showImage(resultLoseRetryManaButton, true);
	}
	
	private void showBackToStageSelection()
	{
		GameObject resultLoseBackButton = GameObject.Find("ResultLoseBackButton");
		
		TweenScale resultLoseBackButtonTweenScale = resultLoseBackButton.GetComponent<TweenScale>();
		this.commonScreenObject.tweenScale(resultLoseBackButtonTweenScale, Vector3.zero, Vector3.one, 0.5f, null, string.Empty);
		
		this.commonScreenObject.showImage(resultLoseBackButton, true);
	}

	/* 
	 * Start Win Screen
	 */
	private void showWin()
	{
		// Win step. It plays the clear sound, loads the stage-clear texture for the current
		// language's prefix, and sizes it. It then slides the banner in from x -800 to centre over
		// 0.2 s before showWinComplete.
		this.audioController.playStageClearAudio();
		
		GameObject resultWinClear = GameObject.Find("ResultWinClear");
		UITexture resultWinClearUITexture = resultWinClear.GetComponent<UITexture>();
		Texture tex = this.commonScreenObject.loadTexture("Texture/Result/" + CommonAPI.getTexturePrefix(Constants.LANGUAGE) + "_stage_clear");
		resultWinClearUITexture.mainTexture = tex;
		
		// Each listed language gets its own banner width; any other language keeps the width
		// already on the widget.
		switch (Constants.LANGUAGE) {
		case LanguageType.kLanguageTypeEnglish:
			resultWinClearUITexture.width = 707;
			break;
		case LanguageType.kLanguageTypeChinese:
			resultWinClearUITexture.width = 442;
			break;
		case LanguageType.kLanguageTypeArabic:
			resultWinClearUITexture.width = 698;
			break;
		case LanguageType.kLanguageTypeThai:
			resultWinClearUITexture.width = 472;
			break;
		default:
			break;
		}
		
		TweenPosition resultWinClearTweenPos = resultWinClear.GetComponent<TweenPosition>();
		
		this.commonScreenObject.tweenPosition(resultWinClearTweenPos, new Vector3(-800.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.2f, this.gameObject, "showWinComplete");
		this.commonScreenObject.showImage(resultWinClear, true);
	}
	
	private void startResultScreen()
	{
		// Creates the result back panel under Anchor_centre, 1200 units above centre, and slides
		// it down to centre over 0.3 s, naming showProgressResult as the follow-up.
		GameObject panel_Result = this.commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"), "Panel_Result", "Prefab/Result/Panel_ResultBack", new Vector3(0.0f, 1200.0f, 0.0f), Vector3.one);
		TweenPosition tweenPosition = panel_Result.GetComponent<TweenPosition>();
		this.commonScreenObject.tweenPosition(tweenPosition, new Vector3(0.0f, 1200.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.3f, this.gameObject, "showProgressResult");
	}
	
	/*
	 * Update current screen
	 */
	private void updateScreenResult()
	{
		// Fills the fixed labels of the result screen from the player and game data, then adds the
		// mystery-box icons through showScreenBox.
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		
		AreaQuest areaQuest = player.getAreaQuest();
		
		GameObject resultAreaLbl = GameObject.Find("ResultAreaLbl");
		UILabel resultAreaUILbl = resultAreaLbl.GetComponent<UILabel>();
		// Region and area indices are zero-based, so region index 0 with area index 2 displays as
		// 1-3 after the area text.
		resultAreaUILbl.text = gameData.getTextByRefId("resultScreen02") + " " + (player.getSelectedRegionIndex() + 1) + "-" + (player.getSelectedAreaIndex() + 1);
		
		GameObject resultScoreTitleLbl = GameObject.Find("ResultScoreTitleLbl");
		UILabel resultScoreTitleLbllUILbl = resultScoreTitleLbl.GetComponent<UILabel>();
		resultScoreTitleLbllUILbl.text = gameData.getTextByRefId("score");
		
		GameObject resultZelLbl = GameObject.Find("ResultZelLbl");
		UILabel resultZelUILbl = resultZelLbl.GetComponent<UILabel>();
		resultZelUILbl.text = "" + player.getBattleZel();
		
		GameObject resultManaLbl = GameObject.Find("ResultManaLbl");
		UILabel resultManaUILbl = resultManaLbl.GetComponent<UILabel>();
		
		resultManaUILbl.text = "1";
		
		GameObject resultAccuracyTitleLbl = GameObject.Find("ResultAccuracyTitleLbl");
		UILabel resultAccuracyTitleUILbl = resultAccuracyTitleLbl.GetComponent<UILabel>();
		resultAccuracyTitleUILbl.text = gameData.getTextByRefId("inGameTextResult02");
		
		GameObject resultAccuracyValueLbl = GameObject.Find("ResultAccuracyValueLbl");
		UILabel resultAccuracyValueUILbl = resultAccuracyValueLbl.GetComponent<UILabel>();
		// F1 keeps one decimal, so for example 92.46 shows as 92.5%.
		resultAccuracyValueUILbl.text = player.getClickAccuracy().ToString("F1") + "%";
		
		GameObject resultComboTitleLbl = GameObject.Find("ResultComboTitleLbl");
		UILabel resultComboTitleUILbl = resultComboTitleLbl.GetComponent<UILabel>();
		resultComboTitleUILbl.text = gameData.getTextByRefId("inGameTextResult04");
		
		GameObject resultComboValueLbl = GameObject.Find("ResultComboValueLbl");
		UILabel resultComboValueUILbl = resultComboValueLbl.GetComponent<UILabel>();
		resultComboValueUILbl.text = "" + player.getMaxCombo();
		
		GameObject resultContinueBg = GameObject.Find("ResultContinueBg");
		UITexture resultContinueBgUITexture = resultContinueBg.GetComponent<UITexture>();
		// The texture path joins the language prefix with a fixed suffix, so each language needs
		// its own asset under Texture/Result.
		Texture tex = this.commonScreenObject.loadTexture("Texture/Result/" + CommonAPI.getTexturePrefix(Constants.LANGUAGE) + "_continue_button");
		resultContinueBgUITexture.mainTexture = tex;
		
		this.showScreenBox();
	}
	
	private void updateScreenLeaderBoard()
	{
		// Builds one prefab row per leaderboard entry and fills its rank, upper-cased name, high
		// score and photo. Each row is stored in gridObjectArray. NetworkController is then asked
		// to fetch remote photos, and the grid is laid out.
		GameData gameData = this.game.getGameData();
		
		GameObject leaderBoardTitle = GameObject.Find("ResultLeaderBoardTitleLbl");
		UILabel leaderBoardTitleUILabel = leaderBoardTitle.GetComponent<UILabel>();
		leaderBoardTitleUILabel.text = gameData.getTextByRefId("resultScreen01");
		
		List<LeaderBoardPlayer> leaderBoardArray = gameData.getLeaderBoardArray();
		
		GameObject leaderBoardGrid = GameObject.Find("LeadeBoardGrid");
		NetworkController networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		
		int counter = 0;
		foreach (LeaderBoardPlayer leaderBoardPlayer in leaderBoardArray) {	
			// Rows are named with a running counter, so the i-th entry becomes
			// ResultLeaderBoardItem followed by i.
			GameObject leaderBoardItem = this.commonScreenObject.createPrefab(leaderBoardGrid, "ResultLeaderBoardItem" + counter, "Prefab/Result/ResultLeaderBoardItem", Vector3.zero, Vector3.one);
			
			GameObject leaderBoardItemRank = leaderBoardItem.transform.FindChild("LeaderBoardItemRankLbl").gameObject;
			UILabel  leaderBoardItemRankUILabel = leaderBoardItemRank.GetComponent<UILabel>();
			
			// Ranks above the MAX_RANK constant are capped in the label; with MAX_RANK 99, for
			// example, rank 150 shows as 99+. The constant must parse as an integer, or int.Parse
			// throws.
			if (leaderBoardPlayer.getRank() > int.Parse(gameData.getConstant("MAX_RANK"))) {
				leaderBoardItemRankUILabel.text = gameData.getConstant("MAX_RANK") + "+";
			}
			else {
				leaderBoardItemRankUILabel.text = "" + leaderBoardPlayer.getRank();
			}
			
			GameObject leaderBoardItemName = leaderBoardItem.transform.FindChild("LeaderBoardItemNameLbl").gameObject;
			UILabel  leaderBoardItemNameUILabel = leaderBoardItemName.GetComponent<UILabel>();
			leaderBoardItemNameUILabel.text = "" + leaderBoardPlayer.getPlayerName().ToUpper();
			
			GameObject leaderBoardItemScore = leaderBoardItem.transform.FindChild("LeaderBoardItemScoreLbl").gameObject;
			UILabel  leaderBoardItemScoreUILabel = leaderBoardItemScore.GetComponent<UILabel>();
			leaderBoardItemScoreUILabel.text = "" + leaderBoardPlayer.getHighScore();
			
			// Photos containing http are left untouched here for loadAllFacebookImage and
			// imageUpdateUI to fill. An empty value gets the default picture, and any other value
			// is loaded as a local portrait texture of that name.
			if (!leaderBoardPlayer.getFbPhoto().Contains("http")) {
				if (leaderBoardPlayer.getFbPhoto().Length == 0) {
					GameObject leaderBoardItemImage = leaderBoardItem.transform.FindChild("LeaderBoardItemImage").gameObject;
					GameObject leaderBoardItemImageTexture = leaderBoardItemImage.transform.FindChild("LeaderBoardItemImageTexture").gameObject;
					UITexture leaderBoardItemUITexture = leaderBoardItemImageTexture.GetComponent<UITexture>();
					leaderBoardItemUITexture.mainTexture = this.commonScreenObject.loadTexture("Texture/Dialogue/default");
				}
				else {
					GameObject leaderBoardItemImage = leaderBoardItem.transform.FindChild("LeaderBoardItemImage").gameObject;
					GameObject leaderBoardItemImageTexture = leaderBoardItemImage.transform.FindChild("LeaderBoardItemImageTexture").gameObject;
					UITexture leaderBoardItemUITexture = leaderBoardItemImageTexture.GetComponent<UITexture>();
					leaderBoardItemUITexture.mainTexture = this.commonScreenObject.loadTexture("Texture/SuitPortrait/" + leaderBoardPlayer.getFbPhoto());
				}
			}
			
			// Appended in leaderboard order, which keeps list positions aligned with the indexes
			// used by imageUpdateUI and updateArrowComplete.
			this.gridObjectArray.Add(leaderBoardItem);
			
			counter++;
		}
		
		networkController.loadAllFacebookImage();
		
		UIGrid leaderBoardTable = leaderBoardGrid.GetComponent<UIGrid>();
		// Reposition lays out the rows; it runs after the loop, so every row is already in place.
		leaderBoardTable.Reposition();
	}
	
	private void moveScreenLeaderBoardOut()
	{
		// Slides the leaderboard panel from x 130 to -295 and its item panel from 115 to -310.
		// Both move 425 units left in 0.25 s, so they stay aligned. The panel's tween leads on to
		// moveLeaderBoardOutComplete.
		GameObject panel_ResultLeaderBoardGrid = GameObject.Find("Panel_ResultLeaderBoard");
		TweenPosition panel_ResultLeaderBoardTweenPos = panel_ResultLeaderBoardGrid.GetComponent<TweenPosition>();
		panel_ResultLeaderBoardTweenPos.enabled = true;
		
		this.commonScreenObject.tweenPosition(panel_ResultLeaderBoardTweenPos, new Vector3(130.0f, 0.0f, 0.0f), new Vector3(-295.0f, 0.0f, 0.0f), 0.25f, this.gameObject, "moveLeaderBoardOutComplete");
		
		GameObject panel_ResultLeaderBoardItem = GameObject.Find("Panel_ResultLeaderBoardItem");
		TweenPosition panel_ResultLeaderBoardItemTweenPos = panel_ResultLeaderBoardItem.GetComponent<TweenPosition>();
		panel_ResultLeaderBoardItemTweenPos.enabled = true;
		
		this.commonScreenObject.tweenPosition(panel_ResultLeaderBoardItemTweenPos, new Vector3(115.0f, 0.0f, 0.0f), new Vector3(-310.0f, 0.0f, 0.0f), 0.25f, null, string.Empty);
	}
	
	private void showScreenProgressBar(int aRunCount, float aPercent)
	{
		// Colours and fills one run of the score bar. The background takes the previous run's
		// colour and the foreground the next, so run 0 is grey under bar1, run 1 is bar1 under
		// bar2, and so on up to run 4, bar4 under bar5. Any other run value falls back to run 0's
		// colours.
		Color framBgColor;
		Color framFgColor;
		
		switch (aRunCount) {
		case 1:
			framBgColor = this.bar1Color;
			framFgColor = this.bar2Color;
			break;
		case 2:
			framBgColor = this.bar2Color;
			framFgColor = this.bar3Color;
			break;
		case 3:
			framBgColor = this.bar3Color;
			framFgColor = this.bar4Color;
			break;
		case 4:
			framBgColor = this.bar4Color;
			framFgColor = this.bar5Color;
			break;
		default:
			framBgColor = new Color((float)69/(float)255, (float)69/(float)255, (float)67/(float)255);
			framFgColor = this.bar1Color;
			break;
		}
		
		GameObject resultScoreBgBg = GameObject.Find("ResultScoreBg");
		UISprite resultScoreBgUISprite = resultScoreBgBg.GetComponent<UISprite>();
		resultScoreBgUISprite.color = framBgColor;
		
		GameObject resultScoreBgFg = GameObject.Find("ResultScoreFg");
		UISprite resultScoreFgUISprite = resultScoreBgFg.GetComponent<UISprite>();
		resultScoreFgUISprite.color = framFgColor;
		
		TweenScale resultScoreFgTween = resultScoreBgFg.GetComponent<TweenScale>();
		
		// The foreground grows along x from 0 to aPercent in 0.3 s, and then
		// showProgressBarComplete picks the next run.
		this.commonScreenObject.tweenScale(resultScoreFgTween, new Vector3(0.0f, 1.0f, 1.0f), new Vector3(aPercent, 1.0f, 1.0f), 0.3f, this.gameObject, "showProgressBarComplete");
	}
	
	private void showScreenScore()
	{
		// Shows the player's action score and pops the label in over 0.2 s. showScoreComplete then
		// brings in the multiplier.
		GameObject resultScoreScoreLbl = GameObject.Find("ResultScoreScoreLbl");
		UILabel resultScoreScoreUILabel = resultScoreScoreLbl.GetComponent<UILabel>();
		resultScoreScoreUILabel.text = "" + this.game.getPlayer().getActionScore();
		
		this.commonScreenObject.showImage(resultScoreScoreLbl, true);
		
		TweenScale resultScoreScoreTweenScale = resultScoreScoreLbl.GetComponent<TweenScale>();
		this.commonScreenObject.tweenScale(resultScoreScoreTweenScale, Vector3.zero, Vector3.one, 0.2f, this.gameObject, "showScoreComplete");
	}
	
	private void updateScreenScore(int aScore)
	{
		GameObject resultScoreScoreLbl = GameObject.Find("ResultScoreScoreLbl");
		UILabel resultScoreScoreUILabel = resultScoreScoreLbl.GetComponent<UILabel>();
		resultScoreScoreUILabel.text = "" + aScore;
		
		// Called on every counting frame from Update. Disabling the scale tween started by
		// showScreenScore keeps that tween from rescaling the label while the number changes.
		TweenScale resultScoreScoreTweenScale = resultScoreScoreLbl.GetComponent<TweenScale>();
		resultScoreScoreTweenScale.enabled = false;
	}
	
	private void showScreenMultiplier()
	{
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		AreaQuest areaQuest = player.getAreaQuest();
		
		// The quotient is stored as an int, so it counts whole multiples. For example, damage 2500
		// against 1000 total HP gives 2, and the label reads 1.4X, since 1 + 2 × 0.2 = 1.4.
		int multiplier = player.getPlayerTempPuzzleDamage() / areaQuest.getTotalCreatureHP();
		
		float uiMulti = 1 + multiplier * 0.2f;
		
		GameObject resultScoreMultiplierLbl = GameObject.Find("ResultScoreMultiplierLbl");
		UILabel resultScoreMultiplierUILabel = resultScoreMultiplierLbl.GetComponent<UILabel>();
		resultScoreMultiplierUILabel.text = uiMulti.ToString("F1") + "X " + gameData.getTextByRefId("multiplier");
		
		TweenAlpha resultScoreMultiplierTweenAlpha = resultScoreMultiplierLbl.GetComponent<TweenAlpha>();
		resultScoreMultiplierTweenAlpha.enabled = true;
		
		this.commonScreenObject.tweenAlpha(resultScoreMultiplierTweenAlpha, 0.0f, 1.0f, 0.5f, this.gameObject, "showMultiplierComplete");
	}
	
	private void showScreenBox()
	{
		// Adds one mystery-box sprite per box type the player got in battle, named by a running
		// counter, then repositions the grid. An empty list leaves the grid empty.
		Player player = this.game.getPlayer();
		
		GameObject resultBoxGrid = GameObject.Find("ResultBoxGrid");
		UIGrid resultBoxTable = resultBoxGrid.GetComponent<UIGrid>();
		
		int counter = 0;
		foreach (string boxType in player.getBattleMysteryBoxType()) {	
			GameObject resultBoxItem = this.commonScreenObject.createPrefab(resultBoxGrid, "ResultMysteryBoxItem" + counter, "Prefab/Result/ResultMysteryBoxItem", Vector3.zero, Vector3.one);
			
			UISprite resultBoxItemUISprite  = resultBoxItem.GetComponent<UISprite>();
			resultBoxItemUISprite.spriteName = CommonAPI.getAtlasMysteryBox(boxType);
			
			counter++;
		}
		
		resultBoxTable.Reposition();
	}

	private void updateScreenArrow(int aRowCount)
	{
		// Moves the pointer down 81 units per leaderboard index, starting from y 135. Index 2, for
		// example, ends at y -27. updateArrowComplete then highlights that row.
		GameObject resultPointer = GameObject.Find("ResultPointer");
		TweenPosition resultPointerTweenPos = resultPointer.GetComponent<TweenPosition>();
		
		this.commonScreenObject.tweenPosition(resultPointerTweenPos, new Vector3(-280.0f, 135.0f, 0.0f), new Vector3(-280.0f, 135 - aRowCount * 81, 0.0f), 0.5f, this.gameObject, "updateArrowComplete");
	}
	
	public void showScreenContinue(bool aShow)
	{
		// Public so callers can show or hide the continue button; updateProgressBar hides it at
		// the start.
		GameObject resultContinueButton = GameObject.Find("ResultContinueButton");
		this.commonScreenObject.showImage(resultContinueButton, aShow);
	}
	
	private void showPopUp()
	{
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		viewController.startUnlockPopUp();
	}
	
	/// <summary>
	/// Win test used twice in the sequence: the defeated percentage must reach 1, and so must the
	/// category's own ratio. Clear reuses the defeated share, Combo divides max combo by the
	/// required quantity, and Accuracy divides accuracy by the required percent. Score divides the
	/// computed stage score by the required quantity. Any other category leaves specWin at 0, so
	/// the method always returns false.
	/// </summary>
	public bool checkWinning()
	{
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		
		AreaQuest areaQuest = player.getAreaQuest();
		
		float totalWin = player.getDefeatedPercentage();
		float specWin = 0.0f;
		
		switch (areaQuest.getQuestCategoryType()) {
		case QuestCategoryType.kQuestCategoryTypeClear:
			specWin = player.getDefeatedPercentage();
			break;
		case QuestCategoryType.kQuestCategoryTypeCombo:
			specWin = player.getMaxCombo() / areaQuest.getRequiredQuantity();
			break;
		case QuestCategoryType.kQuestCategoryTypeAccuracy:
			specWin = player.getClickAccuracy() / areaQuest.getRequiredPercent();
			break;
		case QuestCategoryType.kQuestCategoryTypeScore:
			specWin = CommonAPI.calculateStageScore(player.getPlayerTempPuzzleDamage(), areaQuest.getTotalCreatureHP(), player.getActionScore()) / areaQuest.getRequiredQuantity();
			break;
		default:
			break;
		}
		
		if (specWin >= 1.0f && totalWin >= 1.0f) {
			return true;	
		}
		
		return false;
	}
	
	/// <summary>
	/// Follow-up of the progress icon tween. It stops the progress sound, switches the music to the
	/// victory or defeat track, and starts the matching star step.
	/// </summary>
	private void updateProgressBarComplete()
	{
		this.audioController.stopProgressAudio();
		
		if (this.checkWinning()) {
			this.audioController.switchBGM("victory");
			// WIN
			AreaQuest areaQuest = game.getPlayer().getAreaQuest();
			this.showStar(areaQuest.getQuestType());
		}
		else {
			this.audioController.switchBGM("defeat");
			// LOSE
			this.showStarLose();
		}
	}
	
	private void showStarTryAgainComplete()
	{
		// Both star endings wait 0.5 s before closing the doors.
		this.Invoke("showDoorClose", 0.5f);
	}
	
	private void showStarComplete()
	{
		this.Invoke("showDoorClose", 0.5f);
	}
	
	private void showDoorCloseComplete()
	{
		// Calls checkWinning again rather than keeping the earlier answer; with unchanged player
		// data the branch matches the star step. After 0.3 s it shows the win banner or the lose
		// screen.
		if (this.checkWinning()) {
			this.Invoke("showWin", 0.3f);
		}
		else {
			this.Invoke("showLose", 0.3f);
		}
	}
	
	private void showWinComplete()
	{
		// The progress panel is hidden while the doors are shut, and the doors reopen 0.5 s later.
		GameObject panel_ResultProgress = GameObject.Find("Panel_ResultProgress");
		this.commonScreenObject.showImage(panel_ResultProgress, false);
		
		this.Invoke("showDoorOpen", 0.5f);
	}
	
	private void showDoorOpenComplete()
	{
		// Score Calculation
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		// Starts the score bar after the doors open. Run 0 fills to the ratio of action score to
		// total creature HP, capped at 1, and the counter is then set to 1 for
		// showProgressBarComplete.
		viewController.destroyResultStats();
		
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		AreaQuest areaQuest = player.getAreaQuest();
		
		this.scoreLoopCount = 0;
		
		// For example, a score of 600 against 1000 HP gives 0.6, so run 0 fills to 0.6.
		float step = (float)player.getActionScore() / (float)areaQuest.getTotalCreatureHP();
		if (step >= 1.0f) {
			this.showScreenProgressBar(this.scoreLoopCount, 1.0f);
		}
		else {
			this.showScreenProgressBar(this.scoreLoopCount, step);
		}
		
		this.scoreLoopCount++;
	}
	
	private void showProgressBarComplete()
	{
		// Chooses the next run after each bar animation, with step capped at 4. If the counter has
		// reached step, the score label follows. Otherwise the counter advances and the run is
		// drawn full, or with the leftover fraction once the counter reaches step. For example,
		// step 0.6 goes straight to the score after run 0, while step 2.5 ends on counter 3 with a
		// fill of 2.5 - 2 = 0.5.
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		AreaQuest areaQuest = player.getAreaQuest();
		
		float step = (float)player.getActionScore() / (float)areaQuest.getTotalCreatureHP();
		
		if (step > 4) {
			step = 4;
		}
		
		if (this.scoreLoopCount >= step) {
			this.showScreenScore();
		}
		else {
			this.scoreLoopCount++;
			if (this.scoreLoopCount >= step) {
				this.showScreenProgressBar(this.scoreLoopCount, step - (this.scoreLoopCount - 1));
			}
			else {
				this.showScreenProgressBar(this.scoreLoopCount, 1.0f);
			}
		}
	}
	
	private void showScoreComplete()
	{
		// The multiplier appears only after the score label has finished popping in.
		this.showScreenMultiplier();
	}
	
	private void showMultiplierComplete()
	{
		// Compares the computed stage score with the raw action score. A positive gap starts the
		// count-up in Update from the action score. A zero or negative gap skips the count-up and
		// moves the leaderboard straight away.
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		AreaQuest areaQuest = player.getAreaQuest();
		
		int stageScore = CommonAPI.calculateStageScore(player.getPlayerTempPuzzleDamage(), areaQuest.getTotalCreatureHP(), player.getActionScore());
		int userScore = player.getActionScore();
		int diff = stageScore - userScore;
		
		if (diff > 0) {
			this.currentScore = player.getActionScore();
			this.scoreDiff = diff;
		}
		else {
			this.moveScreenLeaderBoardOut();
		}
	}
	
	private void moveLeaderBoardOutComplete()
	{
		GameData gameData = this.game.getGameData();
		// Once the leaderboard has moved, the pointer travels to the player's leaderboard index.
		this.updateScreenArrow(gameData.getLeaderBoardPlayerIndex());
	}
	
	private void updateArrowComplete()
	{
		// Dims the player's row background to 0.7 alpha when the index falls inside the built rows
		// and the row still exists. The unlock pop-up then opens whether or not a row was found.
		GameData gameData = this.game.getGameData();
		
		int leaderBoardIndex = gameData.getLeaderBoardPlayerIndex();
		
		if (leaderBoardIndex < this.gridObjectArray.Count) {
			GameObject gridObject = this.gridObjectArray[leaderBoardIndex];
			if (gridObject != null) {
				GameObject leaderBoardItemBgSprite = gridObject.transform.FindChild("LeaderBoardItemBg").gameObject;
				UISprite  leaderBoardItemBgUISprite = leaderBoardItemBgSprite.GetComponent<UISprite>();
				leaderBoardItemBgUISprite.alpha = 0.7f;
			}
		}
		
		this.showPopUp();
	}
	
	/*
	 * This action is pretty straight forward and clear
	 */
	public void continueClick()
	{
		// Continue button. It clears power-ups, resets the retry and defeated counts, and loads
		// the customize screen. A player at the EndFirstBattle2 tutorial step is also moved to the
		// Spirit step, and NetworkController.updateDoneTutorial receives the Spirit status string.
		CommonAPI.debug("contine click");
		this.audioController.playButtonAudio();
		
		Player player = this.game.getPlayer();
		player.clearPowerUp();
		player.resetRetry();
		player.resetDefeated();
		
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		viewController.startLoading(LoadingType.kLoadingTypeCustomize);
				
		if(player.getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusEndFirstBattle2){
			player.setTutorialStatus(TutorialStatus.kTutorialStatusSpirit);
			player.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpirit);
			GameObject.Find("NetworkController").GetComponent<NetworkController>().updateDoneTutorial(CommonAPI.getTutorialStatusString(TutorialStatus.kTutorialStatusSpirit));	
		}
	}
	
	/*
	 * Current action: Always calls the service first in the controller and then the gaeme mechanics.
	 */
	public void retryItemClick()
	{
		// Item retry. It increases the retry count, which drives the bomb counter shown by
		// showLose, and the defeated count. It then hands NetworkController a list holding the
		// power-up with reference 201, unless the player is at the EndFirstBattle2 tutorial step,
		// where the pre-battle dialogue loads instead. Battle music starts in both cases.
		CommonAPI.debug("retry item click");
		this.audioController.playButtonAudio();
		
		Player player = this.game.getPlayer();
		player.clearPowerUp();
		
		player.increaseRetry();
		player.increaseDefeated();
		
		// This part is for sending the PowerUp with reference ID 201.
		List<PowerUp> finalPowerUpArray = new List<PowerUp>();
		finalPowerUpArray.Add(this.game.getGameData().getPowerUpByRefId("201"));
		
		if(player.getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusEndFirstBattle2){
			ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
			viewController.startLoading(LoadingType.kLoadingTypeDialogueBeforeBattle);	
		}
		else {
				NetworkController networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
			networkController.useManaAndPowerUp(finalPowerUpArray);
		}
		this.audioController.changeBGM("battle");
	}
	
	/*
	 * Same as the reitryItemClick action, the action called now is service first.
	 */
	public void retryManaClick()
	{
		// Mana retry. It follows the item retry's flow but resets the retry count and sends an
		// empty power-up list.
		CommonAPI.debug("retry mana click");
		this.audioController.playButtonAudio();
		
		Player player = this.game.getPlayer();
		player.clearPowerUp();
		
		player.resetRetry();
		player.increaseDefeated();
		
		if(player.getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusEndFirstBattle2){
			ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
			viewController.startLoading(LoadingType.kLoadingTypeDialogueBeforeBattle);	
		}
		else {	
			NetworkController networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
			networkController.useManaAndPowerUp(new List<PowerUp>());	
		}	
		this.audioController.changeBGM("battle");
	}
	
	public void backClick()
	{
		// Back button. It resets the retry and defeated counts and loads the customize screen, or
		// the pre-battle dialogue during the EndFirstBattle2 tutorial step.
		CommonAPI.debug("back click");
		this.audioController.playButtonAudio();
		
		Player player = this.game.getPlayer();
		player.clearPowerUp();
		
		player.resetRetry();
		player.resetDefeated();
		
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		
		if(player.getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusEndFirstBattle2){
			viewController.startLoading(LoadingType.kLoadingTypeDialogueBeforeBattle);	
		}
		else
			viewController.startLoading(LoadingType.kLoadingTypeCustomize);
	}
	
	public void resultUpdateUI(bool aClaimReward)
	{
		// Builds the leaderboard rows through updateScreenLeaderBoard.
		this.updateScreenLeaderBoard();
	}
	
	/// <summary>
	/// Receives a downloaded photo for leaderboard index aIndex and puts it on that row's texture.
	/// An index past the built rows, or a row that has been destroyed, is skipped.
	/// </summary>
	public void imageUpdateUI(WWW www, int aIndex)
	{
		if (aIndex < this.gridObjectArray.Count) {
			GameObject gridObject = this.gridObjectArray[aIndex];
			if (gridObject != null) {
				GameObject imageObject = gridObject.transform.FindChild("LeaderBoardItemImage").gameObject;
				GameObject imageTextureObject = imageObject.transform.FindChild("LeaderBoardItemImageTexture").gameObject;
				UITexture imageUITexture = imageTextureObject.GetComponent<UITexture>();
				
				// The 90x90 RGB24 texture is only a starting point: LoadImage decodes the
				// downloaded PNG or JPG bytes and resizes the texture to match the image.
				Texture2D tTexture = new Texture2D(90, 90, TextureFormat.RGB24, false);
				tTexture.LoadImage(www.bytes);
				
				imageUITexture.mainTexture = tTexture;
			}	
		}
	}
}
