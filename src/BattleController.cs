/*
 * Runs one battle: it picks the selected area and quest, builds the enemy queue from the quest's
 * waves, draws the battle panels, then times the puzzle phase and hands off to the action phase.
 * Update drives the per-frame work and dispatches on battleState; startBattle must run before
 * startPuzzlePhase, because it fills currentArea, currentAreaQuest and enemyQueue, which the later
 * steps read. Pausing does not stop Update; it feeds a zero frame time, so every timer freezes
 * while meters and displays still refresh. The background, stage boss and enemy visuals are
 * reached through named panels and named objects rather than stored references.
 */
using System.Collections.Generic;
using SmoothMoves;
using System;
using UnityEngine;
using System.Collections;

public partial class BattleController : MonoBehaviour
{
	/// <summary>
	/// Helper controllers for the fight and the gem grid; the gem controller is built in Awake with
	/// a random seed.
	/// </summary>
	private BattleFightController battleFightController;
	private BattleGemController battleGemController;
	private AudioController audioController;
	private CommonScreenObject commonScreenObject;
	private Game game;
	private Area currentArea;
	private AreaQuest currentAreaQuest;
	private WaveBonus currentBonus;
	/// <summary>
	/// Many of the lists below are parallel, for example the four bullet lists, which share one
	/// index per bullet, so entries must be added and removed together.
	/// </summary>
	private List<GameObject> gemObjectArray;
	private List<GameObject> stageObjectArray;
	private int stageCount;
	private List<GameObject> enemyObjectArray;
	private List<GameObject> flownEnemyObjectArray;
	private List<int> flownEnemyIndexArray;
	/// <summary>
	/// Number of enemies at the front of the enemy list that are pushing; pushEnemyTimerList holds
	/// one timer for each of them, in the same order.
	/// </summary>
	public int pushEnemyCount;
	private List<float> pushEnemyTimerList;
	private List<Creature> enemyQueue;
	private List<Creature> spawnedQueue;
	private int enemyCount;
	private List<GameObject> enemyScoreArray;
	private List<GameObject> fireOnHitObjectArray;
	private List<GameObject> waterOnHitObjectArray;
	private List<GameObject> earthOnHitObjectArray;
	private List<GameObject> windOnHitObjectArray;
	private List<GameObject> blankOnHitObjectArray;
	private List<GameObject> spiritSpecialHitObjectArray;
	private List<GameObject> spiritSpecialShieldObjectArray;
	private List<float> spiritSpecialShieldTimerArray;
	private int spiritActivateCount;
	private float fireChargePercent;
	private float waterChargePercent;
	private float earthChargePercent;
	private float windChargePercent;
	private float fireChargePercentCurrent;
	private float waterChargePercentCurrent;
	private float earthChargePercentCurrent;
	private float windChargePercentCurrent;
	private List<GameObject> onHitObjectArray;
	private List<GameObject> chargeTrailObjectArray;
	private int chargeTrailCount;
	private List<GameObject> bulletExplodeObjectArray;
	private List<GameObject> bulletObjectArray;
	private List<GemType> bulletTypeArray;
	private List<bool> bulletIsSpiritAttackArray;
	private List<GameObject> bulletExplodeObjectOppArray;
	private List<GameObject> bulletObjectOppArray;
	private List<GemType> bulletTypeOppArray;
	private List<bool> bulletIsSpiritAttackOppArray;
	private List<GameObject> gemExplodeObjectArray;
	private int gemExplodeCount;
	private List<GameObject> gemShatterObjectArray;
	private int gemShatterCount;
	private List<GameObject> gemFrostObjectArray;
	private int gemFrostCount;
	private List<GameObject> activateSpiritObjectArray;
	private List<Spirit> activateSpiritArray;
	private int activateSpiritCount;
	private List<GameObject> mysteryBoxEffectArray;
	private int bulletExplodeCount;
	private int bulletCount;
	private int burntGem;
	private int freezeGem;
	private int blindCount;
	private int vineSwipe;
	private int stageSeed;
	private int aiChargeMana;
	private float aiCountdown;
	private bool isPlayer;
	/// <summary>
	/// Seconds elapsed in the puzzle phase, compared against baseTime, which is the quest duration.
	/// </summary>
	private float puzzlePhaseTimer;
	/// <summary>
	/// Set once the last-five-seconds flash has started, so the tweens are not restarted on every
	/// frame.
	/// </summary>
	private bool flashTimer;
	private float baseTime;
	private float actionPhaseTimer;
	private List<CreatureSkill> bossSkillList;
	private float bossSkillInterval;
	private Creature stageBoss;
	private float skillIntervalCount;
	private int blindDuration;
	private int bonusEnemyCount;
	private List<int> damageBarValueList;
	private UIProgressBar damageMeter;
	private float displayDamage;
	private int actionStartDmg;
	private BattleState battleState;
	private bool isPaused;
	private bool isBattleTutorial;
	private bool isTutorialFreeze;
	private TweenPosition stenTween;
	public int startFlyCount;
	public int endFlyCount;
	private GameObject actionDamageBar;
	private UILabel timerLabel;
	private UIProgressBar gemGridTimer;
	/// <summary>
	/// Resting position of the background, captured on the first shake so that later shakes and
	/// endShakeLoop return to it rather than to a mid-shake position.
	/// </summary>
	private Vector3 origBGPos;
	private bool origBGPosSet;
	private Vector3 pauseBattleStatsPosition;
	private bool statsPosSet;
	private Vector3 pauseBattleAvatarPosition;
	private bool avatarPosSet;
	private Vector3 pauseBattleStagePosition;
	private bool stagePosSet;
	private float powerBallMainSize;
	private float powerBallMainEmit;
	private float powerBallSparklesSize;
	private float powerBallSparklesEmit;
	private float powerBallHeadSize;
	private float powerBallLeftoverSize;
	private float powerBallLeftoverEmit;

