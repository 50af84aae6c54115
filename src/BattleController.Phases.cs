/*
 * Runs the battle's phase changes: the stage-passed banner, ending the puzzle phase, clearing
 * leftover pet gems, starting the action phase, and resolving enemies that reach the player.
 * endPuzzlePhase sets C_CLEAR_SPECIAL_GEMS and starts the clearSpecialGems coroutine, which clicks
 * the remaining pet gems one by one before draining the damage meter. startActionPhase sets
 * F_ACTION_STAGE_PHASE and starts enemy spawning. Many steps are reached by Invoke or tween
 * callbacks by method name, and they find objects by GameObject.Find, so prefab names created here
 * must match the names looked up later. pushEnemyCount is a shared start index into the parallel
 * lists enemyObjectArray and spawnedQueue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SmoothMoves;

public partial class BattleController : MonoBehaviour
{
	private void showStagePassed()
	{
		GameObject backAnchor = GameObject.Find("Anchor_back");
		GameObject panelBattleStage = commonScreenObject.createPrefab(backAnchor, "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0, 165, 0), Vector3.one);
		GameObject effectPassStage = commonScreenObject.createPrefab(panelBattleStage, "Effect_PassStage", "Prefab/Battle/Effect/Effect_PassStage", new Vector3(0, 200, 0), Vector3.one);
		effectPassStage.GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("battle11");
		audioController.playBattleStageCompleteAudio();
		
		// Invoke calls methods by their string name, so renaming showBonusWave or endPassEffect
		// stops these calls from working. The bonus banner appears 1.5 s after the pass effect,
		// and the pass effect is removed at 3.5 s.
		Invoke("showBonusWave", 1.5f);
		Invoke("endPassEffect", 3.5f);
	}
	
	private void showBonusWave()
	{
		GameObject backAnchor = GameObject.Find("Anchor_back");
		GameObject actionProgressPanel = commonScreenObject.createPrefab(backAnchor, "Panel_BattleActionProgress", "Prefab/Battle/Panel_BattleActionProgress", Vector3.zero, Vector3.one);
		GameObject actionProgressBonus = commonScreenObject.createPrefab(actionProgressPanel, "actionProgress_bonus", "Prefab/Battle/Stage/Stage_actionProgress_bonus", new Vector3(0, 500, 0), Vector3.one);
		TweenPosition actionBonusTweenPosition = actionProgressBonus.GetComponent<TweenPosition>();
		// Slides the bonus label down from y=500 to y=250 over 0.3 s.
		commonScreenObject.tweenPosition(actionBonusTweenPosition, new Vector3(0, 500, 0), new Vector3(0, 250, 0), 0.3f, null, string.Empty);
		actionProgressBonus.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("battle07");
	}
	
	private void dismissBonusWaveLabel()
	{
		GameObject actionProgressBonus = GameObject.Find("actionProgress_bonus");
		// Find returns null when the label was never created or is already gone, so a repeat call
		// does nothing.
		if(actionProgressBonus != null) {
			// Slides the label back up to y=500, keeping its x and z. gameObject and
			// "endBonusWaveLabel" are passed as the tween's finish callback, which destroys the
			// label.
			commonScreenObject.tweenPosition(actionProgressBonus.GetComponent<TweenPosition>(), actionProgressBonus.transform.localPosition, new Vector3(actionProgressBonus.transform.localPosition.x, 500, actionProgressBonus.transform.localPosition.z), 0.3f, gameObject, "endBonusWaveLabel");
		}
	}
	
	private void endBonusWaveLabel()
	{
		GameObject actionProgressBonus = GameObject.Find("actionProgress_bonus");
		if(actionProgressBonus != null) {
			commonScreenObject.destroyPrefabImmediate(actionProgressBonus);
		}
	}
	
	private void endStageCompleteEffect()
	{
		GameObject effectStageComplete = GameObject.Find("Effect_StageComplete");
		if(effectStageComplete != null) {
			commonScreenObject.destroyPrefabImmediate(effectStageComplete);
		}
	}
	
	private void callResultScreenVictory()
	{
		GameObject viewController = GameObject.Find("ViewController");
		ViewController viewControllerScript = viewController.GetComponent<ViewController>();
		viewControllerScript.startLoading(LoadingType.kLoadingTypeResultVictory);	
	}
	private void callResultScreenDefeat()
	{
		GameObject viewController = GameObject.Find("ViewController");
		ViewController viewControllerScript = viewController.GetComponent<ViewController>();
		viewControllerScript.startLoading(LoadingType.kLoadingTypeResultDefeated);	
	}
	
	private void endPassEffect()
	{
		GameObject effectPassStage = GameObject.Find("Effect_PassStage");
		if(effectPassStage != null) {
			commonScreenObject.destroyPrefabImmediate(effectPassStage);
		}
		// The action progress bar is removed together with the pass effect.
		GameObject actionProgressBar = GameObject.Find("actionProgress_bar");
		if(actionProgressBar != null) {
			commonScreenObject.destroyPrefabImmediate(actionProgressBar);
		}
	}
	
	private void endPuzzlePhase()
	{
		// Any state other than B_PUZZLE_PHASE returns at once, so the puzzle phase can only end
		// once.
		if(battleState != BattleState.B_PUZZLE_PHASE) {
			return;
		}
		
		battleState = BattleState.C_CLEAR_SPECIAL_GEMS;
		GameObject battlePauseController = GameObject.Find("BattlePauseController");
		BattlePauseController battlePauseScript = battlePauseController.GetComponent<BattlePauseController>();
		battlePauseScript.setPauseButtonState(false);
		
		// The coroutine runs over later frames. The lines after it run right away, before any gem
		// is cleared.
		StartCoroutine(clearSpecialGems());
		Player player = game.getPlayer();
		player.endBattleTime();
		
		// The charge gathered during the puzzle becomes the player's charge power.
		player.setChargePower(player.getCurrentCharge());
		
		stopBossSkill();
		stopMountEffect();
		
		GameObject panel_battlegem = GameObject.Find("Panel_BattleGem");
		// Turns off clicks on the gem panel. Gems are still cleared by the coroutine's direct
		// gemClick calls.
		commonScreenObject.enableClick(panel_battlegem, false);
	}
	
	private IEnumerator clearSpecialGems()
	{
		GameObject backAnchor = GameObject.Find("Anchor_back");
		GameObject panel_battlegem = commonScreenObject.createPrefab(backAnchor, "Panel_BattleGem", "Prefab/Battle/Panel_BattleGem", Vector3.zero, Vector3.one);
		// -1 means no pet gem is left on the grid.
		Int32 clearGem = battleGemController.getLastPetGem();
		
		GameObject gemGridDim = commonScreenObject.createPrefab(panel_battlegem, "Stage_gemGridDim", "Prefab/Battle/Stage/Stage_gemGridDim", new Vector3(0, -80, 0), Vector3.one);
		
		GameObject actionBonusLabel = commonScreenObject.createPrefab(panel_battlegem, "Stage_bonusCharge", "Prefab/Battle/Stage/Stage_bonusCharge", new Vector3(0, 0, 0), Vector3.one);
		actionBonusLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("battle04");
		commonScreenObject.tweenScale(actionBonusLabel.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 2f, null, string.Empty);
		
		yield return new WaitForSeconds(1f);
		
		// The second label and the extra 1.5 s wait happen only when at least one pet gem remains.
		if(clearGem != -1) {
			actionBonusLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("battle08");
			commonScreenObject.tweenScale(actionBonusLabel.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 2f, null, string.Empty);
			yield return new WaitForSeconds(1.5f);
		}
		
		commonScreenObject.destroyPrefabImmediate(gemGridDim);
		// Clicks the last pet gem every 0.5 s and asks again until none are left. With two gems,
		// the clicks land at 0.5 s and 1.0 s after the dim is removed.
		while(clearGem != -1) {
			yield return new WaitForSeconds(0.5f);
			gemClick(clearGem, true);
			clearGem = battleGemController.getLastPetGem();
		}
		CommonAPI.debug("clearSpecialGems " + clearGem);
		if(clearGem == -1) {
			// Runs only once every pet gem is gone.
			drainDamageMeter();
			dismissGemGrid();
		}
		commonScreenObject.destroyPrefabImmediate(actionBonusLabel);
	}
	
	private void startActionPhase()
	{
		Player player = game.getPlayer();
		
		endChargeBurstState();
		
		// The size of the charge ball comes from the player's damage.
		createChargePowerBall(player.getPlayerDamage());
		
		GameObject panel_battleSpirit = GameObject.Find("Panel_BattleSpirit");
		commonScreenObject.enableClick(panel_battleSpirit, true);
		
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("ActionPhaseLabel"));
		
		updateAllSpiritCharge();
		animateAllSpiritCharge(0, true);
		
		moveBgTowardPlayer();
		chargePlayerTowardEnemy();
	
		battleState = BattleState.F_ACTION_STAGE_PHASE;
		
		// During the tutorial the pause button stays disabled.
		if(!isBattleTutorial) {
			GameObject battlePauseController = GameObject.Find("BattlePauseController");
			BattlePauseController battlePauseScript = battlePauseController.GetComponent<BattlePauseController>();
			battlePauseScript.setPauseButtonState(true);
		}

		startCreateEnemyTimer();

	}
	
	
	public void enemyMoveComplete()
	{
		 // Both lists must reach index pushEnemyCount before that enemy can be read.
		 if(enemyObjectArray.Count > pushEnemyCount && spawnedQueue.Count > pushEnemyCount) 
		{
			Creature enemyCreature = spawnedQueue[pushEnemyCount];		
			GameObject enemyObject = enemyObjectArray[pushEnemyCount];
			
			// The object at that index may not belong to this creature. If it doesn't, the object
			// is looked up by its "Enemy"+battle index name.
			if(enemyObject.name != ("Enemy" + enemyCreature.getBattleIndex())) {
				enemyObject = GameObject.Find("Enemy" + enemyCreature.getBattleIndex());
			}
			
			// An enemy with an attack delay left is pushed back. One with no delay attacks and is
			// removed by index only when hitEnemy reports a hit.
			if(enemyCreature.getAttackDelay() > 0) {
				pushEnemy(enemyObject, enemyCreature);
			} else {
				Boolean hit = hitEnemy(enemyObject, enemyCreature);
				if(hit) {
					removeEnemy(enemyObject, pushEnemyCount);
				}
				checkPlayerDamage();
			}
			
		} 
		
		 
		// This runs even when the guard above fails, so enemies that stopped without a callback
		// are still resolved.
		forceMissedEnemies();
	}
	
	private void forceMissedEnemies()
	{
		// Snapshots let the loop keep fixed indexes while pushEnemy or removeEnemy change the live
		// lists.
		List<GameObject> enemyObjectArrayTemp = new List<GameObject>();
		enemyObjectArrayTemp.AddRange(enemyObjectArray);
		
		List<Creature> spawnedQueueTemp = new List<Creature>();
		spawnedQueueTemp.AddRange(spawnedQueue);
		
		// The loop's end is read once at the start from the live list's count.
		for(int i = pushEnemyCount, enemyCount = enemyObjectArray.Count; i < enemyCount; i++) {
			GameObject enemyObject = enemyObjectArrayTemp[i];
			TweenPosition enemyTweenPosition = enemyObject.GetComponent<TweenPosition>();
			
			// An enemy counts as arrived when its tween is off and it sits exactly at the tween's
			// target.
			if(!enemyTweenPosition.enabled && enemyTweenPosition.to == enemyObject.transform.localPosition) {
				Creature enemyCreature = spawnedQueueTemp[i];
				
				if(enemyObject.name != ("Enemy" + enemyCreature.getBattleIndex())) {
					// When the name doesn't match, the whole snapshot is searched for the creature
					// whose name does. If none matches, the creature at the same index is kept.
					foreach(Creature _creature in spawnedQueueTemp) {
						if(enemyObject.name == ("Enemy" + _creature.getBattleIndex())) {
							enemyCreature = _creature;
							break;
						}
					}
				}
				
				if(enemyCreature.getAttackDelay() > 0) {
					pushEnemy(enemyObject, enemyCreature);
				} else {
					Boolean hit = hitEnemy(enemyObject, enemyCreature);
					if(hit) {
						// Removes by creature here, while enemyMoveComplete removes by index.
						removeEnemy(enemyObject, enemyCreature);
					}
					checkPlayerDamage();
				}	
			}
		}
	}
	
	public void destroyOnHitEffect()
	{
		// Each call removes the oldest on-hit effect, so the list must hold at least one entry.
		GameObject onHitObject = onHitObjectArray[0];
		onHitObjectArray.RemoveAt(0);
		
		commonScreenObject.destroyPrefabImmediate(onHitObject);
	}
	
	public void gemTweenPositionComplete()
	{
				
	}
	
	public void activateSpiritComplete()
	{
		// activateSpiritObjectArray and activateSpiritArray are read front-first as paired queues.
		if(activateSpiritObjectArray.Count > 0) {
		
			GameObject spiritIconImage = activateSpiritObjectArray[0];
			Spirit spirit = activateSpiritArray[0];
			if(spiritIconImage != null) {
				commonScreenObject.destroyPrefab(spiritIconImage);
				activateSpiritObjectArray.RemoveAt(0);
			}
			
			if(spirit != null) {
				applySpiritSpecial(spirit);
				activateSpiritArray.RemoveAt(0);
			}
			
			// The pause button comes back and the battle resumes only after the last queued spirit
			// icon is gone.
			if(activateSpiritObjectArray.Count == 0) {
				GameObject battlePauseController = GameObject.Find("BattlePauseController");
				BattlePauseController battlePauseScript = battlePauseController.GetComponent<BattlePauseController>();
				battlePauseScript.setPauseButtonState(true);
				
				unpauseBattle();
			}
			
			// The dim overlay is removed on every call, even when more spirits are still queued.
			commonScreenObject.destroyPrefabImmediate(GameObject.Find("Stage_EffectDim"));
		}
	}
	
	public void moveAvatarIntoScreenComplete()
	{
		// Object names are built from the player's ref ids. The suit and mount are expected to
		// exist, and the pet may be absent.
		GameObject suit = GameObject.Find("PlayerSuit" + game.getPlayer().getSuit().getSuitRefId());
		BoneAnimation playerSuitAnimation = suit.GetComponentInChildren<BoneAnimation>();
		
		commonScreenObject.playAnimation(playerSuitAnimation, "Idle");
		
		GameObject mount = GameObject.Find("PlayerMount" + game.getPlayer().getMount().getMountRefId());
		BoneAnimation playerMountAnimation = mount.GetComponentInChildren<BoneAnimation>();
		
		commonScreenObject.playAnimation(playerMountAnimation, "Idle");
		
		GameObject pet = GameObject.Find("PlayerPet" + game.getPlayer().getPet().getPetRefId());
		// With no pet object in the scene, only the suit and mount go back to Idle.
		if(pet != null) {
			BoneAnimation playerPetAnimation = pet.GetComponentInChildren<BoneAnimation>();
		
			commonScreenObject.playAnimation(playerPetAnimation, "Idle");
		}
	}
	
	public void moveAvatarIntoScreenOpponentComplete()
	{

	}
}
