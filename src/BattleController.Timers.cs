/*
 * Resolves what happens when spirits hit enemies, runs the battle's timed loops, pauses and
 * resumes the scene, and computes gem-match damage. The player's damage pool is the shared
 * currency: gem matches fill it, while hits, burns and push timers drain it, and checkPlayerDamage
 * ends the battle once it reaches zero. Most loops are coroutines that wake on a fixed delay and
 * then check battleState and isPaused, so a pause skips a tick's work without stopping the loop.
 * The push timer list stays paired by position with the front of spawnedQueue, so the two must be
 * changed together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BattleController : MonoBehaviour
{
  /// <summary>
  /// Returns true only when the hit leaves the creature at zero HP or less, after defeatEnemy has
  /// run.
  /// </summary>
  private bool hitEnemy(GameObject aObj, Creature hitCreature) {
    bool result = false;
  
    audioController.playEnemyHitAudio();
    
    Player aPlayer = game.getPlayer();
    bool affectPlayer = true;
    int hitDmg = 0;
    // A guardian's HP is never lowered here and it gives no score or damage animation. The hit is
    // instead capped at maxHp/(attackDelay+1); for example, max HP 100 and delay 3 cap it at 25,
    // so a pool of 40 spends 25.
    if(hitCreature.getCreatureType() == CreatureType.kCreatureTypeGuardian){    
      int healDmg = (int)(hitCreature.getCreatureMaxHp()/(hitCreature.getAttackDelay()+1));
      hitDmg = Mathf.Min(new int[2] { aPlayer.getPlayerDamage(), healDmg});
      affectPlayer = false;
    }
    else{
        // A normal hit spends at most the creature's remaining HP. With a pool of 40 and a
        // creature at 10 HP, only 10 is taken.
        hitDmg = Mathf.Min(new int[2] { aPlayer.getPlayerDamage(), hitCreature.getCreatureHp()});
        hitCreature.decreaseHp(hitDmg);
        updateCreatureHPBar(aObj, hitCreature, false);
    }
    
    // Buffs reduce only what the hit costs the player's pool. The creature still loses the full
    // hitDmg and scores on it.
    int useDmg = applyActionBuffDamageReduction(hitDmg);    
    aPlayer.decreasePlayerDamage(useDmg);
    if(affectPlayer) addScoreNormal(aObj, hitCreature, hitDmg);
    showOnHitEffect(aObj);
    
    // This check also runs for guardians, whose HP this method never lowers.
    if(hitCreature.getCreatureHp() <= 0){
        defeatEnemy(aObj, hitCreature);
        result = true;
    }
    else if(affectPlayer) StartCoroutine(showEnemyDamageAnim(aObj));
    
    // The charge ball is redrawn from the pool left after this hit.
    updateChargePowerBall(aPlayer.getPlayerDamage());
    return result;
  }
  
  /// <summary>
  /// Multiplies all percentage buffs together, applies the product first, then subtracts the summed
  /// flat reductions, and clamps at zero. For example, 100 damage with 20% and 50% buffs gives
  /// 100*0.8*0.5 = 40; a flat 15 then leaves 25.
  /// </summary>
  private int applyActionBuffDamageReduction(int useDmg){    
    int result = useDmg;
    
    Player aPlayer = game.getPlayer();
    // The buff list is fetched against actionPhaseTimer, so the buffs that apply depend on the
    // current point in the action phase.
    List<System.Collections.Hashtable> buffList = aPlayer.getUpdatedActionBuffList(actionPhaseTimer, true);    
    int flatReduction = 0;
    float percReduction = 1;
    foreach(System.Collections.Hashtable buff in buffList) {
      string buffType = buff["buffType"].ToString();
      // Buff types other than these two are ignored.
      switch(buffType){
        case "DMG_REDUCE":
          int iValue = System.Convert.ToInt32(buff["dmgNum"]);
          flatReduction += iValue;
          break;
        case "DMG_REDUCE_MULT":
          float fValue = 1 - ((float)System.Convert.ToDouble(buff["buffPercent"])/100f);
          percReduction *= fValue;
          break;
      }
    }    
    
    // The int cast truncates before the flat reduction: 99*0.5 gives 49, not 49.5.
    result = (int)(result*percReduction);
    result -= flatReduction;
    
    return Mathf.Max(result, 0);
  }
  
  /// <summary>
  /// The score is whatever showEnemyScore returns for the damage dealt. Bonus creatures still add
  /// score but pass false for the kills flag.
  /// </summary>
  private void addScoreNormal(GameObject aObj, Creature hitCreature, int dmgDealt) {
    Player aPlayer = game.getPlayer();
    int addScore = showEnemyScore(aObj, dmgDealt);
    bool affectKills = true;
    if(hitCreature.getCreatureType() == CreatureType.kCreatureTypeBonus) affectKills = false;
    aPlayer.increaseActionScore(addScore, affectKills);
    updateTotalScore();
  }
  
  /// <summary>
  /// Runs the end-of-battle teardown only once the damage pool is empty or negative. The first call
  /// stops every coroutine on this component, including all timer loops in this file.
  /// </summary>
  private void checkPlayerDamage() {
    Player aPlayer = game.getPlayer();
    if(aPlayer.getPlayerDamage() <= 0) {      
      stopAllProcessing();      
      forceAllPushEnemies();
      stopScreenEnemy();      
      cleanAllEnemyAnims();
      commonScreenObject.enableClick(GameObject.Find("Panel_BattleSpirit"), false);
      GameObject.Find("BattlePauseController").GetComponent<BattlePauseController>().setPauseButtonState(false);
      
      // Running out of damage during the bonus phase counts as stage completion; in any other
      // phase it is a defeat.
      if(battleState == BattleState.H_ACTION_BONUS_PHASE) {
        // This state holds only while the cleanup calls below run, because the state becomes
        // J_BATTLE_END right after.
        battleState = BattleState.I_CLEAR_SPIRITS;
        dismissScreenBattleStats();  
        dismissRemainingEnemies();            
        runPlayerOffscreen();
        showStageComplete(); 
      }
      else {
        stopScreenBg();
        dismissScreenBattleStats();
        flyPlayerOffScreen(); 
        processPlayerDefeat(); 
      } 
      battleState = BattleState.J_BATTLE_END;
    }
  }
  
  /// <summary>
  /// Every call passes index 0, so each one acts on whatever creature is at the front of
  /// spawnedQueue at that moment. The timer list is then cleared so no push fires after the battle
  /// ends.
  /// </summary>
  private void forceAllPushEnemies() {
    for(int i=0; i<pushEnemyCount; i++) {
      pushEnemyComplete(0, true);
    }
    pushEnemyTimerList.Clear();
    pushEnemyCount = 0;
  }
  
  /// <summary>
  /// The effect sits at the enemy's x position with a fixed height and depth. Each hit schedules
  /// its own destroyOnHitEffect call one second later.
  /// </summary>
  public void showOnHitEffect(GameObject aObj) {    
    // Builds or fetches Panel_BattleStage under Anchor_back so the effect is parented to the
    // stage.
    GameObject panelStage = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0, 165, 0), Vector3.one);
    Vector3 pos = aObj.transform.localPosition;
    pos.y = 80; pos.z = -250;
    GameObject onHitEffect = commonScreenObject.createPrefab(panelStage, "OnHit_" + aObj.name, "Prefab/Battle/Effect/Effect_OnHit", pos, Vector3.one);
    onHitObjectArray.Add(onHitEffect);
    Invoke("destroyOnHitEffect", 1);
  }
  
  /// <summary>
  /// Attaches the push effect to the enemy itself. It then jolts only the first child named
  /// enemyAnim 15 units along x in 0.15 s, and also shakes the stage and stops the scrolling
  /// background.
  /// </summary>
  public void showPushEffect(GameObject aObj) {
    GameObject pushEffect = commonScreenObject.createPrefab(aObj, "PushEnemy_" + aObj.name, "Prefab/Battle/Effect/Effect_PushEnemy", new Vector3(0, 100, 0), Vector3.one);  
    TweenPosition[] posTweens = aObj.GetComponentsInChildren<TweenPosition>();
    foreach(TweenPosition posTween in posTweens) {
      if(posTween.gameObject.name == "enemyAnim"){
        commonScreenObject.tweenPosition(posTween, Vector3.zero, new Vector3(15, 0, 0), 0.15f, null, string.Empty);
        break;
      } 
    }    
    shakeScreenStage(true);
    stopScreenBg();
  }
  
  private void removeEnemy(GameObject removeObj, Creature removeCreature) {
    enemyObjectArray.Remove(removeObj);
    spawnedQueue.Remove(removeCreature);
  }
  
  /// <summary>
  /// This overload removes by position, so the index must match the creature's slot in
  /// spawnedQueue.
  /// </summary>
  private void removeEnemy(GameObject removeObj, int removeCreatureIndex) {
    enemyObjectArray.Remove(removeObj);
    spawnedQueue.RemoveAt(removeCreatureIndex);
  }
  
  /// <summary>
  /// Every enemy must carry a TweenPosition, since its tween is disabled without a null check.
  /// </summary>
  public void pauseSceneAnims(bool hideScene) {
    foreach(GameObject enemy in enemyObjectArray) {
      TweenPosition posTween = enemy.GetComponent<TweenPosition>();
      posTween.enabled = false;
    }
    
    // The saved positions and flags are reset first. A pause without hiding therefore leaves
    // nothing for unpauseSceneAnims to restore.
    pauseBattleStatsPosition = Vector3.zero;
    statsPosSet = false;
    
    pauseBattleAvatarPosition = Vector3.zero;
    avatarPosSet = false;
    
    pauseBattleStagePosition = Vector3.zero;
    stagePosSet = false;
    
    if(hideScene) {
      GameObject battleStats = GameObject.Find("Panel_BattleStats");
      if(battleStats != null) {        
        pauseBattleStatsPosition = battleStats.transform.localPosition;
        // Hiding moves the panel to 5000,5000 instead of deactivating it, and its old position is
        // kept for unpause.
        battleStats.transform.localPosition = new Vector3(5000, 5000, 0);
        statsPosSet = true;
      }
      
      GameObject battleAvatar = GameObject.Find("Panel_BattleAvatar");
      if(battleAvatar != null) {        
        pauseBattleAvatarPosition = battleAvatar.transform.localPosition;
        battleAvatar.transform.localPosition = new Vector3(5000, 5000, 0);
        avatarPosSet = true;
      }
      
      GameObject battleStage = GameObject.Find("Panel_BattleStage");
      if(battleStage != null) {        
        pauseBattleStagePosition = battleStage.transform.localPosition;
        battleStage.transform.localPosition = new Vector3(5000, 5000, 0);
        stagePosSet = true;
      }
    }
  }
  
  public void unpauseSceneAnims() {
    foreach(GameObject enemy in enemyObjectArray) {
      TweenPosition posTween = enemy.GetComponent<TweenPosition>();
      posTween.enabled = true;
    }
    
    GameObject battleStats = GameObject.Find("Panel_BattleStats");
    // A panel is restored only if it exists and this pause moved it. The saved value is then
    // cleared so a second unpause does nothing.
    if(battleStats != null && statsPosSet) {      
      battleStats.transform.localPosition = pauseBattleStatsPosition;
      pauseBattleStatsPosition = Vector3.zero;
      statsPosSet = false;
    }
    
    GameObject battleAvatar = GameObject.Find("Panel_BattleAvatar");
    if(battleAvatar != null && avatarPosSet) {      
      battleAvatar.transform.localPosition = pauseBattleAvatarPosition;
      pauseBattleAvatarPosition = Vector3.zero;
      avatarPosSet = false;
    }
    
    GameObject battleStage = GameObject.Find("Panel_BattleStage");
    if(battleStage != null && stagePosSet) {      
      battleStage.transform.localPosition = pauseBattleStagePosition;
      pauseBattleStagePosition = Vector3.zero;
      stagePosSet = false;
    }
  }
  
  /// <summary>
  /// Pausing only takes effect in the puzzle phase or the three action phases. In any other state
  /// isPaused is left false and the method returns false.
  /// </summary>
  public bool pauseBattle(bool hideScene) {
    isPaused = false;
    
    if(battleState == BattleState.B_PUZZLE_PHASE){
      isPaused = true;
      pauseSceneAnims(hideScene);  
      pauseVine();
      commonScreenObject.enableClick(GameObject.Find("Panel_BattleGem"), false);
    }
    else if(battleState == BattleState.F_ACTION_STAGE_PHASE || battleState == BattleState.G_ACTION_STAGE_SPAWN_END || battleState == BattleState.H_ACTION_BONUS_PHASE) {
      isPaused = true;
      pauseSceneAnims(hideScene);
      stopScreenBg();
      commonScreenObject.enableClick(GameObject.Find("Panel_BattleSpirit"), false);
    }
    
    return isPaused;
  }
  
  public void unpauseBattle() {
    if(battleState == BattleState.B_PUZZLE_PHASE) {
      isPaused = false;
      unpauseSceneAnims();
      // Gem clicks come back only when unpauseVine reports no live vine.
      bool alive = unpauseVine(); //check if vine has finish
      if(!alive) commonScreenObject.enableClick(GameObject.Find("Panel_BattleGem"), true);
    }
    else if(battleState == BattleState.F_ACTION_STAGE_PHASE || battleState == BattleState.G_ACTION_STAGE_SPAWN_END || battleState == BattleState.H_ACTION_BONUS_PHASE) {
      isPaused = false;
      unpauseSceneAnims();
      tryRestartBG();
      commonScreenObject.enableClick(GameObject.Find("Panel_BattleSpirit"), true);
    }
    else if(battleState == BattleState.E_DRAIN_COMPLETE){
      Invoke("startActionPhase", 1.2f);
    }
  }
  
  /// <summary>
  /// Counts down each push timer by dTime. An enemy hits each time its timer crosses a whole
  /// second, and its push completes when the timer reaches zero. The whole loop is skipped in the
  /// tutorial.
  /// </summary>
  private void updatePushEnemyList(float dTime){
    int listCount = pushEnemyTimerList.Count;
    if(listCount > 0 && !isBattleTutorial) {
      int currCreatIndex = 0;
      List<float> newTimerList = new List<float>();
      for(int i=0; i<pushEnemyTimerList.Count; i++) {        
        // currCreatIndex advances only when an entry is kept. After an entry is dropped, the next
        // timer pairs with the same spawnedQueue index.
        Creature currCreature = spawnedQueue[currCreatIndex];
        float timerVal = pushEnemyTimerList[i];
        float newVal = timerVal-dTime;        
        bool pushCondition = true;
        if(newVal<=0){          
          pushCondition = pushEnemyComplete(currCreatIndex, false);
        }
        else if(Mathf.FloorToInt(timerVal)>Mathf.FloorToInt(newVal)){          
          pushCondition = hitPushEnemy(currCreatIndex);
          if(currCreature.getCreatureType() == CreatureType.kCreatureTypeGuardian) {
            // A guardian gets a second back after each hit, so 2.7 becomes 3.7.
            newVal += 1;
          }
        }
        // An entry is dropped when pushEnemyComplete or hitPushEnemy returns false.
        if(pushCondition){
          newTimerList.Add(newVal);
        }
        if(pushCondition)currCreatIndex++;
      }
      pushEnemyTimerList = newTimerList;
      pushEnemyCount = pushEnemyTimerList.Count;    
      
      // Screen shaking stops once no push timers remain.
      if(pushEnemyCount < 1) endShakeLoop();
    }
  }
  
  private void stopAllProcessing(){
    StopAllCoroutines();
  }
  
  /// <summary>
  /// Once per second, and only while unpaused, counts every shield timer down by one. A shield is
  /// kept only if its timer stays above zero and its object still exists. For example, a timer of 3
  /// survives two ticks and is removed on the third. The loop ends when no shields remain.
  /// </summary>
  private IEnumerator spiritShieldHandler() {
    while(spiritSpecialShieldTimerArray.Count>0) {  
      yield return new WaitForSeconds(1);
      if(!isPaused){
          int shieldCount = spiritSpecialShieldTimerArray.Count;
          List<float> currTimerList = new List<float>();
          List<GameObject> currObjList = new List<GameObject>();
          for(int i=0; i<shieldCount; i++) {            
            float shieldTimer =  spiritSpecialShieldTimerArray[i];  
            shieldTimer--;
            // The timer and object lists are parallel and are rebuilt together so their indices
            // stay matched.
            if(shieldTimer > 0 && spiritSpecialShieldObjectArray[i] != null){
              currTimerList.Add(shieldTimer);
              currObjList.Add(spiritSpecialShieldObjectArray[i]);
            }
            else {
              // An expiring shield's particles are stopped first, and the object is destroyed one
              // second later.
              if(spiritSpecialShieldObjectArray[i] != null){
                ParticleSystem[] pList = spiritSpecialShieldObjectArray[i].GetComponentsInChildren<ParticleSystem>();
                foreach(ParticleSystem ps in pList) {
                  ps.Stop();
                }
                commonScreenObject.destroyPrefabDelay(spiritSpecialShieldObjectArray[i], 1f);
              }
            }
          }
          spiritSpecialShieldTimerArray = currTimerList;
          spiritSpecialShieldObjectArray = currObjList;
      }
    }
  }
  
  /// <summary>
  /// Exits at once unless at least one equipped slot has a positive cooldown. Otherwise it runs
  /// forever, ticking each such slot by one second per unpaused puzzle-phase second.
  /// </summary>
  private IEnumerator powerUpHandler() {
    Player aPlayer = game.getPlayer();
    CommonAPI.debug("EQUIP POWERUPS " + aPlayer.getPowerUpArray().Count);
    PowerUp equippedPowerup1 = aPlayer.getPowerUp(0);
    PowerUp equippedPowerup2 = aPlayer.getPowerUp(1);
    if(equippedPowerup1 != null) CommonAPI.debug("equippedPowerup1 " + equippedPowerup1.getPowerUpRefId()); 
    if(equippedPowerup2 != null) CommonAPI.debug("equippedPowerup2 " + equippedPowerup2.getPowerUpRefId());

    //do not proceed if no powerUp
    if((equippedPowerup1 == null || equippedPowerup1.getCooldown() <= 0) &&
       (equippedPowerup2 == null || equippedPowerup2.getCooldown() <= 0)) {
      yield break;
    }
    
    while(true){
      yield return new WaitForSeconds(1);

      //only play powerUp during puzzle phase
      if(battleState == BattleState.B_PUZZLE_PHASE && !isPaused) {      
        
        if(equippedPowerup1 != null && equippedPowerup1.getCooldown() > 0){
          checkPowerUp(equippedPowerup1, 0, 1);  
        }
        if(equippedPowerup2 != null && equippedPowerup2.getCooldown() > 0){
          checkPowerUp(equippedPowerup2, 1, 1);  
        }
      }
    }
  }
  
  /// <summary>
  /// Whether the power-up is ready is decided by checkCooldown on the elapsed seconds. powerUpGem
  /// returning -1 means no gem changed, so nothing is redrawn.
  /// </summary>
  private void checkPowerUp(PowerUp equippedPowerup, int powerUpNum, int elapsed){
    bool isReady = equippedPowerup.checkCooldown(elapsed);
    if(isReady){     
      int affectedGem = battleGemController.powerUpGem(equippedPowerup, powerUpNum);
      CommonAPI.debug("DO POWER UP " + equippedPowerup.getPowerUpName() + " " + affectedGem);  
      if(affectedGem != -1){        
        updateAllScreenGem();
        // If the power-up leaves the grid with no legal move, the last row is swapped and the grid
        // is redrawn again.
        if(!battleGemController.scanGridForAvailableMove()){
          battleGemController.swapLastRow();          
          updateAllScreenGem();
        }
      }
    }
  }
  
  private void startBossSkill() {
    // Started by name so that stopBossSkill can stop it with StopCoroutine(string).
    if(bossSkillInterval > 0) StartCoroutine("doBossSkill");
  }
  
  private void stopBossSkill() {
    destroyVine(false);
    StopCoroutine("doBossSkill");    
  }
    
  /// <summary>
  /// skillIntervalCount works as a countdown between casts. When it reaches 1, the boss is shown
  /// and the count goes to 0; the next tick casts a random skill and resets it to the interval.
  /// With an interval of 3, the ticks run 3→2, 2→1, show, then cast, so one cast every four
  /// unpaused seconds.
  /// </summary>
  private IEnumerator doBossSkill() {
    while(battleState == BattleState.B_PUZZLE_PHASE && bossSkillInterval > 0){
      yield return new WaitForSeconds(1);

      if(isPaused) continue;
      
      // Checked again after the wait because the phase or interval can change while waiting.
      // Leaving this way also dismisses the boss.
      if(battleState != BattleState.B_PUZZLE_PHASE || bossSkillInterval <= 0){
        dismissStageBoss(0);
        yield break;
      }
      
      //check if need show
      if(skillIntervalCount == 1) {
        showStageBossWithPuzzle(bossSkillInterval);
        skillIntervalCount -= 1;
        continue;
      }
      else if(skillIntervalCount > 0) {
        skillIntervalCount -= 1;
        continue;
      }
      
      int effectRandom = CommonAPI.getRandomInt(bossSkillList.Count);
      CreatureSkill selectedSkill = bossSkillList[effectRandom];
      doSelectedBossSkill(selectedSkill);
      // The float interval is truncated, so 2.9 counts as 2.
      skillIntervalCount = (int)bossSkillInterval;
    }
  }
  
  /// <summary>
  /// Each effect is applied only when its calculate call returns more than one gem index. Root
  /// instead depends on calculateVine returning true. Unlisted effect types do nothing.
  /// </summary>
  private void doSelectedBossSkill(CreatureSkill selectedSkill) {
    switch(selectedSkill.getCreatureSkillEffectType()) {  
      case CreatureSkillEffectType.kCreatureSkillEffectTypeFreeze:  
        int[] freezeArray = calculateFrozen(selectedSkill.getGemAffected());
        if(freezeArray.Length > 1) createSnow(freezeArray, selectedSkill.getEffectDuration(), selectedSkill.getEffectSwipe());        
      break;
      
      case CreatureSkillEffectType.kCreatureSkillEffectTypeBurn:    
        int[] burntArray = calculateBurnt(selectedSkill.getGemAffected()); 
        if(burntArray.Length > 1) createFire(burntArray, selectedSkill.getEffectDuration(), selectedSkill.getCreatureSkillDamage());
      break;
      
      case CreatureSkillEffectType.kCreatureSkillEffectTypeBlind:
        int[] blindArray = calculateBlind();
        if(blindArray.Length > 1) createThunder(blindArray, selectedSkill.getEffectDuration());      
      break;
      
      case CreatureSkillEffectType.kCreatureSkillEffectTypeRoot:
        bool isSwipe = calculateVine();
        if(isSwipe) createVine(selectedSkill.getEffectSwipe());
      break;
      
      case CreatureSkillEffectType.kCreatureSkillEffectTypeDisable:
        int[] disableArray = calculateDisable(selectedSkill.getGemAffected());
        if(disableArray.Length > 1) createDisable(disableArray, selectedSkill.getEffectDuration());
      break;
      
      default:
      break;
    }
  }
  
  private void startCountDownTimer() {
    StartCoroutine(countDownTimerHandler());
  }
  
  /// <summary>
  /// Each unpaused puzzle-phase second, lowers the click-reset countdown and ticks one status per
  /// gem. A gem that has several statuses only has the first one ticked, in the order frozen, burn,
  /// blind, disable.
  /// </summary>
  private IEnumerator countDownTimerHandler() {
    while(true){
      yield return new WaitForSeconds(1);      
      if(battleState != BattleState.B_PUZZLE_PHASE || isPaused) continue;
      
      Player aPlayer = game.getPlayer();
      aPlayer.decreaseClickResetCountDown();      
      // The combo display is refreshed once the countdown value is at or past CLICK_RESET_TIME.
      if(battleState == BattleState.B_PUZZLE_PHASE && aPlayer.getClickResetCountDown() >= Constants.CLICK_RESET_TIME){
        updateScreenCombo();      
      }      
      
      bool updateScreen = false;
      GemState tempState = GemState.kGemStateNormal;      
      int gemCount = 0;
      foreach(Gem aGem in battleGemController.getGemArray()) {        
        if(aGem.isFrozen()) {          
          tempState = GemState.kGemStateNormal;
          // The pre-tick state is only read until one change has been found; after that, one
          // redraw is already due.
          if(!updateScreen) tempState = aGem.getGemState();
          aGem.defrostCooldown();
          // A gem that has just thawed plays the ice-break sound. It also gets the unfreeze effect
          // on the screen object at the same index, since gemObjectArray must line up with
          // getGemArray.
          if(aGem.getGemState() == GemState.kGemStateNormal) {
            audioController.playIceBreakAudio(0);            
            createUnfreezeFrost(gemObjectArray[gemCount], true);
          }
          // For frozen gems, a change only counts if the gem was not in the normal state before
          // the tick.
          if(!updateScreen && tempState != GemState.kGemStateNormal && tempState != aGem.getGemState()) updateScreen = true;            
        }

        else if(aGem.isBurn()) {
          tempState = GemState.kGemStateNormal;
          if(!updateScreen) tempState = aGem.getGemState();
          aGem.burnCooldown();
          if(!updateScreen && tempState != aGem.getGemState()) updateScreen = true;
        }

        else if(aGem.isBlind()) {
          tempState = GemState.kGemStateNormal;
          if(!updateScreen) tempState = aGem.getGemState();
          aGem.blindCooldown();
          if(!updateScreen && tempState != aGem.getGemState()) updateScreen = true;
        }

        else if(aGem.isDisable()) {
          tempState = GemState.kGemStateNormal;
          if(!updateScreen) tempState = aGem.getGemState();
          aGem.disableCooldown();
          if(!updateScreen && tempState != aGem.getGemState()) updateScreen = true;
        }
        gemCount++;
      }     
      battleGemController.updateBurnGemState();      
      // At most one full grid redraw per tick, however many gems changed.
      if(updateScreen) updateAllScreenGem();
    }
  }
  
  private void startMountEffect() {
    StartCoroutine("mountEffectHandler");
  }
  
  /// <summary>
  /// Re-reads the mount's attack speed each loop as its wait. After each wait, if the puzzle phase
  /// is still running and unpaused, it charges the mount's hit damage into the player and plays the
  /// suit and mount Attack animations, each followed by Idle.
  /// </summary>
  private IEnumerator mountEffectHandler() {
    while(battleState == BattleState.B_PUZZLE_PHASE){
      Player aPlayer = game.getPlayer();
      
      Suit aSuit = aPlayer.getSuit();
      Mount aMount = aPlayer.getMount();
      // The charge position is read before the wait, so the animations use where it was then.
      Vector3 playerPos = GameObject.Find("PlayerChargePosition").transform.localPosition;
      
      float mountAtkSpd = aMount.getAttackSpeed();
      
      yield return new WaitForSeconds(mountAtkSpd);
      // continue re-checks the while condition, so leaving the puzzle phase ends the loop after
      // the current wait.
      if(battleState != BattleState.B_PUZZLE_PHASE || isPaused) continue;
      
      int mountHitDmg = aMount.getHitDamage();
      chargePlayerDamage(aPlayer, mountHitDmg);
      
      //trigger attack Animation
      GameObject panel_battleavatar = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3(0,165,0), Vector3.one);
      
      GameObject suitAnimation = commonScreenObject.createPrefab(panel_battleavatar, "PlayerSuit" + aSuit.getSuitRefId(), "Animation/Suits/" + aSuit.getSuitRefId() +"/" + aSuit.getSuitRefId(), new Vector3(playerPos.x, 0, -101f), Vector3.one);
      SmoothMoves.BoneAnimation suitAni = suitAnimation.GetComponentInChildren<SmoothMoves.BoneAnimation>();        
      commonScreenObject.playAnimation(suitAni, "Attack");
      commonScreenObject.queueAnimation(suitAni, "Idle");
        
      GameObject mountAnimation = commonScreenObject.createPrefab(panel_battleavatar, "PlayerMount" + aMount.getMountRefId(), "Animation/Mounts/" + aMount.getMountRefId() + "/" + aMount.getMountRefId(), new Vector3(playerPos.x, 0, -100f), Vector3.one);
      SmoothMoves.BoneAnimation mountAni = mountAnimation.GetComponentInChildren<SmoothMoves.BoneAnimation>();
      commonScreenObject.playAnimation(mountAni, "Attack");
      commonScreenObject.queueAnimation(mountAni, "Idle"); 
              
    }
  }
  
  private void stopMountEffect() {
    StopCoroutine("mountEffectHandler");        
  }
  
  /// <summary>
  /// timerLabel is looked up only the first time and then reused. The label starts a 1 s scale
  /// pulse before the countdown begins.
  /// </summary>
  private void startStartCountDown() {
    GameObject startCountDown = GameObject.Find("StartMessage");
    UILabel startLbl = startCountDown.GetComponent<UILabel>();
    startLbl.text = game.getGameData().getTextByRefId("battle01");
    
    if(timerLabel == null){
      timerLabel = GameObject.Find("puzzleTimer_label").GetComponent<UILabel>();
    }
    commonScreenObject.tweenScale(timerLabel.gameObject.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.1f, 1.1f, 1f), 1f, null, string.Empty);

    StartCoroutine(startCountDownTimerHandler());
  }

  private void stopStartCountDown() {
    timerLabel.gameObject.GetComponent<TweenScale>().enabled = false;
    StopCoroutine("startCountDownTimerHandler");
  }
  
  /// <summary>
  /// Shows the count while it is above zero, shows a text at zero, and starts the puzzle phase once
  /// it goes negative. A start count of 3 shows 3, 2, 1, then the text, and starts the puzzle about
  /// four seconds later.
  /// </summary>
  private IEnumerator startCountDownTimerHandler() {
    while(true){      
      Player aPlayer = game.getPlayer();
      GameObject startCountDown = GameObject.Find("StartCountDown");
      UILabel startLbl = startCountDown.GetComponent<UILabel>();      
      TweenScale startTween = startCountDown.GetComponent<TweenScale>();      
      
      if(aPlayer.getStartCountDown() > 0){
        startLbl.text = aPlayer.getStartCountDown().ToString();
        commonScreenObject.tweenScale(startTween, Vector3.zero, Vector3.one, 1f, null, string.Empty);        
        
        updateAllScreenGem();
      }
      else if(aPlayer.getStartCountDown() == 0) {
        startLbl.text = game.getGameData().getTextByRefId("battle03");
        commonScreenObject.tweenScale(startTween, Vector3.zero, Vector3.one, 1f, null, string.Empty);
      }
      else {
        startPuzzlePhase();
        commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleStart"));
        stopStartCountDown();
        yield break;
      }
      // The count is decreased after the wait, so each value stays on screen for a full second.
      yield return new WaitForSeconds(1);
      aPlayer.decreaseStartCountDown();      
    }
  }
  
  private void startCreateEnemyTimer() {
    StartCoroutine("createEnemyHandler");
  }
  
  /// <summary>
  /// Waits for checkNextSpawnInterval, or 0.1 s when that is zero or less, so the loop keeps
  /// yielding. A spawn is skipped on any tick that ends while paused.
  /// </summary>
  private IEnumerator createEnemyHandler() {    
    while(true){
      float waitTime = checkNextSpawnInterval();
      if(waitTime > 0){
        yield return new WaitForSeconds(waitTime);
      }
      else {
        yield return new WaitForSeconds(0.1f);
      }

      //do not let it process if paused
      if(isPaused) continue;
    
      spawnEnemyTowardPlayer(); 
    }
  }
  
  /// <summary>
  /// Each burning gem among those destroyed costs BURN_BASEDMG from the player's damage pool; for
  /// example, three burning gems cost three times that.
  /// </summary>
  public void burntDamage(List<int> aDestroyedGemArray) {
    //calculate burnt
    int currBurnt = 0;
    foreach(int destIndex in aDestroyedGemArray) {
      Gem tempGem = battleGemController.getGem(destIndex);        
      if(tempGem.isBurn()) {
        currBurnt += Constants.BURN_BASEDMG;
      }
    }
    
    if(currBurnt > 0) {
      Player aPlayer = game.getPlayer();      
      aPlayer.decreasePlayerDamage(currBurnt);
    }
  }
  
  /// <summary>
  /// The order matters. Avatar bonus is taken on the base, then the combo multiplier is applied,
  /// then the suit bonus is taken on the multiplied value, and the result is truncated. For
  /// example, a base of 100 with a matching avatar gives 115; combo 12 makes it 161; a 0.1 suit
  /// skill adds 16.1, so the result is 177.
  /// </summary>
  public int calculateDamage(int gemDestroyed, int aCombo, GemType aType){
    float total = gemDestroyed*Constants.GEM_BASE_DAMAGE;
    if(isBattleTutorial) total *= 10f;
    
    total += getAvatarBonusDamage(total, aType);
    
    total = total * getDamageMultiplier(aCombo);
    
    total += getSuitBonusDamage(total, aType);
     
    return (int) total;
  }

  /// <summary>
  /// Adds aDamage times the level-scaled skill attack for each gem-attack skill whose element
  /// matches the gem colour: fire is red, earth is green, ice is blue, thunder is yellow, and All
  /// matches any colour. Matching skills stack additively, and other effect types are ignored.
  /// </summary>
  public float getSuitBonusDamage(float aDamage, GemType aType) {
    float aBonus = 0;
    
    Player aPlayer = game.getPlayer();
    Suit aSuit = aPlayer.getSuit();
    List<SuitSkill> suitSkillArray = aSuit.getSuitSkillArray();
    foreach(SuitSkill skill in suitSkillArray){
      if(skill.getSuitSkillEffectType() == SuitSkillEffectType.kSuitSkillEffectTypeGemAttack) {
        switch(skill.getSuitSkillType()){
          case SuitSkillType.kSuitSkillTypeFire:
            if(aType == GemType.kGemTypeRed) aBonus += aDamage * skill.getSkillAttack(aSuit.getLevel());
          break;
          case SuitSkillType.kSuitSkillTypeEarth:
            if(aType == GemType.kGemTypeGreen) aBonus += aDamage * skill.getSkillAttack(aSuit.getLevel());
          break;
          case SuitSkillType.kSuitSkillTypeIce:
            if(aType == GemType.kGemTypeBlue) aBonus += aDamage * skill.getSkillAttack(aSuit.getLevel());
          break;
          case SuitSkillType.kSuitSkillTypeThunder:
            if(aType == GemType.kGemTypeYellow) aBonus += aDamage * skill.getSkillAttack(aSuit.getLevel());
          break;
          case SuitSkillType.kSuitSkillTypeAll:
            aBonus += aDamage * skill.getSkillAttack(aSuit.getLevel());
          break;
        }
      }
    }
    return aBonus;
  }
  
  /// <summary>
  /// Selected characters 0 to 3 each give 15% extra on one gem colour. Any other index gives no
  /// bonus.
  /// </summary>
  public float getAvatarBonusDamage(float aDamage, GemType aType) {
    float aBonus = 0;
    
    Player aPlayer = game.getPlayer();
    int charSelected = aPlayer.getCharSelectedindex();
    
    switch(charSelected) {
      case 0:
        if(aType == GemType.kGemTypeYellow) aBonus = aDamage * 0.15f;
      break;
      case 1:
        if(aType == GemType.kGemTypeBlue) aBonus = aDamage * 0.15f;
      break;
      case 2:
        if(aType == GemType.kGemTypeGreen) aBonus = aDamage * 0.15f;
      break;
      case 3:
        if(aType == GemType.kGemTypeRed) aBonus = aDamage * 0.15f;
      break;
      default:
      break;
    }
    return aBonus;
  }
  
  /// <summary>
  /// The thresholds are strict. Combo 5 stays at 1.0, 6 to 10 gives 1.2, and 26 or more gives 2.0.
  /// </summary>
  public float getDamageMultiplier(int aCombo){
    float damageMultiplier = 1;
    
    if(aCombo > 25) { damageMultiplier = 2.0f; }
    else if(aCombo > 20) { damageMultiplier = 1.8f; }
    else if(aCombo > 15) { damageMultiplier = 1.6f; }
    else if(aCombo > 10) { damageMultiplier = 1.4f; }
    else if(aCombo > 5) { damageMultiplier = 1.2f; }
        
    return damageMultiplier;
  }
    
  /// <summary>
  /// At half HP or below, pitch is 1 minus the HP fraction, so 30% HP gives 1.7. Above half, the
  /// pitch is left as it was, not reset.
  /// </summary>
  private void setBattlePitch(){
    Player aPlayer = game.getPlayer();
    //setBattlePitch Player Low Health
    float playerHealthPerc = ((float)aPlayer.getCurrentHp())/((float)aPlayer.getMaxHp());      
    if(playerHealthPerc <= 0.5f){      
      audioController.setBattleBGMPitch(1 - playerHealthPerc);
    }
  }
  
  /// <summary>
  /// Slides the stats panel down from y 400 to its rest position in 0.5 s.
  /// </summary>
  private void createScreenBattleStats(string aPlayerName, string aOpponentName) {
    
    GameObject battleStats = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStats", "Prefab/Battle/Panel_BattleStats", new Vector3(0,400,0), Vector3.one);
    commonScreenObject.tweenPosition(battleStats.GetComponent<TweenPosition>(), new Vector3(0,400,0), new Vector3(0,0,0), 0.5f, null, string.Empty);
  }
  
  /// <summary>
  /// Slides the panel 1000 units left in 0.4 s, handing this object and destroyScreenBattleStats to
  /// the tween, the method below that removes the panel.
  /// </summary>
  private void dismissScreenBattleStats() {
    GameObject aObj = GameObject.Find("Panel_BattleStats");
    Vector3 dismissPos = aObj.transform.localPosition;
    dismissPos.x -= 1000;
    commonScreenObject.tweenPosition(aObj.GetComponent<TweenPosition>(), aObj.transform.localPosition, dismissPos, 0.4f, gameObject, "destroyScreenBattleStats");
  }
  
  /// <summary>
  /// Blackens the combo fill, then shrinks the stats panel to half size and moves it to the left
  /// side over 0.5 s for the action phase.
  /// </summary>
  private void switchBattleStatsToActionState() {
    GameObject.Find("damage_comboFill").GetComponent<UISprite>().color = Color.black;
    GameObject battleStats = GameObject.Find("Panel_BattleStats");    
    commonScreenObject.tweenPosition(battleStats.GetComponent<TweenPosition>(), Vector3.zero, new Vector3(-350,-10,0), 0.5f, null, string.Empty);
    commonScreenObject.tweenScale(battleStats.GetComponent<TweenScale>(), Vector3.one, new Vector3(0.5f,0.5f,1), 0.5f, null, string.Empty);   
  }
  
  private void destroyScreenBattleStats() {
    GameObject battleStats = GameObject.Find("Panel_BattleStats");
    commonScreenObject.destroyPrefabImmediate(battleStats);
  }
  
  /// <summary>
  /// Slides the gem grid 500 units down in 0.5 s, handing destroyGemGrid to the tween, the method
  /// below that removes the grid.
  /// </summary>
  private void dismissGemGrid() {
    GameObject aObj = GameObject.Find("Panel_BattleGem");
    Vector3 dismissPos = aObj.transform.localPosition;
    dismissPos.y -= 500;
    commonScreenObject.tweenPosition(aObj.GetComponent<TweenPosition>(), aObj.transform.localPosition, dismissPos, 0.5f, gameObject, "destroyGemGrid");
  }
  
  private void destroyGemGrid() {
    GameObject aObj = GameObject.Find("Panel_BattleGem");
    commonScreenObject.destroyPrefabImmediate(aObj);
  }  
}