	private void Awake()
	{
		// The shared scene objects are found by name once here and cached for the whole battle.
		this.audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		this.commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		this.game = GameObject.Find("Game").GetComponent<Game>();
		this.gemObjectArray = new List<GameObject>();
		this.stageObjectArray = new List<GameObject>();
		this.enemyObjectArray = new List<GameObject>();
		this.flownEnemyObjectArray = new List<GameObject>();
		this.flownEnemyIndexArray = new List<int>();
		this.pushEnemyCount = 0;
		this.pushEnemyTimerList = new List<float>();
		this.enemyScoreArray = new List<GameObject>();
		this.fireOnHitObjectArray = new List<GameObject>();
		this.earthOnHitObjectArray = new List<GameObject>();
		this.waterOnHitObjectArray = new List<GameObject>();
		this.windOnHitObjectArray = new List<GameObject>();
		this.blankOnHitObjectArray = new List<GameObject>();
		this.spiritSpecialHitObjectArray = new List<GameObject>();
		this.spiritSpecialShieldObjectArray = new List<GameObject>();
		this.spiritSpecialShieldTimerArray = new List<float>();
		this.spiritActivateCount = 0;
		this.onHitObjectArray = new List<GameObject>();
		this.chargeTrailObjectArray = new List<GameObject>();
		this.bulletExplodeObjectArray = new List<GameObject>();
		this.bulletObjectArray = new List<GameObject>();
		this.bulletTypeArray = new List<GemType>();
		this.bulletIsSpiritAttackArray = new List<bool>();
		this.bulletExplodeObjectOppArray = new List<GameObject>();
		this.bulletObjectOppArray = new List<GameObject>();
		this.bulletTypeOppArray = new List<GemType>();
		this.bulletIsSpiritAttackOppArray = new List<bool>();
		this.gemExplodeObjectArray = new List<GameObject>();
		this.gemShatterObjectArray = new List<GameObject>();
		this.stageCount = 0;
		this.enemyCount = 0;
		this.gemExplodeCount = 0;
		this.gemShatterCount = 0;
		this.gemFrostObjectArray = new List<GameObject>();
		this.gemFrostCount = 0;
		this.activateSpiritObjectArray = new List<GameObject>();
		this.activateSpiritArray = new List<Spirit>();
		this.activateSpiritCount = 0;
		this.mysteryBoxEffectArray = new List<GameObject>();
		this.bulletExplodeCount = 0;
		this.bulletCount = 0;
		this.chargeTrailCount = 0;
		// The gem grid starts with a random seed; the tutorial later replaces it with a fixed seed
		// through setSeed.
		this.battleGemController = new BattleGemController(CommonAPI.getRandomInt(5000));
		this.stageSeed = 0;
		this.aiCountdown = 5f;
		this.bonusEnemyCount = 0;
		this.startCountDownTimer();
		this.startFlyCount = 0;
		this.endFlyCount = 0;
		this.actionStartDmg = 0;
		// A battle always begins before the puzzle phase; startPuzzlePhase moves it to
		// B_PUZZLE_PHASE.
		this.battleState = BattleState.A_BEFORE_PUZZLE;
		this.isPaused = false;
	}

