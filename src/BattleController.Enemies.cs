/*
 * Applies spirit special attacks and runs the enemy side of the action phase: spawning enemies
 * that walk toward the player, damaging them through pushes and spirit skills, and flying defeated
 * ones off screen. Enemy state lives in parallel lists, spawnedQueue for creatures and
 * enemyObjectArray for their GameObjects, appended together at spawn so an index names the same
 * enemy in both. Each GameObject is named "Enemy" plus the creature's battle index, so lookups
 * fall back to GameObject.Find when the list entry doesn't match. Short-lived effects, score
 * labels and flown enemies are queued in lists and removed oldest-first by delayed Invoke or tween
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BattleController : MonoBehaviour {

	/// <summary>
	/// Either grants the player a buff (time projectiles and shield damage types) or damages a set
	/// of enemies, then adds the damage to the score. Damage on bonus creatures is scored
	/// separately from damage on normal enemies; in the buff branch both totals stay 0.
	/// </summary>
	public void applySpiritSpecial (Spirit aSpirit) {
		Player aPlayer = game.getPlayer();
		int playerDmg = 0;
		int bonusDmg = 0;
		Creature hitCreature = null;
		GameObject hitObj = null;

		SpiritDamageType dmgType = aSpirit.getSpiritDamageType();
		SpiritProjectileType projType = aSpirit.getSpiritProjectileType();
		GemType spiritGemType = aSpirit.getGemType();
		
		// Damage types other than the two shield types leave buffType as BLANK in this branch, so
		// a time projectile with such a type still calls addActionBuff with BLANK.
		if (projType == SpiritProjectileType.kSpiritProjectileTypeTime || dmgType == SpiritDamageType.kSpiritDamageTypeShield || dmgType == SpiritDamageType.kSpiritDamageTypeShieldMult) {
			ActionBuff buffType = ActionBuff.BLANK;
			float buffDuration = 0f;
			int nthEnemyIdx = 0;
			float buffValue = 0f;
			int buffAmount = 0;

			switch (dmgType) {
			case SpiritDamageType.kSpiritDamageTypeShield :
				buffType = ActionBuff.DMG_REDUCE;
				buffAmount = (int) aSpirit.getSkillDamageByLevel(aSpirit.getLevel());
				break;
			case SpiritDamageType.kSpiritDamageTypeShieldMult :
				buffType = ActionBuff.DMG_REDUCE_MULT;
				buffValue = aSpirit.getSkillPercentageByLevel(aSpirit.getLevel());
				break;
			}
				
			switch (projType) {
			case SpiritProjectileType.kSpiritProjectileTypeTime :
				// The duration becomes an end time on the action-phase timer: at actionPhaseTimer
				// 12.5 with a 3-second effect, buffDuration is 15.5.
				float effectDuration = aSpirit.getEffectDurationByLevel(aSpirit.getLevel());
				buffDuration = actionPhaseTimer + effectDuration;
				break;
			case SpiritProjectileType.kSpiritProjectileTypeNext :
				// A "next" projectile passes the spirit's enemy-hit count as the nth-enemy
				// argument and keeps buffDuration at 0.
				nthEnemyIdx = (int) aSpirit.getEnemyHitByLevel(aSpirit.getLevel());
				break;
			}
			aPlayer.addActionBuff(buffType, buffValue, buffAmount, buffDuration, nthEnemyIdx);

		}
		else {
			List<int> selectedEnemyIndices = selectSpecialHitEnemies(projType, (int) aSpirit.getEnemyHitByLevel(aSpirit.getLevel()), aSpirit);
			
			string selectedEnemiesLog = projType +" hitIndices ";

			// Iterating over snapshots keeps each selected index pointing at the creature and
			// object it had when selection ran, even if the live lists change while hits are
			// applied.
			List<Creature> _spawnedQueue = new List<Creature>();
			_spawnedQueue.AddRange(spawnedQueue);
			
			List<GameObject> _enemyObjectArray = new List<GameObject>();
			_enemyObjectArray.AddRange(enemyObjectArray);

			foreach (int selectedIdx in selectedEnemyIndices) {

				selectedEnemiesLog += selectedIdx + " ";

				hitCreature = _spawnedQueue[selectedIdx];
				hitObj = _enemyObjectArray[selectedIdx];
				// Objects are named "Enemy" plus the battle index at spawn; if the entry at this
				// index carries another name, the lists have drifted and the object is found by
				// name instead.
				if (hitObj.name != "Enemy" + hitCreature.getBattleIndex()) {
					hitObj = GameObject.Find("Enemy" + hitCreature.getBattleIndex());
				}

				int dmgDone = doSpiritDamage(aSpirit, selectedIdx, hitCreature, hitObj);
				if (hitCreature.getCreatureType() == CreatureType.kCreatureTypeBonus) {
					bonusDmg += dmgDone;
				} else {
					playerDmg += dmgDone;
				}
			}
		}

		aPlayer.increaseActionScore(playerDmg, true);
		aPlayer.increaseActionScore(bonusDmg, false);
		updateTotalScore();
	}
	
	/// <summary>
	/// Applies one spirit's damage type to a single creature, refreshes its HP bar, and plays hit
	/// effects. Returns the damage the creature reports, which applySpiritSpecial adds to a score
	/// total.
	/// </summary>
	public int doSpiritDamage (Spirit aSpirit, int hitIndex, Creature hitCreature, GameObject hitObj) {
		GameObject stageObjectLayer = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0,165,0), Vector3.one);
		int dmgDone = 0;
		SpiritDamageType dmgType = aSpirit.getSpiritDamageType();
		float damageValue = 0f;
		
		switch (dmgType) {
			case SpiritDamageType.kSpiritDamageTypeDamage :
			damageValue = aSpirit.getSkillDamageByLevel(aSpirit.getLevel());
			dmgDone = hitCreature.decreaseHp((int) damageValue);
			break;
			case SpiritDamageType.kSpiritDamageTypeDamageMult :
			// Percentages arrive as whole numbers, so 25 becomes a 0.25 multiplier for
			// decreaseHpMult.
			damageValue = aSpirit.getSkillPercentageByLevel(aSpirit.getLevel()) / 100f;
			dmgDone = hitCreature.decreaseHpMult(damageValue);
			break;
			case SpiritDamageType.kSpiritDamageTypeDrain :
			damageValue = aSpirit.getSkillDamageByLevel(aSpirit.getLevel());
			dmgDone = hitCreature.decreaseHp((int) damageValue);
			// Drain types also pass the damage actually done to chargePlayerDamage, so the charge
			// grows by what the creature lost, not by the skill's nominal value.
			chargePlayerDamage(game.getPlayer(), dmgDone);
			break;
			case SpiritDamageType.kSpiritDamageTypeDrainMult :
			damageValue = aSpirit.getSkillPercentageByLevel(aSpirit.getLevel()) / 100f;
			dmgDone = hitCreature.decreaseHpMult(damageValue);
			chargePlayerDamage(game.getPlayer(), dmgDone);
			break;
			case SpiritDamageType.kSpiritDamageTypeReduce :
			damageValue = aSpirit.getSkillDamageByLevel(aSpirit.getLevel());
			// Reduce passes the skill value to decreaseHpTo rather than subtracting it; shield
			// types and any other type fall through with dmgDone 0.
			dmgDone = hitCreature.decreaseHpTo((int) damageValue);
			break;
		}
		
		updateCreatureHPBar(hitObj, hitCreature);
		CommonAPI.debug("doSpiritDamage " + dmgType + " " + damageValue + " " + dmgDone);
		
		// Zero damage still plays the hit effect and the fly call, but showEnemyScoreSpecial shows
		// no label for 0; a negative result skips all three.
		if (dmgDone >= 0) {
			showHitAnimation(aSpirit.getGemType(), stageObjectLayer, hitObj, aSpirit.getSpiritName() + "SpiritSpecial_" + hitObj.name, "Prefab/Battle/Effect/Effect_SpiritSpecial1");
			showEnemyScoreSpecial(hitObj, dmgDone);
			flySpecialHitEnemy(hitIndex, hitCreature);
		}
		
		return dmgDone;
	}
	
	/// <summary>
	/// Spawns a spirit effect prefab on the centre UI layer and schedules its removal after 5
	/// seconds.
	/// </summary>
	public void showSpiritSpecialAnim (string effectAnimName, float effectDuration) {
		GameObject stageObjectLayer = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0,165,0), Vector3.one);
		
		GameObject uiBattleObjLayer = commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"), "Panel_BattleSpiritEffect", "Prefab/Battle/Panel_BattleSpiritEffect", new Vector3(0,-140,0), Vector3.one);
		
		// The counter gives each effect instance a distinct name so overlapping activations don't
		// share one object name.
		spiritActivateCount ++;
		GameObject spiritEffUI = commonScreenObject.createPrefab(uiBattleObjLayer, effectAnimName + spiritActivateCount, "Prefab/Battle/Spirit Special/" + effectAnimName, Vector3.zero, Vector3.one);
		spiritSpecialHitObjectArray.Add(spiritEffUI);

		// Every call queues one entry and schedules one removal with the same delay, so each
		// finishSpiritHitAnim call removes the oldest effect still shown.
		Invoke("finishSpiritHitAnim", 5f);
	}
	
	/// <summary>
	/// Expects at least one queued effect; it runs once per showSpiritSpecialAnim call.
	/// </summary>
	public void finishSpiritHitAnim () {
		GameObject spiritEffUI = spiritSpecialHitObjectArray[0];
		spiritSpecialHitObjectArray.RemoveAt(0);
		commonScreenObject.destroyPrefabImmediate(spiritEffUI);
	}
	
	/// <summary>
	/// Places an impact effect 100 units above the hit object, swaps the particle material to match
	/// the gem colour, and queues it for removal after 2 seconds.
	/// </summary>
	public void showHitAnimation (GemType effectGemType, GameObject parent, GameObject hitObj, string effectName, string effectPath) {
		
		Vector3 effPosition = hitObj.transform.localPosition;
		effPosition.y += 100f;
		
		GameObject effectPropResource = commonScreenObject.createPrefab(parent, effectName, effectPath, effPosition, Vector3.one);
		
		// Each gem colour has its own list and end method, so the fixed 2-second delay always
		// removes the oldest effect of that colour.
		switch (effectGemType) {
		case GemType.kGemTypeRed :
			Material fireMat = Resources.Load ("Texture/OnHit/mat-fire-impact") as Material;
			effectPropResource.particleSystem.renderer.material = fireMat;
			fireOnHitObjectArray.Add(effectPropResource);
			Invoke("endFireSpiritSpecialEffect", 2f);
			break;
		case GemType.kGemTypeGreen :
			Material earthMat = Resources.Load ("Texture/OnHit/mat-earth-impact") as Material;
			effectPropResource.particleSystem.renderer.material = earthMat;
			earthOnHitObjectArray.Add(effectPropResource);
			Invoke("endEarthSpiritSpecialEffect", 2f);
			break;
		case GemType.kGemTypeBlue :
			Material waterMat = Resources.Load ("Texture/OnHit/mat-water-impact") as Material;
			effectPropResource.particleSystem.renderer.material = waterMat;
			waterOnHitObjectArray.Add(effectPropResource);
			Invoke("endWaterSpiritSpecialEffect", 2f);
			break;
		case GemType.kGemTypeYellow :
			Material windMat = Resources.Load ("Texture/OnHit/mat-wind-impact") as Material;
			effectPropResource.particleSystem.renderer.material = windMat;
			windOnHitObjectArray.Add(effectPropResource);
			Invoke("endWindSpiritSpecialEffect", 2f);
			break;
		case GemType.kGemTypeBlank :
			Material blankMat = Resources.Load ("Texture/OnHit/mat-normal-impact") as Material;
			effectPropResource.particleSystem.renderer.material = blankMat;
			blankOnHitObjectArray.Add(effectPropResource);
			Invoke("endBlankSpiritSpecialEffect", 2f);
			break;
		}
	}
	
	/// <summary>
	/// Returns the indices of enemies a spirit special hits, sorted high to low. Only indices below
	/// the smaller of the two list counts are returned, so each one is valid in both spawnedQueue
	/// and enemyObjectArray.
	/// </summary>
	public List<int> selectSpecialHitEnemies (SpiritProjectileType selectType, int selectNum, Spirit aSpirit) {
		if (spawnedQueue.Count != enemyObjectArray.Count) {
			CommonAPI.debug(spawnedQueue.Count + " != " + enemyObjectArray.Count);
		}
		int maxEnemyNum = Mathf.Min(spawnedQueue.Count, enemyObjectArray.Count);
		List<int> selectedIndices = new List<int>();
		
		int limitedEnemyNum = Mathf.Min(maxEnemyNum, selectNum);
		switch (selectType) {	
			case SpiritProjectileType.kSpiritProjectileTypeNext :
			for (int a=0; a<limitedEnemyNum; a++) {
				selectedIndices.Add(a);
			}
			break;
			case SpiritProjectileType.kSpiritProjectileTypeRandom :
			// Passes the range size and the capped hit count to CommonAPI.getRandomIntList.
			selectedIndices = CommonAPI.getRandomIntList(maxEnemyNum, limitedEnemyNum);
			break;
			// Alternate ignores selectNum and takes every even index: with 5 enemies it picks 0, 2
			// and 4.
			case SpiritProjectileType.kSpiritProjectileTypeAlternate :
			for (int a=0; a<maxEnemyNum; a++) {
				if (a%2 == 0) {
					selectedIndices.Add(a);
				}
			}
			break;
			case SpiritProjectileType.kSpiritProjectileTypeArea : 
			// Area hits every enemy whose x lies within the radius of the target location: target
			// 300 with radius 100 selects x from 200 to 400 inclusive.
			int areaRadius = aSpirit.getRadiusByLevel(aSpirit.getLevel());
			int targetLocation = aSpirit.getTargetLocation();
			float leftMost = targetLocation - areaRadius;
			float rightMost = targetLocation + areaRadius;
			
			// This local counter is the position in enemyObjectArray, not the enemyCount field
			// that numbers battle indices; it hides that field inside this case.
			int enemyCount = 0;
			foreach (GameObject enemyObj in enemyObjectArray) {
				if (enemyCount < maxEnemyNum && enemyObj.transform.localPosition.x >= leftMost && enemyObj.transform.localPosition.x <= rightMost) {
					selectedIndices.Add(enemyCount);
				}
				enemyCount ++;
			}
			break;
			// All also ignores selectNum and returns every index in range.
			case SpiritProjectileType.kSpiritProjectileTypeAll :
			for (int a=0; a<maxEnemyNum; a++) {
				selectedIndices.Add(a);
			}
			break;
		}
		// Sort then Reverse gives descending order, e.g. [0, 2, 4] becomes [4, 2, 0], so if a hit
		// removes an entry from the live lists, the lower indices still to be processed are not
		// shifted.
		selectedIndices.Sort();
		selectedIndices.Reverse();
		return selectedIndices;
	}
	
	/// <summary>
	/// Each end method pops the oldest effect of its colour; the Count check makes an extra
	/// scheduled call harmless.
	/// </summary>
	public void endFireSpiritSpecialEffect  () {
		if (fireOnHitObjectArray.Count > 0 ) {
			GameObject tempObj = fireOnHitObjectArray[0];
			fireOnHitObjectArray.RemoveAt(0);
			commonScreenObject.destroyPrefabImmediate(tempObj);
		}
	}
	public void endEarthSpiritSpecialEffect () {
		if (earthOnHitObjectArray.Count > 0 ) {
			GameObject tempObj = earthOnHitObjectArray[0];
			earthOnHitObjectArray.RemoveAt(0);
			commonScreenObject.destroyPrefabImmediate(tempObj);
		}
	}
	public void endWaterSpiritSpecialEffect () {
		if (waterOnHitObjectArray.Count > 0 ) {
			GameObject tempObj = waterOnHitObjectArray[0];
			waterOnHitObjectArray.RemoveAt(0);
			commonScreenObject.destroyPrefabImmediate(tempObj);
		}
	}
	public void endWindSpiritSpecialEffect () {
		if (windOnHitObjectArray.Count > 0 ) {
			GameObject tempObj = windOnHitObjectArray[0];
			windOnHitObjectArray.RemoveAt(0);
			commonScreenObject.destroyPrefabImmediate(tempObj);
		}
	}
	public void endBlankSpiritSpecialEffect () {
		if (blankOnHitObjectArray.Count > 0 ) {
			GameObject tempObj = blankOnHitObjectArray[0];
			blankOnHitObjectArray.RemoveAt(0);
			commonScreenObject.destroyPrefabImmediate(tempObj);
		}
	}
	
	

	/// <summary>
	/// Ends the charge state, shows the burst, and switches to the action-phase layout half a
	/// second later so the burst can play first.
	/// </summary>
	private void showFinishChargeAnim () {
		endChargeState();
		showChargeBurstState();
		Invoke("layoutToActionPhase",0.5f);
	}

	/// <summary>
	/// Hides the enemy sprite by alpha once its HP reaches 0 or below.
	/// </summary>
	private void checkEnemyDisplay (GameObject enemyObj, Creature enemyCreature) {
		if (enemyCreature.getCreatureHp() <= 0) {
			enemyObj.GetComponent<UISprite>().alpha = 0f;
		}
	}

	/// <summary>
	/// Spawn interval of the next queued enemy, or 0 when the queue is empty.
	/// </summary>
	private float checkNextSpawnInterval () {
		if (enemyQueue.Count > 0) {
			return enemyQueue[0].getSpawnInterval();
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Spawns the next enemy at x 700 and tweens it to 100 units right of the player's charge
	/// position. Queued enemies come first; once the queue is empty, the bonus phase creates
	/// endless bonus creatures instead.
	/// </summary>
	private void spawnEnemyTowardPlayer () {
		Vector3 playerPosition = GameObject.Find("PlayerChargePosition").transform.localPosition;

		int spawnPosition = 700;
		int destination = (int) playerPosition.x + 100;
		int enemyHeight = 0;
		bool isTutorialSten = false;
		
		GameObject stageObjectLayer = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0,165,0), Vector3.one);
		Creature newEnemy = null;

		if (enemyQueue.Count > 0) {
			newEnemy = enemyQueue[0];
			enemyQueue.RemoveAt(0);

			// Taking the last queued enemy marks the end of normal spawning, and during the
			// first-boss tutorial step that enemy becomes the tutorial enemy.
			if (enemyQueue.Count == 0) {
				battleState = BattleState.G_ACTION_STAGE_SPAWN_END;

				if (game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBoss) {
					isTutorialSten = true;
				}
			}
		}
		else if (battleState == BattleState.H_ACTION_BONUS_PHASE) {
			bonusEnemyCount ++;
			newEnemy = createBonusCreature (bonusEnemyCount);
		}

		if (newEnemy != null) {
			// The creature and its GameObject are appended in the same call, keeping the two lists
			// index-aligned.
			spawnedQueue.Add(newEnemy);

			enemyHeight = newEnemy.getAnimHeight();
			string animName = newEnemy.getAnimName();

			// The object name uses enemyCount before the increment below, the same value stored as
			// the battle index, so the name and the index match.
			GameObject enemyPrefab = commonScreenObject.createPrefab(stageObjectLayer, "Enemy" + enemyCount, "Animation/Mist Creatures/Stage_enemySmoothmoves_generic", new Vector3(spawnPosition,enemyHeight,0), newEnemy.getAnimScaleVec());
			
			GameObject enemyObj = commonScreenObject.createPrefab(enemyPrefab.transform.GetChild(0).gameObject, "Enemy" + enemyCount + "Anim", "Animation/Mist Creatures/" + animName + "/" + animName + "_anim", Vector3.zero, Vector3.one);
			
			enemyObj.GetComponent<SmoothMoves.BoneAnimation>().Play ("move");
			updateCreatureHPBar (enemyPrefab, newEnemy);
			
			newEnemy.setBattleIndex(enemyCount);
			enemyCount ++;
			
			enemyObjectArray.Add(enemyPrefab);
			
			if (isTutorialSten) {
				CommonAPI.debug("isTutorialSten " + enemyPrefab.name);
				TweenPosition enemyTweenPosition = enemyPrefab.GetComponent<TweenPosition>();
				stenTween = enemyTweenPosition;

				// Sets the duration so the enemy moves at the speed of a one-second walk to the
				// normal destination: from x 700, with destination 200 and stop point 350, the
				// time is (700-350)/(700-200) = 0.7 s.
				float moveDuration = (enemyPrefab.transform.localPosition.x - 350) / (enemyPrefab.transform.localPosition.x - destination);
				commonScreenObject.tweenPosition(enemyTweenPosition, enemyPrefab.transform.localPosition, new Vector3(350, enemyHeight, 0), moveDuration, gameObject, "showStenTutorial");

				// Immortal keeps the tutorial enemy from being killed before showStenTutorial
				// runs.
				newEnemy.setImmortal();

			}
			else {
				TweenPosition enemyTweenPosition = enemyPrefab.GetComponent<TweenPosition>();
				commonScreenObject.tweenPosition(enemyTweenPosition, enemyPrefab.transform.localPosition, new Vector3(destination, enemyHeight, 0), 1f, gameObject, "enemyMoveComplete");
			}
		}

		// The tutorial enemy skips tryRestartBG, since showStenTutorial stops the background.
		if (!isTutorialSten) {
			tryRestartBG();
		}
	}

	/// <summary>
	/// Runs when the tutorial enemy reaches x 350: it detaches the tween callback, redraws the
	/// player's suit, mount and pet in idle poses, freezes the battle and hands off to the
	/// tutorial.
	/// </summary>
	private void showStenTutorial () {
		// cancel tween
		CommonAPI.debug ("showStenTutorial");
		// Clearing the receiver and callback stops the tween from calling this method again.
		if (stenTween != null) {
			stenTween.eventReceiver = null;
			stenTween.callWhenFinished = string.Empty;
		}

		GameObject userAvatarLayer = GameObject.Find("Panel_BattleAvatar");
		Vector3 playerPosition = GameObject.Find("PlayerChargePosition").transform.localPosition;
		
		Player player = game.getPlayer();
		Suit suit = player.getSuit();
		Mount mount = player.getMount();
		Pet pet = player.getPet();
		
		GameObject suitPanel = commonScreenObject.createPrefab(userAvatarLayer, "PlayerSuit" + suit.getSuitRefId(), "Animation/Suits/" + suit.getSuitRefId() + "/" + suit.getSuitRefId(), new Vector3(playerPosition.x, 0, -101), Vector3.one);
		SmoothMoves.BoneAnimation suitAnim = suitPanel.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		commonScreenObject.playAnimation(suitAnim, "Idle");

		GameObject mountPanel = commonScreenObject.createPrefab(userAvatarLayer, "PlayerMount" + mount.getMountRefId(), "Animation/Mounts/" + mount.getMountRefId() + "/" + mount.getMountRefId(), new Vector3(playerPosition.x, 0, -100), Vector3.one);
		SmoothMoves.BoneAnimation mountAnim = mountPanel.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		commonScreenObject.playAnimation(mountAnim, "Idle");

		// The pet is drawn 150 units behind the player, while the suit and mount share the
		// player's x.
		GameObject petPanel = commonScreenObject.createPrefab(userAvatarLayer, "PlayerPet" + pet.getPetRefId(), "Animation/Pets/" + pet.getPetRefId() + "/" + pet.getPetRefId(), new Vector3(playerPosition.x - 150, 0, -100), Vector3.one);
		SmoothMoves.BoneAnimation petAnim = petPanel.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		commonScreenObject.playAnimation(petAnim, "Idle");
		
		CommonAPI.debug("SET isTutorialFreeze");
		// The freeze flag is set before the tutorial starts, along with stopping the background
		// and emptying the charge ball.
		isTutorialFreeze = true;

		stopScreenBg();
		updateChargePowerBall(0);

		GameObject.Find ("ViewController").GetComponent<ViewController>().startTutorial (TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBoss);
	}

	/// <summary>
	/// Builds a bonus creature whose HP and zel depend on how many bonus enemies have spawned, with
	/// a random image from the bonus image list.
	/// </summary>
	private Creature createBonusCreature (int enemyCount) {
		int bonusHp = currentBonus.getHp(enemyCount);
		int bonusZel = currentBonus.getZel(enemyCount);
		string bonusImage = currentBonus.getImage(Random.Range(0, currentBonus.getImageArray().Count));
		
		// The id is offset by 10000 and the name carries the count: count 3 gives "10003" and
		// "bonus3".
		Creature newSpawn = new Creature((10000 + enemyCount).ToString(), "99999", "bonus" + enemyCount, bonusZel, bonusZel, bonusHp, bonusImage, 1.0f, 0, 999, string.Empty, GemType.kGemTypeBlank, CreatureType.kCreatureTypeBonus);
		newSpawn.setAttackDelay(0);
		// Zero attack delay and a 0.1-second spawn interval make bonus creatures push instantly
		// and arrive in quick succession.
		newSpawn.setSpawnInterval(0.1f);

		return newSpawn;
	}
	
	/// <summary>
	/// Disabling each enemy's position tween freezes it where it stands.
	/// </summary>
	private void stopScreenEnemy () {
		foreach (GameObject enemyObj in enemyObjectArray) {
			TweenPosition enemyTween = enemyObj.GetComponent<TweenPosition>();
			enemyTween.enabled = false;
		}
	}

	private void pushEnemyStart (float pushTime) {
		pushEnemyCount ++;
		pushEnemyTimerList.Add(pushTime);
	}

	/// <summary>
	/// Deals one tick of push damage to the enemy at index; returns false once the enemy dies and
	/// is removed.
	/// </summary>
	private bool hitPushEnemy (int index) {
		bool pushing = true;

		float pushDmgDelay = spawnedQueue[index].getAttackDelay();
		// The damage per tick is the max HP split over the attack delay plus one: 300 HP with a
		// delay of 2 gives 100.
		int pushDmgPerSec = (int) (spawnedQueue[index].getCreatureMaxHp() / (pushDmgDelay + 1));
		
		GameObject hitObj = enemyObjectArray[index];
		if (hitObj.name != "Enemy" + spawnedQueue[index].getBattleIndex()) {
			hitObj = GameObject.Find("Enemy" + spawnedQueue[index].getBattleIndex());
		}
		
		bool enemyDead = dmgEnemy(hitObj, spawnedQueue[index], pushDmgPerSec);
		
		if (enemyDead) {
			removeEnemy(hitObj, index);
			pushing = false;
		}
		checkPlayerDamage();

		return pushing;
	}

	/// <summary>
	/// Resolves a finished push with hitEnemy; when that returns true, the push effect and the
	/// enemy are removed, otherwise the push continues.
	/// </summary>
	private bool pushEnemyComplete (int index, bool isForce) {
		bool stillPushing = false;

		GameObject hitObj = enemyObjectArray[index];
		if (hitObj.name != "Enemy" + spawnedQueue[index].getBattleIndex()) {
			hitObj = GameObject.Find("Enemy" + spawnedQueue[index].getBattleIndex());
		}
		
		bool enemyReachedMaxHistory = hitEnemy(hitObj, spawnedQueue[index]);
		
		if (enemyReachedMaxHistory) {
			GameObject pushObj = GameObject.Find("PushEnemy_" + hitObj.name);
			if (pushObj != null) {
				commonScreenObject.destroyPrefabImmediate(pushObj);
			}
			removeEnemy(hitObj, index);
		}
		else {
			stillPushing = true;
		}
		
		// Forced completions skip the player-damage check.
		if (!isForce) {
			checkPlayerDamage();
		}

		return stillPushing;
	}

	/// <summary>
	/// Hides the HP bar and sends the enemy off screen with a random spin over 0.8 seconds.
	/// Survivors rise 700 units with a small sideways jitter; defeated enemies fly 670 to 769 units
	/// right and 700 to 759 up.
	/// </summary>
	private void flyEnemyOffscreen (GameObject enemyObj, Creature enemyCreature, bool survivor) {
		updateCreatureHPBar (enemyObj, enemyCreature, true);

		int creatureIndex = enemyCreature.getBattleIndex();
		startFlyCount ++;
		// Object and battle index go into parallel lists; the fixed flight time means
		// flyEnemyComplete callbacks arrive in start order and pop the matching pair.
		flownEnemyObjectArray.Add(enemyObj);
		flownEnemyIndexArray.Add(creatureIndex);
		
		float flyDuration = 0.8f;
		float flyRotation = Random.Range(-179f, 180f);
		TweenRotation enemyTweenRotation = enemyObj.GetComponent<TweenRotation>();
		commonScreenObject.tweenRotation(enemyTweenRotation, Vector3.zero, new Vector3(0,0,flyRotation), flyDuration, null, string.Empty);
		
		TweenPosition[] animTweenPositionArray = enemyObj.GetComponentsInChildren<TweenPosition>();
		foreach (TweenPosition animTween in animTweenPositionArray) {
			// Only tweens on children named "enemyAnim" are stopped, so the flight tween on the
			// root keeps running.
			if (animTween.gameObject.name == "enemyAnim") {
				animTween.enabled = false;
			}
		}
		
		TweenPosition enemyTweenPosition = enemyObj.GetComponent<TweenPosition>();
		Vector3 currentPosition = enemyObj.transform.localPosition;
		Vector3 destination = currentPosition;
		
		if (survivor) {
			destination.x += Random.Range(-50, 50);
			destination.y += 700;
		} else {
			destination.x += 700 + Random.Range(-30, 70);
			destination.y += 700 + Random.Range(0, 60);
		}
		
		commonScreenObject.tweenPosition(enemyTweenPosition, currentPosition, destination, flyDuration, gameObject, "flyEnemyComplete");
	}
	
	/// <summary>
	/// Removes the oldest flown enemy, falling back to a name lookup by its stored battle index if
	/// the list entry was renamed.
	/// </summary>
	public void flyEnemyComplete () {
		if (flownEnemyObjectArray.Count > 0) {
			endFlyCount ++;
			
			GameObject destroyFlownObj = flownEnemyObjectArray[0];
			
			int flownIndex = flownEnemyIndexArray[0];
			if (destroyFlownObj.name != "Enemy" + flownIndex) {
				destroyFlownObj = GameObject.Find("Enemy" + flownIndex);
			}
			
			flownEnemyObjectArray.RemoveAt(0);
			flownEnemyIndexArray.RemoveAt(0);
			
			commonScreenObject.destroyPrefabImmediate(destroyFlownObj);
		}
	}
	
	/// <summary>
	/// Shows a damage label that rises 250 units in 0.4 seconds and fades over 0.8; showZero lets a
	/// 0 be shown. Returns dmgDone unchanged.
	/// </summary>
	private int showEnemyScoreSpecial (GameObject enemyObj, int dmgDone, bool showZero = false) {
		if (dmgDone > 0 || showZero) {
			GameObject stageObjectLayer = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0,165,0), Vector3.one);
			
			GameObject enemyScore = commonScreenObject.createPrefab(stageObjectLayer, "Score_" + enemyObj.name, "Prefab/Battle/Stage/Stage_score_generic", enemyObj.transform.localPosition, Vector3.one);
			enemyScore.GetComponent<UILabel>().text = dmgDone.ToString();
			enemyScoreArray.Add(enemyScore);
			
			Vector3 destination = enemyObj.transform.localPosition;
			destination.y += 250;
			
			commonScreenObject.tweenPosition(enemyScore.GetComponent<TweenPosition>(), enemyObj.transform.localPosition, destination, 0.4f, null, string.Empty);
			// The fade callback, scoreDisplayComplete, destroys the oldest label; all labels share
			// one fade length, so they are removed in creation order.
			commonScreenObject.tweenAlpha(enemyScore.GetComponent<TweenAlpha>(), 1f, 0f, 0.8f, gameObject, "scoreDisplayComplete");
		}
		return dmgDone;
	}
	
	/// <summary>
	/// Same as showEnemyScoreSpecial, except the label flies right about 400 units as it rises, and
	/// a 0 is never shown.
	/// </summary>
	private int showEnemyScore (GameObject enemyObj, int dmgDone) {
		if (dmgDone > 0) {
			GameObject stageObjectLayer = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0,165,0), Vector3.one);
			
			GameObject enemyScore = commonScreenObject.createPrefab(stageObjectLayer, "Score_" + enemyObj.name, "Prefab/Battle/Stage/Stage_score_generic", enemyObj.transform.localPosition, Vector3.one);
			enemyScore.GetComponent<UILabel>().text = dmgDone.ToString();
			enemyScoreArray.Add(enemyScore);
			
			Vector3 step3Destination = enemyScore.transform.localPosition;
			step3Destination.x += 400 + Random.Range(-30, 50);
			step3Destination.y += 250 + Random.Range(-50, 20);
			commonScreenObject.tweenPosition(enemyScore.GetComponent<TweenPosition>(), enemyScore.transform.localPosition, step3Destination, 0.4f, null, string.Empty);
			commonScreenObject.tweenAlpha(enemyScore.GetComponent<TweenAlpha>(), 1f, 0f, 0.8f, gameObject, "scoreDisplayComplete");
		}
		return dmgDone;
	}
	
	public void scoreDisplayComplete () {
		if (enemyScoreArray.Count > 0) {
			GameObject scoreObj = enemyScoreArray[0];
			enemyScoreArray.RemoveAt(0);
			commonScreenObject.destroyPrefabImmediate(scoreObj);
		}
	}
	
	/// <summary>
	/// Stores the boss and its skill list and starts the skill countdown at the interval, truncated
	/// to an int.
	/// </summary>
	public void setBossSkill (Creature creature) {
		bossSkillInterval = creature.getSkillInterval();
		bossSkillList = creature.getCreatureSkillArray();
		
		stageBoss = creature;
		
		skillIntervalCount = (int) bossSkillInterval;
		blindDuration = 0;
	}

	/// <summary>
	/// Credits a defeat, may award a mystery box for bonus kills, adds the creature's zel, and
	/// sends it off screen.
	/// </summary>
	private void defeatEnemy (GameObject hitObj, Creature hitCreature) {
		Player player = game.getPlayer();
		player.increaseDefeatedEnemy(1);
		
		if (hitCreature.getCreatureType() == CreatureType.kCreatureTypeBonus) {
			player.increaseDefeatedBonusEnemy(1);
			int totalDefeatedBonusEnemies = player.getDefeatedBonusEnemy();
			
			// With a frequency of 5 and a box count of 2, boxes can drop on the 5th and 10th bonus
			// kills but not the 15th; a frequency of 0 is excluded before the modulo.
			if (currentBonus.getMysteryBoxFrequency() > 0 && totalDefeatedBonusEnemies % currentBonus.getMysteryBoxFrequency() == 0 && totalDefeatedBonusEnemies / currentBonus.getMysteryBoxFrequency() <= currentBonus.getMysteryBoxCount()) {
				
				string mysteryBoxType = currentBonus.randomMysteryBoxType();
				// An empty type means no box this time.
				if (mysteryBoxType != string.Empty) {
					player.addBattleMysteryBoxType(mysteryBoxType);
					
					Vector3 mysteryEffectPosition = hitObj.transform.localPosition;
					mysteryEffectPosition.y += 100f;
					GameObject mysteryEffectPropResource = commonScreenObject.createPrefab(hitObj.transform.parent.gameObject, hitObj.name + "_mysteryBoxGet", "Prefab/Battle/Effect/Effect_mysteryBoxGet", mysteryEffectPosition, Vector3.one);
					mysteryBoxEffectArray.Add(mysteryEffectPropResource);
					audioController.playGetBoxAudio();
					
					// Box effects are removed oldest-first by destroyBoxAnim, one scheduled call
					// per effect.
					Invoke("destroyBoxAnim", 2.2f);
				}
			}
		}
		
		int zelDropped = hitCreature.getZelDrop();
		player.increaseBattleZel(zelDropped);
		
		flyEnemyOffscreen(hitObj, hitCreature, false);
		updateProgress();
	}
	
	private void destroyBoxAnim () {
		GameObject boxAnim = mysteryBoxEffectArray[0];
		mysteryBoxEffectArray.RemoveAt(0);
		commonScreenObject.destroyPrefabImmediate(boxAnim);
	}
	
	/// <summary>
	/// The creature's attack delay becomes the push timer entry.
	/// </summary>
	private void pushEnemy (GameObject aObj, Creature hitCreature) {
		pushEnemyStart(hitCreature.getAttackDelay());
		showPushEffect(aObj);
	}

	/// <summary>
	/// Resets every enemy's bone colours to white, removes its push effect and stops its
	/// "enemyAnim" tweens.
	/// </summary>
	private void cleanAllEnemyAnims () {
		foreach (GameObject enemyObj in enemyObjectArray) {
			SmoothMoves.BoneAnimation enemyAnim = enemyObj.GetComponentInChildren<SmoothMoves.BoneAnimation>();
			foreach (SmoothMoves.AnimationBone animBone in enemyAnim.mBoneSource) {
				enemyAnim.FlashBoneColor(animBone.boneName, Color.white, 1.0f, Color.white, 1.0f, 0.1f, 1, true);
			}

			GameObject pushObj = GameObject.Find("PushEnemy_" + enemyObj.name);
			if (pushObj != null) {
				commonScreenObject.destroyPrefabImmediate(pushObj);
			}
			
			TweenPosition[] animTweenPositionArray = enemyObj.GetComponentsInChildren<TweenPosition>();
			foreach (TweenPosition animTween in animTweenPositionArray) {
				if (animTween.gameObject.name == "enemyAnim") {
					animTween.enabled = false;
				}
			}

			endShakeLoop();
		}
	}
	
	/// <summary>
	/// Flashes all bones red for 0.1 seconds, then back to white; runs as a coroutine.
	/// </summary>
	private IEnumerator showEnemyDamageAnim (GameObject hitObj) {
		SmoothMoves.BoneAnimation hitAnim = hitObj.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		foreach (SmoothMoves.AnimationBone animBone in hitAnim.mBoneSource) {
			hitAnim.FlashBoneColor(animBone.boneName, Color.red, 1.0f, Color.red, 1.0f, 0.1f, 1, true);
		}
		
		yield return new WaitForSeconds (0.1f);
		
		foreach (SmoothMoves.AnimationBone animBone in hitAnim.mBoneSource) {
			hitAnim.FlashBoneColor(animBone.boneName, Color.white, 1.0f, Color.white, 1.0f, 0.1f, 1, true);
		}
	}

	private void updateCreatureHPBar (GameObject hitObj, Creature hitCreature, bool forceHide = false) {
		UIProgressBar hpBar = hitObj.GetComponentInChildren<UIProgressBar>();
		
		// The float casts keep the ratio from being truncated to 0 by integer division: 30 of 120
		// HP gives 0.25.
		hpBar.value = (float)hitCreature.getCreatureHp() / (float)hitCreature.getCreatureMaxHp();
		
		// Scale zero hides the bar; otherwise the negative x scale mirrors it horizontally.
		if (hpBar.value <= 0 || forceHide) {
			hpBar.gameObject.transform.localScale = Vector3.zero;
		} else {
			hpBar.gameObject.transform.localScale = new Vector3(-1,1,1);
		}
	}

	/// <summary>
	/// Trades damage between the player's damage pool and the creature; returns true when the
	/// creature dies.
	/// </summary>
	private bool dmgEnemy (GameObject aObj, Creature hitCreature, int dmg) {
		bool enemyDead = false;
		
		audioController.playEnemyHitAudio();
		
		Player player = game.getPlayer();
		
		int[] reductionValues = new int[]{ dmg, player.getPlayerDamage(), hitCreature.getCreatureHp() };
		// The hit is capped by the requested damage, the player's pool and the creature's HP: 100
		// requested with a pool of 60 and 80 HP gives 60.
		int dmgMax = Mathf.Min(reductionValues);
		int amountAfterBuff = applyActionBuffDamageReduction(dmgMax);
		
		bool isPlayerHit = true;
		
		// The pool loses the buff-reduced amount, while the creature below loses the full capped
		// amount.
		player.decreasePlayerDamage(amountAfterBuff);

		// Guardians take no HP loss, no score and no red flash, but the player's pool is still
		// spent.
		if (hitCreature.getCreatureType() != CreatureType.kCreatureTypeGuardian) {
			hitCreature.decreaseHp(dmgMax);
			updateCreatureHPBar (aObj, hitCreature);
		} else {
			isPlayerHit = false;
		}

		if (hitCreature.getCreatureHp() <= 0) {
			// The push effect is removed by name before defeatEnemy sends the enemy flying.
			GameObject pushObj = GameObject.Find("PushEnemy_" + aObj.name);
			if (pushObj != null) {
				commonScreenObject.destroyPrefabImmediate(pushObj);
			}
			defeatEnemy(aObj, hitCreature);
			enemyDead = true;
		}
		else if (isPlayerHit && dmgMax > 0) {			
			StartCoroutine(showEnemyDamageAnim(aObj));
		}
		
		if (isPlayerHit) {
			addScoreNormal(aObj, hitCreature, dmgMax);
		}
		
		showOnHitEffect(aObj);
		
		// The charge ball then shows the pool left after this hit.
		updateChargePowerBall(player.getPlayerDamage());
		
		return enemyDead;
	}

}
