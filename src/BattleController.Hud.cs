/*
 * Builds and animates the battle HUD. It moves panels into the action-phase layout, scales in the
 * spirit buttons, and then either hands off to the tutorial or schedules startActionPhase. The gem
 * grid held by battleGemController is mirrored into gemObjectArray, one GameObject per gem in the
 * same index order, and each redraw refreshes sprites, burn tint, drop tweens and move hints. Gem
 * destruction goes through updateScreenGemWithDestroyedIndexArray, which updates combo, spirit
 * charge and damage before destroying the gems and redrawing. Spirit charge lives in per-element
 * percent fields: updateSpiritCharge writes the targets, and animateSpiritChargeFill eases the
 * displayed values toward them by dTime on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BattleController : MonoBehaviour
{
	/// <summary>
	/// Creates the four back-anchor panels and slides them all down by scaleOffset over 0.3s, then
	/// slides the spirit panel up. The spirit tween's completion callback, scaleInSpirits,
	/// continues the sequence. For example, the avatar panel is created at y=165 and ends at 165 +
	/// (-270) = -105.
	/// </summary>
	private void layoutToActionPhase()
	{
		switchBattleStatsToActionState();
		
		// One shared offset moves all four panels together, so their spacing relative to each
		// other is kept after the slide.
		float scaleOffset = -270f;
		GameObject panelBattleAvatar = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3(0, 165, 0), Vector3.one);
		GameObject panelBattleBG = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleBG", "Prefab/Battle/Panel_BattleBG", new Vector3(0, 0, 100), Vector3.one);
		GameObject panelGemStage = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleGemStage", "Prefab/Battle/Panel_BattleGemStage", new Vector3(0, 0, 0), Vector3.one);
		GameObject panelBattleStage = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0, 165, 0), Vector3.one);
		
		Vector3 avatarBattleCurrentPosition = panelBattleAvatar.transform.localPosition;
		Vector3 avatarBattleFinalPosition = avatarBattleCurrentPosition;
		avatarBattleFinalPosition.y += scaleOffset;
		commonScreenObject.tweenPosition(panelBattleAvatar.GetComponent<TweenPosition>(), avatarBattleCurrentPosition, avatarBattleFinalPosition, 0.3f);
		
		Vector3 BGBattleCurrentPosition = panelBattleBG.transform.localPosition;
		Vector3 BGBattleFinalPosition = BGBattleCurrentPosition;
		BGBattleFinalPosition.y += scaleOffset;
		commonScreenObject.tweenPosition(panelBattleBG.GetComponent<TweenPosition>(), BGBattleCurrentPosition, BGBattleFinalPosition, 0.3f);
		
		// Despite the variable names, this block moves panelBattleStage, and the next block moves
		// panelGemStage.
		Vector3 gemStageCurrentPosition = panelBattleStage.transform.localPosition;
		Vector3 gemStageFinalPosition = gemStageCurrentPosition;
		gemStageFinalPosition.y += scaleOffset;
		commonScreenObject.tweenPosition(panelBattleStage.GetComponent<TweenPosition>(), gemStageCurrentPosition, gemStageFinalPosition, 0.3f);		
		
		Vector3 battleGemCurrentPosition = panelGemStage.transform.localPosition;
		Vector3 battleGemFinalPosition = battleGemCurrentPosition;
		battleGemFinalPosition.y += scaleOffset;
		commonScreenObject.tweenPosition(panelGemStage.GetComponent<TweenPosition>(), battleGemCurrentPosition, battleGemFinalPosition, 0.3f);
		
		GameObject panelBattleSpirit = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleSpirit", "Prefab/Battle/Panel_BattleSpirit", new Vector3(0, -250f, 0), Vector3.one);
		// Every TweenPosition under the spirit panel is collected, but only the one on the child
		// named "spiritPanel" is started. Any others are left as they are.
		TweenPosition[] tweenPositionArray = panelBattleSpirit.GetComponentsInChildren<TweenPosition>();
		foreach (TweenPosition tweenPosition in tweenPositionArray)
		{
			switch(tweenPosition.gameObject.name)
			{
				case "spiritPanel":
		           	// The child rises from y=-170 to 0. When the tween finishes, it calls
		           	// scaleInSpirits by name on this controller's gameObject, so renaming that
		           	// method must also update this string.
		           	commonScreenObject.tweenPosition(tweenPosition, 
													new Vector3(0, -170f, 0), 
													new Vector3(0, 0, 0), 
		                                            0.3f, this.gameObject, "scaleInSpirits");	
					break;
			}
		}
		
        // The label is parented to panelBattleStage, so it rides along with that panel's downward
        // slide. Its text comes from the "battle05" text entry.
        GameObject actionLabel = commonScreenObject.createPrefab(panelBattleStage,
			"ActionPhaseLabel", "Prefab/Battle/ActionPhaseLabel",
			new Vector3(0f, 150f, 0f), Vector3.one);
        actionLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("battle05");
	}
	
	// SCREEN -> ACTION PHASE -> SPIRIT (scale in)
	private void scaleInSpirits()
	{	
		// The score display and action progress bar are built first, before the button scale-ins
		// are queued.
		showActionPhasePanel();
	
		// Each button grows from zero to slightly above unit size.
		Vector3 startingScale = new Vector3 (1.05f, 1.05f, 1f);
		
        GameObject fireButton = GameObject.Find("fire_button");
        TweenScale fireScaleTween = fireButton.GetComponent<TweenScale>();
        // The delays stagger the four buttons 0.2s apart, in the order fire (0), earth (0.2),
        // water (0.4), wind (0.6). Each button then scales over 0.3s.
        fireScaleTween.delay = 0f;
        commonScreenObject.tweenScale(fireScaleTween, Vector3.zero, startingScale, 0.3f);
						
        GameObject earthButton = GameObject.Find("earth_button");
		TweenScale earthScaleTween = earthButton.GetComponent<TweenScale>();
        earthScaleTween.delay = 0.2f;
		commonScreenObject.tweenScale(earthScaleTween, Vector3.zero, startingScale, 0.3f);
        
        GameObject waterButton = GameObject.Find("water_button");
		TweenScale waterScaleTween = waterButton.GetComponent<TweenScale>();
        waterScaleTween.delay = 0.4f;
		commonScreenObject.tweenScale(waterScaleTween, Vector3.zero, startingScale, 0.3f);
		
        GameObject windButton = GameObject.Find("wind_button");
		TweenScale windScaleTween = windButton.GetComponent<TweenScale>();
        windScaleTween.delay = 0.6f;
		commonScreenObject.tweenScale(windScaleTween, Vector3.zero, startingScale, 0.3f);
		
		// During the first tutorial action phase, control passes to ViewController.startTutorial
		// and startActionPhase is not scheduled here. Otherwise startActionPhase runs after 1.2s.
		// Invoke looks the method up by name, so a rename must update the string.
		if (isBattleTutorial && game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusStartFirstActionPhase)
		{
			ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>(); 
			viewController.startTutorial(TutorialProgressStatus.kTutorialProgressStatusStartFirstActionPhase);
		}
		else
		{
			Invoke("startActionPhase", 1.2f);
		}
	}
	
	private void showActionPhasePanel()
	{
		// This prefab must contain active objects named "ScoreDisplay" and "scoreDisplay_title".
		// GameObject.Find only sees active objects and returns null otherwise, which makes the
		// GetComponent calls below throw.
		GameObject panelBattleActionDisplay = commonScreenObject.createPrefab(GameObject.Find("Anchor_topRight"),
			"Panel_BattleActionDisplay", "Prefab/Battle/Panel_BattleActionDisplay", Vector3.zero, Vector3.one);
		
		TweenPosition scoreDisplay = GameObject.Find("ScoreDisplay").GetComponent<TweenPosition>();
		UILabel scoreTitle = GameObject.Find("scoreDisplay_title").GetComponent<UILabel>(); 
		scoreTitle.text = game.getGameData().getTextByRefId("score");
		// LAYOUT - ACTION BAR
		commonScreenObject.tweenPosition(scoreDisplay, new Vector3(300f, -220f, 0f), new Vector3(-160f, -220f, 0f), 0.3f);
		
		// Creates the action-progress panel and its bar, then drops the bar from y=500 to y=250 in
		// 0.3s. The bar's creation position matches the tween start, so there is no jump.
		// updateTotalScore then fills the score label.
		GameObject panelBattleActionProgress = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),"Panel_BattleActionProgress", 
		 	"Prefab/Battle/Panel_BattleActionProgress", Vector3.zero, Vector3.one);
		
		GameObject actionProgrssObject = commonScreenObject.createPrefab(panelBattleActionProgress, "actionProgress_bar",
		  	 "Prefab/Battle/Stage/Stage_actionProgress_bar", new Vector3(0, 500f, 0f), Vector3.one);
		TweenPosition actionProgrssPosition = actionProgrssObject.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(actionProgrssPosition, new Vector3(0f, 500f, 0f), 
			new Vector3(0f, 250f, 0f), 0.3f);
		
		updateTotalScore();
	} 

	/// <summary>
	/// Refreshes the combo and multiplier counters. The multiplier label only ever increases while
	/// a combo lasts: the text currently shown is parsed and replaced only when the new multiplier
	/// is larger. It is reset to "1" once the combo drops to zero.
	/// </summary>
	private void updateScreenCombo()
	{			
		Player player = game.getPlayer();
		Vector3 maxScale = new Vector3(1.1f, 1.1f, 1f);
		
		GameObject counterCombo = GameObject.Find("counter_combo");		
		UILabel comboLabel = counterCombo.GetComponentInChildren<UILabel>();
		UISprite comboComposite = counterCombo.GetComponentInChildren<UISprite>();
		comboLabel.text = player.getCombo().ToString();
		
		GameObject counterMultiplier = GameObject.Find("counter_multiplier");
		UILabel multiLabel = counterMultiplier.GetComponentInChildren<UILabel>();
		UISprite multiComposite = counterMultiplier.GetComponentInChildren<UISprite>();
		float multiplyComboBy = getDamageMultiplier(player.getCombo()); 
		TweenColor multiFillColor = GameObject.Find("damage_comboFill").GetComponentInChildren<TweenColor>();
		if ((float)System.Convert.ToDouble(multiLabel.text) < multiplyComboBy)
		{
			multiLabel.text = multiplyComboBy.ToString();
			commonScreenObject.tweenColor(multiFillColor, new Color(0.92156863f, 0.54901963f, 0.972549f, 1f), 
				Color.white, 0.4f);
		}
		
		TweenAlpha[] comboFader = counterCombo.GetComponentsInChildren<TweenAlpha>();
		TweenScale comboScale = counterCombo.GetComponent<TweenScale>();
		
		TweenAlpha[] multiFader = counterMultiplier.GetComponentsInChildren<TweenAlpha>();
		TweenScale multiScale = counterMultiplier.GetComponent<TweenScale>();
		
		// With a positive combo, both counters are made fully opaque. Their faders are restarted
		// (1→0 over 3s) and their scale pulses from 1 to 1.1 over 1.5s, so every new hit restarts
		// the fade-out.
		if (player.getCombo() > 0)
		{	
			comboLabel.alpha = 1;
			comboComposite.alpha = 1;
			multiLabel.alpha = 1;
			multiComposite.alpha = 1;
			
            // The font size grows with the combo and is capped at 100. Combo 5 gives 85, and combo
            // 20 or more gives 100. The multiplier label is 20 smaller, so 65 at combo 5.
            int _startingComboFontSize = Mathf.Min(player.getCombo() + 80, 100);
            comboLabel.fontSize = _startingComboFontSize;
			foreach (TweenAlpha fader in comboFader)
			{
				commonScreenObject.tweenAlpha(fader, 1f, 0.0f, 3f);
			}
			commonScreenObject.tweenScale(comboScale, Vector3.one, maxScale, 1.5f);
			
			// The multiplier counter is shown only while the multiplier exceeds 1. Otherwise it is
			// hidden and its tweens are disabled, so it cannot fade back in.
			if (multiplyComboBy > 1)
			{
                multiLabel.fontSize = _startingComboFontSize - 20;
				foreach (TweenAlpha fader in multiFader)
				{
					commonScreenObject.tweenAlpha(fader, 1f, 0.0f, 3f);
				}
				commonScreenObject.tweenScale(multiScale, Vector3.one, maxScale, 1.5f);
			}
			else
			{
				multiLabel.alpha = 0;
				multiComposite.alpha = 0;
				foreach (TweenAlpha fader in multiFader)
				{
					fader.enabled = false;
				}
				multiScale.enabled = false;
			}
		}
		else
		{
			// Combo is zero: all tweens are stopped so nothing re-shows, and both counters are
			// hidden. The multiplier text goes back to "1" so the comparison above starts over
			// from 1.
			foreach (TweenAlpha fader in comboFader)
			{
				fader.enabled = false;
			}
			comboScale.enabled = false;
			foreach (TweenAlpha fader in multiFader)
			{
				fader.enabled = false;
			}
			multiScale.enabled = false;
			multiLabel.text = "1";
			comboLabel.alpha = 0;
			comboComposite.alpha = 0;
			multiLabel.alpha = 0;
			multiComposite.alpha = 0;
		}
	}
	
	/// <summary>
	/// Only forwards the gem count to Player.increaseCharge. The HUD bar is refreshed separately by
	/// updateChargePower or updateChargeProgress.
	/// </summary>
	private void chargePlayer(int aGemDestroyed)
	{
        Player player = game.getPlayer();
        player.increaseCharge(aGemDestroyed);
	}
	
	/// <summary>
	/// Writes chargePower/maxChargePower into the "Progress" bar, for example 30/120 = 0.25. A
	/// non-positive max leaves the fraction at 0 instead of dividing. This method and
	/// updateChargeProgress write the same bar, so whichever runs last sets it. Nothing happens
	/// when the bar is not found.
	/// </summary>
	private void updateChargePower()
	{
        Player player = game.getPlayer();

		int maxPower = player.getMaxChargePower();
		float chargePercent = 0;
		if (maxPower > 0)
		{
			chargePercent = (float)player.getChargePower() / (float)maxPower;
		}
        GameObject chargePower = GameObject.Find("Progress");
        if (chargePower != null)
        {
	        UIProgressBar chargePowerProgress = chargePower.GetComponent<UIProgressBar>();
	        chargePowerProgress.value = chargePercent;
		}
	}
	
	private void updateChargeProgress()
	{
        Player player = game.getPlayer();
		
		// No guard here. getMaxCharge must be nonzero for a finite fraction, because float
		// division by zero yields Infinity or NaN instead of throwing.
		float chargePercent = (float)player.getCurrentCharge() / (float)player.getMaxCharge();
		GameObject playerCharge = GameObject.Find("Progress");
        if (playerCharge != null)
        {
        	UIProgressBar playerChargeProgress = playerCharge.GetComponent<UIProgressBar>();
	        playerChargeProgress.value = chargePercent;
		}
	}
	
	private void createScreenStart()
	{
		GameObject panelBattleStart = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"),
			"Panel_BattleStart", "Prefab/Battle/Panel_BattleStart", new Vector3(0f, -140f, 0f), Vector3.one);
	}
	
	private void createScreenGemBg()
	{
		// Uses the same prefab and name as the gem stage created in layoutToActionPhase, but
		// places it at the origin with no slide.
		GameObject panelBattleGemStage = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleGemStage", "Prefab/Battle/Panel_BattleGemStage", new Vector3(0f, 0f, 0f), Vector3.one);
	}
	
	/// <summary>
	/// First updates burn state in the model. On the first call, while gemObjectArray is empty, it
	/// builds one Gem object per model gem; later calls reposition and restyle the existing
	/// objects. Object i is always paired with battleGemController.getGem(i), so the grid size is
	/// fixed by the first build. Hints are flashed afterwards unless this is the tutorial.
	/// </summary>
	public void updateAllScreenGem()
	{
        battleGemController.updateBurnGemState();
        if (gemObjectArray.Count == 0)
		{
			int i = 0;

			// Panel_Gem
	        GameObject panelGem = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
				"Panel_BattleGem", "Prefab/Battle/Panel_BattleGem", Vector3.zero, Vector3.one);
			
			// "GemRoot" is looked up right after Panel_BattleGem is created and is expected to
			// come from it. Every gem is parented under it at GEM_SCALE.
			GameObject gemRootGameObject = GameObject.Find("GemRoot");
			Vector3 maxScale = new Vector3(Constants.GEM_SCALE, Constants.GEM_SCALE, 1);
			foreach (Gem _gem in battleGemController.getGemArray())
			{
				// The index in the name ("Gem0", "Gem1", …) matches the object's position in
				// gemObjectArray and the gem's position in getGemArray. The first build sets only
				// the base sprite, with no pet or power-up suffix.
				GameObject gem = commonScreenObject.createPrefab(gemRootGameObject, "Gem" + i, "Prefab/Battle/Gem", Vector3.zero, maxScale);	
				UISprite gemSprite = gem.GetComponentInChildren<UISprite>();
				gemSprite.spriteName = CommonAPI.getAtlasGemName(_gem.getGemType(),_gem.getGemState());
				gemObjectArray.Add(gem);
				i++;
			}
			updateScreenGemPosition();
			dropAllGem();
		}
		else
		{
			int i = 0;
			// Positions are set first so that localPosition, read by the drop tween below, is
			// already the gem's final grid cell.
			updateScreenGemPosition();
			foreach (GameObject gemObject in gemObjectArray)
			{
                Gem _gem = battleGemController.getGem(i);
				UISprite gemSprite = gemObject.GetComponentInChildren<UISprite>();
				string backgroundName = CommonAPI.getAtlasGemName(_gem.getGemType(),_gem.getGemState());
                // Pet and power-up gems append an image name to the base atlas name. Power-up 1
                // reads player slot 0, and power-up 2 reads slot 1.
                if (_gem.getGemType() == GemType.kGemTypePet)
                {
                    Pet pet = game.getPlayer().getPet();
                    backgroundName += CommonAPI.getPetImageByRefId(pet.getPetRefId());
                }
                else if (_gem.getGemType() == GemType.kGemTypePowerUp1)
                {
                    PowerUp powerUp = game.getPlayer().getPowerUp(0);
                    backgroundName += CommonAPI.getPowerUpImageName(powerUp.getPowerUpType());
                }
                else if (_gem.getGemType() == GemType.kGemTypePowerUp2)
                {
                    PowerUp powerUp = game.getPlayer().getPowerUp(1);
                    backgroundName += CommonAPI.getPowerUpImageName(powerUp.getPowerUpType());
                }
                gemSprite.spriteName = backgroundName;
                TweenColor burnTweener = gemObject.GetComponent<TweenColor>();
                // A burning gem restarts its color tween from the beginning on every refresh. A
                // non-burning gem has the tween disabled and rewound to its start.
                if (_gem.isBurn())
                {
                    burnTweener.enabled = true;
                    burnTweener.ResetToBeginning();
                    burnTweener.PlayForward();
                }
                else
                {
                    burnTweener.enabled = false;
                    burnTweener.ResetToBeginning();
                }
				
				// A gem that fell N cells animates from 80·N above its grid cell down to the cell
				// in GEM_DROP_DURATION·N seconds. For example, 3 cells means starting 240 higher
				// and taking three drop durations. The 80 matches the cell step in
				// updateScreenGemPosition.
				if (_gem.getDropDownCellCount() > 0)
				{
					TweenPosition posTweener = gemObject.GetComponent<TweenPosition>();
					posTweener.enabled = true;
					
					float length = Constants.GEM_DROP_DURATION * _gem.getDropDownCellCount();
						
					commonScreenObject.tweenPosition(posTweener, 
						new Vector3(gemObject.transform.localPosition.x, 
									gemObject.transform.localPosition.y + 80 * _gem.getDropDownCellCount(), 
									gemObject.transform.localPosition.z), 
						gemObject.transform.localPosition, 
						length,
						this.gameObject);
					// The count is cleared so the next refresh does not replay the same drop.
					_gem.setDropDownCellCount(0);
				}
				i++;
			}
		}

		if (!isBattleTutorial)
		{
			flashAvailableMoves();
		}
	}
	
	/// <summary>
	/// Gems whose index appears in getAvailableMove pulse between GEM_SCALE and 0.9×GEM_SCALE over
	/// 1s. All other gems have their pulse stopped and are set back to full GEM_SCALE, in case a
	/// pulse was stopped part-way. Indices are matched against the object's position in
	/// gemObjectArray.
	/// </summary>
	public void flashAvailableMoves()
	{
		Vector3 maxScale = new Vector3(Constants.GEM_SCALE, Constants.GEM_SCALE, 1);
		Vector3 minScale = new Vector3(Constants.GEM_SCALE*0.9f, Constants.GEM_SCALE*0.9f, 1);
		List<int> _availableMoveIndexArray = battleGemController.getAvailableMove();
		
		string debugString = "FLASH ";
		
		int i = 0;
		foreach (GameObject gemObject in gemObjectArray)
		{
			if (_availableMoveIndexArray.Contains(i))
			{
				debugString += (i + " ");
				TweenScale gemAnimation = gemObject.GetComponent<TweenScale>();
				commonScreenObject.tweenScale(gemAnimation, maxScale, minScale, 1f);
				gemObject.transform.localScale = maxScale;
			}
			else
			{
				TweenScale gemAnimation = gemObject.GetComponent<TweenScale>();
				gemAnimation.enabled = false;
				gemObject.transform.localScale = maxScale;
			}
			i++;
		}
	}
	

	
	/// <summary>
	/// Refreshes only the base sprite of the listed gems. Unlike updateAllScreenGem, it adds no pet
	/// or power-up suffix and leaves the burn tint and position alone. Indices at or beyond
	/// gemObjectArray.Count are skipped.
	/// </summary>
	public void updateScreenGemImage(List<int> aIndexArray)
	{
        foreach (int _index in aIndexArray)
        {
            // fixing a bug where a gem disappear
            if (_index < gemObjectArray.Count)
            {
                GameObject gemObject = gemObjectArray[_index];
                Gem _gem = battleGemController.getGem(_index);
                UISprite gemSprite = gemObject.GetComponentInChildren<UISprite>();
                gemSprite.spriteName = CommonAPI.getAtlasGemName(_gem.getGemType(), _gem.getGemState());
            }
        }
	}
	
	/// <summary>
	/// Lays the gems out row-major in 80-unit cells. Whenever the index is a multiple of
	/// PUZZLE_COLUMN, x resets to 0 and y rises by 80, so the first row sits at y=80 and later rows
	/// go upward. If PUZZLE_COLUMN were 6, index 0 → (0,80), index 5 → (400,80), and index 6 →
	/// (0,160).
	/// </summary>
	public void updateScreenGemPosition()
	{
		int step = 80;
		int gemIndex = 0;
		int x = 0;
		int y = 0;
		
		foreach (GameObject gemObject in gemObjectArray)
		{

		if (gemIndex % Constants.PUZZLE_COLUMN == 0)
			{
				x = 0; 
				y += step;
			}
			else
			{
				x += step;		
			}
			
			gemObject.transform.localPosition = new Vector3(x, y, 0);	
			gemIndex++;
		}
	}
	
	private void dropAllGem()
	{

	}
	
	public void updateGemStateFromOpponent(int[] aFrozenIndexArray,
                                           int[] aBurntIndexArray,
										   int[] aBlindIndexArray,
                                           int[] aDisableIndexArray, 
                                           float effectLength, int effectDmg)
	{
		// blindDuration changes only when at least one gem is blinded. The cast truncates, so 2.9
		// becomes 2.
		if (aBlindIndexArray.Length > 0)
		{
            blindDuration = (int)effectLength;
		}
        
		// The model is updated before the full redraw, so the redraw shows the new frozen, burnt,
		// blind and disabled states.
		battleGemController.updateGemStateFromOpponent(aFrozenIndexArray, aBurntIndexArray, 
                                                        aBlindIndexArray, aDisableIndexArray, 
                                                        effectLength, effectDmg);
		updateAllScreenGem();
	}
	
	private void updateScreenGemWithDestroyedIndexArray(List<int> aIndexArray, int clickedIndex, bool isAuto)
	{
		// An empty list does nothing, so the combo, audio and damage are untouched.
		if (aIndexArray.Count > 0) 
		{
            Player player = game.getPlayer();
            // Player-made (non-auto) destructions raise the click count and combo and redraw the
            // counters. Auto destructions skip this but still use the current combo for the audio
            // and damage below.
            if (!isAuto)
            {                
	            player.increaseClickCount();
	            player.increaseCombo();
	            updateScreenCombo();
	        }
            audioController.playGemBreakAudio(player.getCombo());
            
            Gem clickedGem = battleGemController.getGem(clickedIndex);
            // Damage and gem type come from the clicked gem, not from each destroyed gem.
            int damage = calculateDamage(aIndexArray.Count, player.getCombo(), clickedGem.getGemType());            
            GemType gemType = clickedGem.getGemType();
            
            if (clickedGem.isSpecialGem())
            {
                // A special gem spreads charge by color, using counts from
                // processMixedGemTypeList. The dictionary must hold all four keys "red", "green",
                // "blue" and "yellow", or the indexer throws KeyNotFoundException.
                Dictionary<string, int> mixedGemTypeList = battleGemController.processMixedGemTypeList(aIndexArray);
                Spirit redSpirit = game.getPlayer().getSpiritByElement(GemType.kGemTypeRed);
                chargeSpirit(redSpirit, mixedGemTypeList["red"]);
                Spirit greenSpirit = game.getPlayer().getSpiritByElement(GemType.kGemTypeGreen);
                chargeSpirit(greenSpirit, mixedGemTypeList["green"]);
                Spirit blueSpirit = game.getPlayer().getSpiritByElement(GemType.kGemTypeBlue);
                chargeSpirit(blueSpirit, mixedGemTypeList["blue"]);
                Spirit yellowSpirit = game.getPlayer().getSpiritByElement(GemType.kGemTypeYellow);
                chargeSpirit(yellowSpirit, mixedGemTypeList["yellow"]);
            }
            else
            {
                Spirit correctSpirit = game.getPlayer().getSpiritByElement(gemType);
                // A normal gem gives the whole destroyed count to the spirit of the clicked gem's
                // element.
                chargeSpirit(correctSpirit, aIndexArray.Count);
            }            
            player.addPlayerDamage(damage);
            chargePlayerDamage(player, damage);

			// The explosion is created from the indices before destroyGem changes the grid, and
			// only then is the screen redrawn. Clearing empties the caller's list in place.
			createGemExplode(aIndexArray, clickedGem.isSpecialGem());
            battleGemController.destroyGem(aIndexArray, clickedIndex, true);
            updateAllScreenGem();
            aIndexArray.Clear();  
			
			// When no move remains after the drop, the last row is swapped and the grid is drawn a
			// second time.
			if (!battleGemController.scanGridForAvailableMove())
			{
				battleGemController.swapLastRow();
				updateAllScreenGem();
			}
		}
	}
	
	private void createScreenSpirit()
	{
        // For each spirit the player owns, this finds that element's HUD objects, makes them
        // visible, sets the spirit sprite and records its charge target. Red maps to fire, blue to
        // water, yellow to wind and green to earth. The flags record which elements were filled.
        GameObject panelSpirit = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleSpirit", "Prefab/Battle/Panel_BattleSpirit",
			new Vector3(0f, -250f, 0f), Vector3.one);

        bool fireSet = false;
        bool earthSet = false;
        bool waterSet = false;
        bool windSet = false;

        foreach (Spirit spirit in game.getPlayer().getSpiritArray())
        {
            UISprite spiritImageSprite = null;
            UISprite spiritButtonSprite = null;
            UILabel spiritLevelLabel = null;
            switch (spirit.getGemType())
            {
                case GemType.kGemTypeRed:
                    spiritImageSprite = GameObject.Find("fire_spiritSprite").GetComponent<UISprite>();
                    spiritButtonSprite = GameObject.Find("fireButton_sprite").GetComponent<UISprite>();
                    spiritLevelLabel = GameObject.Find("guage_fireLevel").GetComponent<UILabel>();
                    fireSet = true;
                    break;
                case GemType.kGemTypeBlue:
                    spiritImageSprite = GameObject.Find("water_spiritSprite").GetComponent<UISprite>();
                    spiritButtonSprite = GameObject.Find("waterButton_sprite").GetComponent<UISprite>();
                    spiritLevelLabel = GameObject.Find("guage_waterLevel").GetComponent<UILabel>();
                    waterSet = true;
                    break;
                case GemType.kGemTypeYellow:
                    spiritImageSprite = GameObject.Find("wind_spiritSprite").GetComponent<UISprite>();
                    spiritButtonSprite = GameObject.Find("windButton_sprite").GetComponent<UISprite>();
                    spiritLevelLabel = GameObject.Find("guage_windLevel").GetComponent<UILabel>();
                    windSet = true;
                    break;
                case GemType.kGemTypeGreen:
                    spiritImageSprite = GameObject.Find("earth_spiritSprite").GetComponent<UISprite>();
                    spiritButtonSprite = GameObject.Find("earthButton_sprite").GetComponent<UISprite>();
                    spiritLevelLabel = GameObject.Find("guage_earthLevel").GetComponent<UILabel>();
                    earthSet = true;
                    break;
            }
            // fixing the bug where a normal spirit image will be displayed.
            if (spiritImageSprite != null)
            {
                spiritImageSprite.alpha = 1;
                spiritImageSprite.spriteName = CommonAPI.getAtlasSpiritName(spirit.getSpiritType());
                spiritButtonSprite.alpha = 1;
                spiritLevelLabel.alpha = 1;
                updateSpiritCharge(spirit);
            }
        }

        // Elements with no spirit get grey top and bottom frames.
        if (!fireSet)
        {
            GameObject.Find("fire_frameTop").GetComponent<UISprite>().color = Color.grey;
            GameObject.Find("fire_frameBottom").GetComponent<UISprite>().color = Color.grey;
        }
        if (!earthSet)
        {
            GameObject.Find("earth_frameTop").GetComponent<UISprite>().color = Color.grey;
            GameObject.Find("earth_frameBottom").GetComponent<UISprite>().color = Color.grey;
        }
        if (!waterSet)
        {
            GameObject.Find("water_frameTop").GetComponent<UISprite>().color = Color.grey;
            GameObject.Find("water_frameBottom").GetComponent<UISprite>().color = Color.grey;
        }
        if (!windSet)
        {
            GameObject.Find("wind_frameTop").GetComponent<UISprite>().color = Color.grey;
            GameObject.Find("wind_frameBottom").GetComponent<UISprite>().color = Color.grey;
        }
	}
	
    /// <summary>
    /// On the first call, every level label is hidden and all four buttons are disabled, whether or
    /// not a spirit exists for them. Each owned spirit's fill then takes one easing step of size
    /// dTime.
    /// </summary>
    private void animateAllSpiritCharge(float dTime, bool isFirst)
	{
        GameObject panelSpirit = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleSpirit", "Prefab/Battle/Panel_BattleSpirit", new Vector3(0f, -250f, 0f), Vector3.one);

        if (isFirst)
        {
            string[] types = { "fire", "earth", "water", "wind" };
            foreach (string type in types)
            {
                UILabel chargeLabel = GameObject.Find("guage_" + type + "Level").GetComponent<UILabel>();
                UIButton buttonSprite = GameObject.Find(type + "_button").GetComponent<UIButton>();
				chargeLabel.alpha = 0;
				chargeLabel.text = " ";
                buttonSprite.enabled = false;
                buttonSprite.UpdateColor(false, true);
            }
        }

        foreach (Spirit _spirit in game.getPlayer().getSpiritArray())
        {
            animateSpiritChargeFill(_spirit, dTime);
        }
	}
    /// <summary>
    /// Uses the element's normal-state atlas name ("fire", "earth", "water" or "wind") as a key
    /// into the per-element target and current fields, and to find its bar, label and button. Any
    /// other name leaves both values at 0.
    /// </summary>
    private void animateSpiritChargeFill(Spirit aSpirit, float dTime)
    {
        string atlasName = CommonAPI.getAtlasGemName(aSpirit.getGemType(), GemState.kGemStateNormal);
        float chargePercent = 0;
        float chargePercentCurrent = 0;
        switch (atlasName)
        {
            case "fire": chargePercent = fireChargePercent; chargePercentCurrent = fireChargePercentCurrent; break;
            case "earth": chargePercent = earthChargePercent; chargePercentCurrent = earthChargePercentCurrent; break;
            case "water": chargePercent = waterChargePercent; chargePercentCurrent = waterChargePercentCurrent; break;
            case "wind": chargePercent = windChargePercent; chargePercentCurrent = windChargePercentCurrent; break;
        }

        UISlider orbSlider = GameObject.Find(atlasName + "_bar").GetComponentInChildren<UISlider>();

        // The displayed value moves toward the target by at most dTime per call and snaps once
        // within dTime. For example, with target 1.4 and dTime 0.05, a value of 1.0 becomes 1.05,
        // and 1.38 snaps to 1.4.
        if (chargePercentCurrent > chargePercent + dTime)
        {
            chargePercentCurrent -= dTime;
        }
        else if (chargePercentCurrent < chargePercent - dTime)
        {
            chargePercentCurrent += dTime;
        }
        else
        {
            chargePercentCurrent = chargePercent;
        }

        // tutorial will animate the spirit with huge charge bonus
        if (isBattleTutorial)
        {
            // During the tutorial the displayed value never passes 1.
            chargePercentCurrent = Mathf.Min(1.0f, chargePercentCurrent);
        }
                
        // The slider shows only the fractional part, while the label shows whole levels. A value
        // of 2.3 gives slider 0.3 and label "2", and exactly 1.0 gives slider 0 and label "1".
        orbSlider.value = chargePercentCurrent % 1;
        switch (atlasName)
        {
            // The stepped value is written back to its field, so the next call continues from
            // here.
            case "fire": fireChargePercentCurrent = chargePercentCurrent; break;
            case "earth": earthChargePercentCurrent = chargePercentCurrent; break;
            case "water": waterChargePercentCurrent = chargePercentCurrent; break;
            case "wind": windChargePercentCurrent = chargePercentCurrent; break;
        }

        UILabel chargeLabel = GameObject.Find("guage_" + atlasName + "Level").GetComponent<UILabel>();
        UIButton buttonSprite = GameObject.Find(atlasName + "_button").GetComponent<UIButton>();
        // A full level shows the count, but the button is enabled only outside the puzzle phase.
        // Below one level, the button is always disabled and the label hidden.
        if (chargePercentCurrent >= 1)
        {
			chargeLabel.alpha = 1;
		    chargeLabel.text = ((int)chargePercentCurrent).ToString();
		    if (battleState != BattleState.B_PUZZLE_PHASE)
		    {
                buttonSprite.enabled = true;
				buttonSprite.UpdateColor(true, true);
			}
        }
        else
        {
			chargeLabel.alpha = 0;
		    chargeLabel.text = "0";
            buttonSprite.enabled = false;
            buttonSprite.UpdateColor(false, true);
        }
    }

    /// <summary>
    /// Only recomputes targets. The bars visibly move later, as animateSpiritChargeFill steps
    /// toward them.
    /// </summary>
    private void updateAllSpiritCharge()
	{
        GameObject panelSpirit = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleSpirit", "Prefab/Battle/Panel_BattleSpirit", 
			new Vector3(0f, -250f, 0f), Vector3.one);
        // Charge HUD
        foreach (Spirit _spirit in game.getPlayer().getSpiritArray())
        {
            updateSpiritCharge(_spirit);
        }
	}
    private void updateSpiritCharge(Spirit aSpirit)
    {
        // The target is current/max charge, for example 45/30 = 1.5. Values above 1 are displayed
        // as whole levels plus a fractional bar.
        float chargePercent = (float)aSpirit.getCurrentCharge() / (float)aSpirit.getMaxCharge();
        string atlasName = CommonAPI.getAtlasGemName(aSpirit.getGemType(), GemState.kGemStateNormal);
        switch (atlasName)
        {
            case "fire": fireChargePercent = chargePercent; break;
            case "earth": earthChargePercent = chargePercent; break;
            case "water": waterChargePercent = chargePercent; break;
            case "wind": windChargePercent = chargePercent; break;
        }
    }
	
	private void activateScreenSpirit(Spirit aSpirit)
	{
		// A spirit with an empty ref id produces no effect.
		if(aSpirit.getSpiritRefId() == string.Empty)
		{
			return;
		}
		string atlasName = CommonAPI.getAtlasGemName(aSpirit.getGemType(), GemState.kGemStateNormal);
		GameObject parentObject = GameObject.Find("spirit_" + atlasName);
		GameObject panelBattleSpiritEffect = commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"),
			"Panel_BattleSpiritEffect", "Prefab/Battle/Panel_BattleSpiritEffect", new Vector3(0, -140f, 0), Vector3.one);

        string spiritImageName = aSpirit.getSpiritImage();        
        Texture spiritTexture = commonScreenObject.loadTexture("Texture/Characters/" + spiritImageName);
		Material activateSpiritMaterial = Resources.Load("Texture/Characters/ActivateSpiritMat") as Material;
		// The effect starts at the spirit_<element> slot's x,y at z=-200, and each object gets a
		// unique name from the running activateSpiritCount.
		GameObject spiritObject = commonScreenObject.createPrefab(panelBattleSpiritEffect, "ActivateSpirit" + activateSpiritCount, 
			"Prefab/Battle/ActivateSpiritTexture", new Vector3(parentObject.transform.localPosition.x, parentObject.transform.localPosition.y, -200f), Vector3.one);
		activateSpiritCount++;
		// The object and its spirit are appended together, so the two lists stay aligned by index.
		activateSpiritObjectArray.Add(spiritObject);
		activateSpiritArray.Add(aSpirit);
		
		UITexture spiritTextureObject = spiritObject.GetComponent<UITexture>();
		spiritTextureObject.material = activateSpiritMaterial;
		spiritTextureObject.mainTexture = spiritTexture;
		spiritTextureObject.MakePixelPerfect();
		
        // Over 1s the spirit fades from 1 to 0, grows from 0 to 3×, and moves to the centre.
        // Completion calls activateSpiritComplete by name.
        TweenAlpha spiritspiritFader = spiritObject.GetComponent<TweenAlpha>();
        commonScreenObject.tweenAlpha(spiritspiritFader, 1f, 0.0f, 1f);							
		TweenScale spiritScale = spiritObject.GetComponent<TweenScale>();
        commonScreenObject.tweenScale(spiritScale, Vector3.zero, new Vector3(3, 3, 1), 1f);
		
		TweenPosition spiritPosition = spiritObject.GetComponent<TweenPosition>();
        commonScreenObject.tweenPosition(spiritPosition, spiritObject.transform.localPosition, 
			new Vector3(0f, 0, -200f), 1f, this.gameObject, "activateSpiritComplete");
	
		// fix pause state -> apply only when activating spirit
		BattlePauseController battlePauseController = GameObject.Find("BattlePauseController").GetComponent<BattlePauseController>();
		// The pause button state is changed here, during spirit activation only.
		battlePauseController.setPauseButtonState(false);
		pauseBattle(false);

    	// dim the screen
		GameObject panelDim = commonScreenObject.createPrefab(panelBattleSpiritEffect, "Stage_EffectDim",
		 "Prefab/Battle/Stage/Stage_EffectDim", Vector3.zero, Vector3.one);
	}
	
	private void forceChargeSpirit(Spirit aSpirit)
	{
		if (aSpirit != null)
	    {
	        if (aSpirit.getSpiritRefId() != string.Empty)
	        {
				// Adds one full level's worth of charge (the max for the current level) and
				// refreshes the display target.
				int currentCharge = aSpirit.getCurrentCharge(); 
				int maxCharge = aSpirit.getMaxChargeByLevel(aSpirit.getLevel());
	            aSpirit.increaseCharge(maxCharge);
	            updateSpiritCharge(aSpirit);

				int newCharge = aSpirit.getCurrentCharge();
				// Check for new level
				if ((currentCharge / maxCharge) < (newCharge / maxCharge))
				{
				}
			}
		}
	}
	
	private void chargeSpirit(Spirit aSpirit, int aGemDestroyed)
	{
		// Null spirits and spirits with an empty ref id are ignored. Otherwise the destroyed-gem
		// count is added as charge, and the display target is refreshed.
		if (aSpirit != null)
	    {
	        if (aSpirit.getSpiritRefId() != string.Empty)
	        {
				int currentCharge = aSpirit.getCurrentCharge(); 
	            aSpirit.increaseCharge(aGemDestroyed);
	            updateSpiritCharge(aSpirit);
				
				int newCharge = aSpirit.getCurrentCharge();
				// The max is read after the increase, so it reflects the spirit's level after
				// charging.
				int maxCharge = aSpirit.getMaxChargeByLevel(aSpirit.getLevel());
				// Check for new level
				if ((currentCharge / maxCharge) < (newCharge / maxCharge))
				{
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the vine sound and creates the vine effect at y=60 on the effect panel. The vine is
	/// nudged 10 units right over 0.3s, and its controller is started with vineSwipe. Clicks on
	/// Panel_BattleGem are disabled. GemGridBG is optional and is nudged the same way when present.
	/// The vine tutorial check runs last.
	/// </summary>
	public void createVine(int vineSwipe)
	{
		// Sound
		audioController.playBossVine();
		
		GameObject panelBattleEffect = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),
			"Panel_BattleEffect", "Prefab/Battle/Panel_BattleEffect", new Vector3(0, -140f, 0), Vector3.one);
		
		GameObject vines = commonScreenObject.createPrefab(panelBattleEffect,
			"vineBase", "Prefab/Effects/Vine/vineBase", new Vector3(0, 60f, 0), Vector3.one);
		
		Vector3 grub1Start = vines.transform.localPosition;
		Vector3 grub1End = grub1Start;
		grub1End.x += 10f;
		commonScreenObject.tweenPosition(vines.GetComponent<TweenPosition>(), grub1Start, grub1End, 0.3f);
		
		BattleVineController vineController = vines.GetComponent<BattleVineController>();
		vineController.startVines(vineSwipe);
		commonScreenObject.enableClick(GameObject.Find("Panel_BattleGem"), false);
		GameObject gemGridBG = GameObject.Find("GemGridBG");
		if (gemGridBG != null)
		{
			Vector3 startBgPos = gemGridBG.transform.localPosition;
			Vector3 endBgPos = startBgPos;
			endBgPos.x += 10f;
			commonScreenObject.tweenPosition(gemGridBG.GetComponent<TweenPosition>(), startBgPos, endBgPos, 0.3f);
		}
		
		// Tutorial
		GameObject.Find("TriggeredTutorialController").GetComponent<TriggeredTutorialController>().checkTutorial(TriggeredTutorialType.TutorialVine);
	}
}