	private void Update()
	{
		// While paused, dTime stays 0, so the timers below stop advancing but the meters and
		// charge displays are still redrawn.
		float dTime = 0f;
		if (!this.isPaused)
		{
			dTime = Time.deltaTime;
		}
		this.updateDamageMeter(dTime);
		this.animateAllSpiritCharge(dTime, false);
		if (this.battleState == BattleState.B_PUZZLE_PHASE)
		{
			this.doPuzzlePhaseTimer(dTime);
		}
		else if (this.battleState != BattleState.J_BATTLE_END)
		{
			this.updatePushEnemyList(dTime);
		}
		// The action timer counts only during the stage, spawn-end and bonus action states.
		if (this.battleState == BattleState.F_ACTION_STAGE_PHASE || this.battleState == BattleState.G_ACTION_STAGE_SPAWN_END || this.battleState == BattleState.H_ACTION_BONUS_PHASE)
		{
			this.actionPhaseTimer += dTime;
		}
	}

	public void startBattle(bool aIsPlayer, int aPracticeLevel )
	{
		Player player = this.game.getPlayer();
		CommonAPI.debug( "startBattle" );
		this.isBattleTutorial = false;
		this.isTutorialFreeze = false;
		TutorialProgressStatus tutorialProgressStatus = player.getTutorialProgressStatus();
		CommonAPI.debug( "getTutorialProgressStatus " + tutorialProgressStatus );
		// The first battle is a scripted tutorial. It forces the tutorial loadout, sets every
		// spirit's max charge to 1, and uses a fixed gem seed so the grid is the same each time.
		// It disables pause and advances the tutorial status, which startPuzzlePhase later checks
		// to show the first-tap bubble.
		if (tutorialProgressStatus == TutorialProgressStatus.kTutorialProgressStatusStartFirstBattle)
		{
			this.isBattleTutorial = true;
			this.setWickhamTutorial();
			foreach (Spirit spirit in player.getSpiritArray())
			{
				spirit.setMaxCharge(1);
			}
			int seed = 777;
			this.setSeed(seed);
			GameObject.Find("BattlePauseController").GetComponent<BattlePauseController>().setPauseButtonAllowEnable(false);
			player.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusStartDuringBattleFirstTap);
		}
		else
		{
			GameObject.Find("BattlePauseController").GetComponent<BattlePauseController>().setPauseButtonAllowEnable(true);
		}
		// Battle and spirit state are reset after the tutorial setup, so the forced spirits are
		// the ones that get reset.
		player.resetBattle();
		player.resetSpirit();
		// setEnemies also sets currentArea and currentAreaQuest, which the background creation
		// below reads, so it has to come first.
		this.enemyQueue = this.setEnemies();
		player.setStageEnemyNum(this.enemyQueue.Count);
        this.actionStartDmg = 0;

		this.setPowerUp();

		this.createScreenStageBg( this.currentArea.getAreaImage( ) );
		this.createScreenGemBg();
		this.updateAllScreenGem();
		this.createScreenSpirit();
		this.createScreenBattleStats(player.getPlayerName(), player.getPlayerName() );
		this.updateChargeProgress();
		this.createScreenAvatar(player.getSuit(), player.getMount(), player.getPet());
		// The pet's gem count is passed to the gem controller as its pet interval.
		this.battleGemController.setPetInterval(player.getPet().getGemCount());
		this.updateScreenCombo();
		this.isPlayer = aIsPlayer;
		this.resetPuzzlePhaseTimer();
		this.resetDamageMeter();
		this.actionPhaseTimer = 0f;
		this.createScreenStart();
		// Taps on the gems and the spirits stay off until the puzzle phase begins;
		// startPuzzlePhase turns the gem panel back on.
		this.commonScreenObject.enableClick(GameObject.Find("Panel_BattleGem"), false);
		this.commonScreenObject.enableClick(GameObject.Find("Panel_BattleSpirit"), false);
		// If aIsPlayer is false, the start countdown runs from here. Otherwise startBattle starts
		// nothing further.
		if (!aIsPlayer)
		{
			player.resetStartCountDown();
			this.startStartCountDown();
		}
	}

	/// <summary>
	/// Sets up the fixed tutorial battle. It selects a region, area and quest index; through the
	/// index-plus-one area code built in setEnemies, region 8 and area 998 become the code "9-999".
	/// It then replaces the equipped spirits with four reference spirits at level 10, each in its
	/// own gem-type slot, and adds a fixed pet, mount and suit.
	/// </summary>
	private void setWickhamTutorial()
	{
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		player.setSelectedRegionIndex(8);
		player.setSelectedAreaIndex(998);
		player.setSelectedQuestIndex(0);
		player.clearSpirit();
		Spirit fireSpirit = gameData.getSpiritByRefId("1001");
		fireSpirit.setLevel(10);
		player.equipSpirit(fireSpirit, fireSpirit.getGemType());
		Spirit earthSpirit = gameData.getSpiritByRefId("2001");
		earthSpirit.setLevel(10);
		player.equipSpirit(earthSpirit, earthSpirit.getGemType());
		Spirit waterSpirit = gameData.getSpiritByRefId("3001");
		waterSpirit.setLevel(10);
		player.equipSpirit(waterSpirit, waterSpirit.getGemType());
		Spirit windSpirit = gameData.getSpiritByRefId("4001");
		windSpirit.setLevel(10);
		player.equipSpirit(windSpirit, windSpirit.getGemType());
		player.addPetByObject(gameData.getPetByRefId("6001"));
		player.addMountByObject(gameData.getMountByRefId("1001"));
		player.addSuitByObject(gameData.getSuitByRefId("50010"));
	}

	/// <summary>
	/// Called once the start screen is done. It enables the gem taps, starts the player's battle
	/// clock, switches Update over to the puzzle timer, and starts the boss skill.
	/// </summary>
	public void startPuzzlePhase()
	{
		this.commonScreenObject.enableClick(GameObject.Find("Panel_BattleGem"), true);
		Player player = this.game.getPlayer();
		player.startBattleTime();
		this.battleState = BattleState.B_PUZZLE_PHASE;
		this.showChargeState();
		this.startBossSkill();
		// The mount effect starts only for mounts with a positive attack speed.
		if (player.getMount().getAttackSpeed() > 0)
		{
			this.startMountEffect();
		}
		if (player.getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusStartDuringBattleFirstTap)
		{
			ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
			viewController.startBubbleTutorial(TutorialProgressStatus.kTutorialProgressStatusStartDuringBattleFirstTap);
		}
		// The tutorial keeps the pause button in its disabled state.
		if (!this.isBattleTutorial)
		{
			GameObject.Find("BattlePauseController").GetComponent<BattlePauseController>().setPauseButtonState(true);
		}
    }

    /// <summary>
    /// Reloads the current area and quest, takes the first wave bonus, and uses the quest duration
    /// as the puzzle length.
    /// </summary>
    public void resetPuzzlePhaseTimer()
	{
		this.puzzlePhaseTimer = 0f;
		this.flashTimer = false;
		GameData gameData = this.game.getGameData();
		Player player = this.game.getPlayer();

		// The area code is the one-based region and area joined by a dash; for example, region
		// index 0 and area index 2 give "1-3".
		this.currentArea = this.game.getGameData().getAreaByCode(string.Concat(new object[]
		{
			player.getSelectedRegionIndex() + 1,
			"-",
			player.getSelectedAreaIndex() + 1
		}));
		this.currentAreaQuest = this.currentArea.getQuest(player.getSelectedQuestIndex( ));
		this.currentBonus = this.currentAreaQuest.getWaveBonus(0);
		this.baseTime = this.currentAreaQuest.getDuration();
		// A zero step refreshes the label and bar for the new duration without advancing time.
		this.doPuzzlePhaseTimer(0f);
	}

	/// <summary>
	/// Advances the puzzle clock by dTime and updates the countdown label, the bar and the sounds.
	/// When the clock passes baseTime, it ends the puzzle phase. In the tutorial, the label is
	/// blanked, the bar stays full and the phase never ends here.
	/// </summary>
	public void doPuzzlePhaseTimer( float dTime )
	{
		// Comparing the whole seconds before and after the step detects when a second boundary has
		// been crossed in this frame.
		int lastSecond = Mathf.FloorToInt(this.puzzlePhaseTimer);
		this.puzzlePhaseTimer += dTime;
		int currentSecond = Mathf.FloorToInt(this.puzzlePhaseTimer);
		float timeLeft = this.baseTime - this.puzzlePhaseTimer;
		// The label and bar are looked up lazily on first use and then cached.
		if (this.timerLabel == null)
		{
			this.timerLabel = GameObject.Find("puzzleTimer_label").GetComponent<UILabel>();
		}
		if (this.gemGridTimer == null)
		{
			this.gemGridTimer = GameObject.Find("GemGridTimer").GetComponent<UIProgressBar>();
		}
		if (!this.isBattleTutorial)
		{
			this.timerLabel.text = CommonAPI.formatTimeString(timeLeft, true) + "s LEFT";
			// The bar shows the fraction of time left; for example, 12 seconds left of 30 gives
			// 0.4.
			this.gemGridTimer.value = timeLeft / this.baseTime;
			// A tick sounds in the last six seconds, once for each crossed second. For example,
			// with baseTime 30 and the clock going from 26.98 to 27.01, the second changes from 26
			// to 27 and timeLeft is 2.99, so playTimerSound gets 3.
			if (timeLeft < 6f && currentSecond > lastSecond)
			{
				this.audioController.playTimerSound(Mathf.FloorToInt(timeLeft) + 1);
			}
			// Time is up: the flash tweens are stopped and the label is hidden before the phase is
			// ended.
			if (this.puzzlePhaseTimer > this.baseTime)
			{
				this.timerLabel.GetComponent<TweenColor>().enabled = false;
				this.timerLabel.GetComponent<TweenScale>().enabled = false;
				this.timerLabel.alpha = 0f;
				this.endPuzzlePhase();
			}
			else if (!this.flashTimer && this.puzzlePhaseTimer > this.baseTime - 5f)
			{
				this.flashTimer = true;
				TweenColor tweenColor = this.timerLabel.GetComponent<TweenColor>();
				this.commonScreenObject.tweenColor(tweenColor, Color.white, Color.red, 1f, null, string.Empty);
				TweenScale tweenScale = this.timerLabel.GetComponent<TweenScale>();
				this.commonScreenObject.tweenScale(tweenScale, Vector3.one, new Vector3(1.1f, 1.1f, 1f), 1f, null, string.Empty);
			}
		}
		else
		{
			this.timerLabel.text = " ";
			this.gemGridTimer.value = 1f;
		}
	}

	/// <summary>
	/// Both overloads reseed the gem controller and then redraw every gem, so the screen matches
	/// the new sequence.
	/// </summary>
	public void setSeed(int aValue)
	{
		this.battleGemController.setSeed(aValue);
		this.updateAllScreenGem();
	}

	public void setSeed(int[] aValue)
	{
		this.battleGemController.setSeed(aValue);
		this.updateAllScreenGem();
	}

	/// <summary>
	/// Empties the bookkeeping lists and then destroys each named battle panel immediately. Only
	/// the lists cleared here are emptied; the counters keep their values.
	/// </summary>
	public void destroyAllPrefab()
	{
		this.gemObjectArray.Clear();
		this.chargeTrailObjectArray.Clear();
		this.bulletExplodeObjectArray.Clear();
		this.bulletObjectArray.Clear();
		this.bulletTypeArray.Clear();
		this.bulletIsSpiritAttackArray.Clear();
		this.bulletExplodeObjectOppArray.Clear();
		this.bulletObjectOppArray.Clear();
		this.bulletTypeOppArray.Clear();
		this.bulletIsSpiritAttackOppArray.Clear();
		this.gemExplodeObjectArray.Clear();
		this.gemShatterObjectArray.Clear();
		this.gemFrostObjectArray.Clear();
		this.activateSpiritObjectArray.Clear();
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleActionDisplay"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleActionProgress"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleAvatar"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleBG"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleEffect"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleSpiritEffect"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleGem"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleGemStage"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattlePauseButton"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattlePauseMenu"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleSpirit"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleStage"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleStart"));
		this.commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattleStats"));
    }
	
	/// <summary>
	/// Resolves the selected area and quest, expands the quest's waves into one creature per spawn,
	/// stores that list on the quest, and sets up the boss skill when the quest has a wave boss.
	/// The returned list becomes enemyQueue in startBattle.
	/// </summary>
	public List<Creature> setEnemies()
	{
		CommonAPI.debug("setEnemies");
		Player player = this.game.getPlayer();
		GameData gameData = this.game.getGameData();
		this.currentArea = this.game.getGameData().getAreaByCode(string.Concat(new object[]
		{
			player.getSelectedRegionIndex() + 1,
			"-",
			player.getSelectedAreaIndex() + 1
		}));
		this.currentAreaQuest = this.currentArea.getQuest(player.getSelectedQuestIndex());
        CommonAPI.debug("currentArea " + currentArea.getAreaRefId());
        CommonAPI.debug("currentAreaQuest " + currentAreaQuest.getAreaQuestRefId());

		List<Wave> waveList = this.currentAreaQuest.getWaveArray();
		List<Creature> creatureList = this.makeCreatureList(waveList);
		this.currentAreaQuest.setCreatureList(creatureList);
		Creature waveBoss = this.currentAreaQuest.getWaveBoss();
		if (waveBoss != null)
		{
			this.setBossSkill(waveBoss);
		}
        
        CommonAPI.debug(waveList.Count + " getTotalCreatureHP " + currentAreaQuest.getTotalCreatureHP());
        
		// A new battle starts with an empty spawned queue.
		this.spawnedQueue = new List<Creature>();
		return creatureList;
	}

	/// <summary>
	/// Expands waves in order, adding wave.getSpawnCount() creatures for each wave. For example,
	/// spawn counts of 3 and then 2 give five creatures, with the first wave's three first. A wave
	/// with a spawn count of 0 or less adds none.
	/// </summary>
	public List<Creature> makeCreatureList( List<Wave> waveList )
	{
		List<Creature> creatureList = new List<Creature>();
		foreach (Wave wave in waveList)
		{
			int i = 0;
			while (i < wave.getSpawnCount())
			{
				// Each entry starts as a blank creature and is filled from the game data's
				// creature for the wave's ref id. It then takes its delay and interval from the
				// wave and its HP multiplier from the quest.
				Creature creature = new Creature(string.Empty, string.Empty, string.Empty, 0, 0, 0, string.Empty, 0f, 0, 0, string.Empty, GemType.kGemTypeBlank, CreatureType.kCreatureTypeBlank);
				creature.duplicateCreature(this.game.getGameData().getCreatureByRefId(wave.getCreatureRefId()));
				creature.setAttackDelay(wave.getSpawnDelay());
				creature.setSpawnInterval(wave.getSpawnInterval());
				creature.setCreatureHPMultiplier(this.currentAreaQuest.getHpMultiplier());
				creatureList.Add(creature);
				i++;
			}
		}
		return creatureList;
	}

	/// <summary>
	/// Shakes the background 20 units to the right over 0.05 seconds. It uses the same createPrefab
	/// name, parent and path as the other background methods, and starts the tween only if one is
	/// not already running. A looping shake ping-pongs until endShakeLoop stops it; a one-off shake
	/// plays once.
	/// </summary>
	private void shakeScreenStage( bool isLoop)
	{
		GameObject panelBattleBG = this.commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleBG", "Prefab/Battle/Panel_BattleBG", new Vector3(0f, 0f, 100f), Vector3.one);
		TweenPosition bgTween = panelBattleBG.GetComponent<TweenPosition>();
		if (!this.origBGPosSet)
		{
			this.origBGPos = panelBattleBG.transform.localPosition;
			this.origBGPosSet = true;
		}
		if (!bgTween.enabled) {
			if (isLoop)
			{
				bgTween.style = TweenPosition.Style.PingPong;
			}
			else
			{
				bgTween.style = TweenPosition.Style.Once;
			}
			Vector3 to = this.origBGPos;
			to.x += 20f;
			this.commonScreenObject.tweenPosition(bgTween, this.origBGPos, to, 0.05f, null, string.Empty);
		}
	}

	/// <summary>
	/// Stops a running background tween and snaps the panel back to the rest position recorded by
	/// shakeScreenStage.
	/// </summary>
	private void endShakeLoop()
	{
		GameObject panelBattleBG = this.commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleBG", "Prefab/Battle/Panel_BattleBG", new Vector3(0f, 0f, 100f), Vector3.one);
		TweenPosition bgTween = panelBattleBG.GetComponent<TweenPosition>();
		if (bgTween.enabled)
		{
			bgTween.enabled = false;
			panelBattleBG.transform.localPosition = this.origBGPos;
		}
	}

	private void createScreenStageBg(string aAtlas)
	{
		GameObject panelBattleBG = this.commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleBG", "Prefab/Battle/Panel_BattleBG", new Vector3(0f, 0f, 100f), Vector3.one);
		panelBattleBG.GetComponent<BattleBGController>().setBGImages(aAtlas);
	}

	/// <summary>
	/// Starts the background moving by calling startBG with 1000; stopScreenBg is its counterpart.
	/// </summary>
	private void moveBgTowardPlayer()
	{
		GameObject panelBattleBG = this.commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleBG", "Prefab/Battle/Panel_BattleBG", new Vector3(0f, 0f, 100f), Vector3.one);
		panelBattleBG.GetComponent<BattleBGController>().startBG(1000f);
    }

	private void stopScreenBg()
	{
		GameObject panelBattleBG = this.commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleBG", "Prefab/Battle/Panel_BattleBG", new Vector3(0f, 0f, 100f), Vector3.one);
		panelBattleBG.GetComponent<BattleBGController>().stopBG();
	}

	/// <summary>
	/// Places the named middle-ground and foreground pieces at random x positions.
	/// GetComponentsInChildren also returns aObj itself, and any unmatched names are left where
	/// they are.
	/// </summary>
	private void randomStageScreenComponent(GameObject aObj)
	{
		Transform[] childTransforms = aObj.GetComponentsInChildren<Transform>();
		foreach (Transform child in childTransforms)
		{
			GameObject childObject = child.gameObject;
			switch (childObject.name)
			{
			case "avatarStageMidBg1":
			case "avatarStageMidBg2":
			{
				// Integer division sets the step to a tenth of the screen width. For example, with
				// a width of 1280 and a random value r, x is 128 times r minus 640, so r equal to
				// 5 gives 0.
				int bgX = Screen.width / 10 * CommonAPI.getRandomInt(10) - Screen.width / 2;
				childObject.transform.localPosition = new Vector3(bgX, childObject.transform.localPosition.y, childObject.transform.localPosition.z);
				break;
			}
			case "avatarStageMidFg1":
			case "avatarStageMidFg2":
			case "avatarStageMidFg3":
			{
				// Foreground pieces use steps of a twentieth of the width; with a width of 1280, r
				// equal to 10 gives 64 times 10 minus 640, which is 0.
				int fgX = Screen.width / 20 * CommonAPI.getRandomInt(20) - Screen.width / 2;
				childObject.transform.localPosition = new Vector3(fgX, childObject.transform.localPosition.y, childObject.transform.localPosition.z);
				break;
			}
			default:
				break;
			}
		}
	}

	/// <summary>
	/// If there is a stage boss, it slides in from x 700 to x 400 over half a second, playing its
	/// move animation with the grin overlay. The dismiss coroutine is started either way; with no
	/// boss, it finds nothing and simply ends.
	/// </summary>
	private void showStageBossWithPuzzle( float skillInterval )
	{
		CommonAPI.debug( "showStageBossWithPuzzle " + skillInterval );
		if (this.stageBoss != null)
		{
			GameObject panelBattleStage = this.commonScreenObject.createPrefab(GameObject.Find("Anchor_back"), "Panel_BattleStage", "Prefab/Battle/Panel_BattleStage", new Vector3(0f, 165f, 0f), Vector3.one);
			int animHeight = this.stageBoss.getAnimHeight();
			string animName = this.stageBoss.getAnimName();
			GameObject stageBossObj = this.commonScreenObject.createPrefab(panelBattleStage, "StageBoss", "Animation/Mist Creatures/Stage_enemySmoothmoves_generic", new Vector3(700f, animHeight, 0f), this.stageBoss.getAnimScaleVec());
			GameObject bossAnimObj = this.commonScreenObject.createPrefab(stageBossObj, "Enemy" + this.enemyCount + "Anim", "Animation/Mist Creatures/" + animName + "/" + animName + "_anim", Vector3.zero, Vector3.one );
			bossAnimObj.GetComponent<BoneAnimation>().Play("move");
			GameObject bossGrinObj = this.commonScreenObject.createPrefab(stageBossObj, "StageBossGrin", "Animation/Mist Creatures/Stage_stageBossGrin", new Vector3(-160f, 120f, 0f), Vector3.one);
			TweenPosition bossTween = stageBossObj.GetComponent<TweenPosition>();
			this.commonScreenObject.tweenPosition(bossTween, new Vector3(700f, animHeight, 0f), new Vector3(400f, animHeight, 0f), 0.5f, null, string.Empty);
		}
		// The boss stays for half the skill interval, but never more than 3 seconds; an interval
		// of 4 gives 2, and an interval of 10 gives 3.
		float dismissTime = Mathf.Min( skillInterval / 2f, 3f );
		StartCoroutine( this.dismissStageBoss( dismissTime ) );
	}

	/// <summary>
	/// Counts the dismiss time down in whole one-second steps, skipping any second that ends while
	/// paused. With 2.5 seconds, the boss leaves after three unpaused ticks (2.5, 1.5, 0.5, then
	/// -0.5). It then slides the boss back to x 700, and the tween calls destroyStageBoss on this
	/// object.
	/// </summary>
	private IEnumerator dismissStageBoss(float dismissTime)
	{
		for (; ; )
		{
			yield return new WaitForSeconds( 1.0f );
			if (!this.isPaused )
			{
				dismissTime -= 1f;
				if (dismissTime <= 0f)
				{
					GameObject stageBossObj = GameObject.Find("StageBoss");
					if (stageBossObj != null)
					{
						// The rename lets destroyStageBoss find exactly this object, and keeps a
						// boss shown later under the name "StageBoss" from being mistaken for it.
						stageBossObj.name = "dismissStageBoss";
						Vector3 bossPos = stageBossObj.transform.localPosition;
						Vector3 bossEndPos = bossPos;
						bossEndPos.x = 700f;
						this.commonScreenObject.tweenPosition( stageBossObj.GetComponent<TweenPosition>(), bossPos, bossEndPos, 0.5f, base.gameObject, "destroyStageBoss" );
					}
					break;
				}
			}
			
		}
		yield break;
	}

	/// <summary>
	/// Tween callback that removes the boss renamed by dismissStageBoss, if it is still there.
	/// </summary>
	private void destroyStageBoss()
	{
		GameObject stageBossObj = GameObject.Find("dismissStageBoss");
		if (stageBossObj != null)
		{
			this.commonScreenObject.destroyPrefabImmediate(stageBossObj);
		}
	}

	/// <summary>
	/// Applies the result of a special hit to one enemy. A dead enemy is removed and defeated; a
	/// surviving enemy plays its damage animation.
	/// </summary>
	private void flySpecialHitEnemy(int hitIndex, Creature hitCreature )
	{
		GameObject hitObj = this.enemyObjectArray[hitIndex];
		// The object at hitIndex may not belong to this creature, so in that case the object is
		// found again by its name, "Enemy" plus the battle index.
		if (hitObj.name != "Enemy" + hitCreature.getBattleIndex())
		{
			hitObj = GameObject.Find("Enemy" + hitCreature.getBattleIndex());
		}
		if (hitCreature.getCreatureHp() <= 0)
		{
			this.removeEnemy(hitObj, hitIndex);
			// Pushing enemies sit at the front of the list, so removing one that has an index
			// below pushEnemyCount must also drop its timer and shrink the count. This keeps
			// pushEnemyTimerList aligned with those enemies.
			if (hitIndex < this.pushEnemyCount)
			{
				this.pushEnemyTimerList.RemoveAt(hitIndex);
				this.pushEnemyCount--;
			}
			this.defeatEnemy(hitObj, hitCreature);
		}
		else
		{
			StartCoroutine(this.showEnemyDamageAnim(hitObj));
		}
	}

    /// <summary>
    /// The background resumes moving only when no enemy is pushing and the tutorial has not frozen
    /// the battle.
    /// </summary>
    private void tryRestartBG()
    {
        if(pushEnemyCount < 1 && !isTutorialFreeze)
        {
            moveBgTowardPlayer();
        }
    }
}
