/*
 * Holds one creature's stats and skills and applies damage to its current HP. The damage methods
 * keep an immortal creature at 1 HP and return the HP actually removed. decreaseHp and
 * decreaseHpMult also cap damage at the current HP. HP scaling, copying from another creature and
 * skill lookups complete the data a battle reads. CreatureSkill holds one skill's values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Creature {
	
	private string creatureId;
	private string creatureRefId;
	private string creatureName;
	private int zelDropMin;
	private int zelDropMax;
	private int creatureHp;
	private int creatureMaxHp;
	private bool isImmortal;
	private string animName;
	private float animScale;
	private int animHeight;
	private int skillInterval;
	private string skillWeight;
	private GemType gemType;
	private CreatureType creatureType;
	
	private float attackDelay;
	private float spawnInterval;
	/// <summary>
	/// Starts at -1 until it is set through setBattleIndex.
	/// </summary>
	private int battleIndex;
	private int killCount;
	private List<CreatureSkill> creatureSkillArray;
	
	public Creature(string aCreatureId, string aCreatureRefId, string aCreatureName, int aZelDropMin, int aZelDropMax, int aCreatureHp,
					string aAnimName, float aAnimScale, int aAnimHeight, int aSkillInterval, string aSkillWeight, GemType aGemType, CreatureType aCreatureType) {
		
		this.creatureId = aCreatureId;
		this.creatureRefId = aCreatureRefId;
		this.creatureName = aCreatureName;
		this.zelDropMin = aZelDropMin;
		this.zelDropMax = aZelDropMax;
		this.creatureHp = aCreatureHp;
		// Reads the field assigned just above, so max HP equals the HP passed in.
		this.creatureMaxHp = creatureHp;
		// Creatures start mortal; setImmortal is the only way to turn this on, and nothing here
		// turns it off.
		this.isImmortal = false;
		this.animName = aAnimName;
		this.animScale = aAnimScale;
		this.animHeight = aAnimHeight;
		this.skillInterval = aSkillInterval;
		this.skillWeight = aSkillWeight;
		this.gemType = aGemType;
		this.creatureType = aCreatureType;
		this.attackDelay = 0.0f;
		this.spawnInterval = 0.0f;
		this.battleIndex = -1;
		this.killCount = 0;
		
		this.creatureSkillArray = new List<CreatureSkill>();
		
	}
	
	public void clearCreatureSkill() {
		this.creatureSkillArray.Clear();
	}
	
	public void addCreatureSkill(string aCreatureSkillId, string aCreatureSkillRefId, string aCreatureSkillName, string aCreatureSkillDescription, 
								 int aCreatureSkillLevel, int aCreatureSkillDamage, int aGemAffected, int aEffectDuration, int aEffectSwipe,
								 CreatureSkillEffectType aCreatureSkillEffectType ) {
		this.creatureSkillArray.Add(new CreatureSkill(aCreatureSkillId, aCreatureSkillRefId, aCreatureSkillName, aCreatureSkillDescription, aCreatureSkillLevel, 
		                                              aCreatureSkillDamage, aGemAffected, aEffectDuration, aEffectSwipe, aCreatureSkillEffectType));
	
	}
	
	public List<CreatureSkill> getCreatureSkillArray() {
		return this.creatureSkillArray;
	}
	
	public CreatureSkill getCreatureSkill(int aIndex) {
		if(aIndex < this.creatureSkillArray.Count) {
			return this.creatureSkillArray[aIndex];
		}
		
		// An index past the end returns a new blank skill rather than null.
		return new CreatureSkill("", "", "", "", 0, 0, 0, 0, 0, CreatureSkillEffectType.kCreatureSkillEffectTypeBlank);
	}
	
	public bool getImmortal() {
		return this.isImmortal;
	}
	
	/// <summary>
	/// One-way switch: once it is set, the damage methods keep HP at 1 instead of letting it reach
	/// zero.
	/// </summary>
	public void setImmortal() {
		this.isImmortal = true;
	}
	
	public string getCreatureId() {
		return this.creatureId;
	}
	
	public string getCreatureRefId() {
		return this.creatureRefId;
	}
	
	public string getCreatureName() {
		return this.creatureName;
	}
	
	public int getZelDropMin() {
		return this.zelDropMin;
	}
	
	public int getZelDropMax() {
		return this.zelDropMax;
	}
	
	public int getCreatureHp() {
		return this.creatureHp;
	}
	
	public int getCreatureMaxHp() {
		return this.creatureMaxHp;
	}
	
	public void setCreatureHPMultiplier(float mult) {
		
		// Scales max HP, truncating toward zero, then refills current HP to the new max. Example:
		// max 101 times 0.5 gives 50.5, stored as 50, and current HP becomes 50 even if the
		// creature was damaged. Repeated calls compound, so two calls with 2.0 turn 100 into 400.
		float tempMaxHp = this.creatureMaxHp * mult;
		this.creatureMaxHp = (int)tempMaxHp;
		this.creatureHp = this.creatureMaxHp;
		
	}
	
	public string getAnimName() {
		return this.animName;
	}
	
	public float getAnimScale() {
		return this.animScale;
	}
	
	public Vector3 getAnimScaleVec() {
		return new Vector3(this.animScale, this.animScale, this.animScale);
	}
	
	public int getAnimHeight() {
		return this.animHeight;
	}
	
	public int getSkillInterval() {
		return this.skillInterval;
	}
	
	public string getSkillWeight() {
		return this.skillWeight;
	}
	
	public GemType getGemType() {
		return this.gemType;
	}
	
	public CreatureType getCreatureType() {
		return this.creatureType;
	}
	
	public float getAttackDelay() {
		return this.attackDelay;
	}
	
	public float getSpawnInterval() {
		return this.spawnInterval;
	}
	
	public int getKillCount() {
		return this.killCount;
	}
	
	public void setAttackDelay(float aValue) {
		this.attackDelay = aValue;
	}
	
	public void setSpawnInterval(float aValue) {
		this.spawnInterval = aValue;
	}
	
	public void setKillCount(int aValue) {
		this.killCount = aValue;
	}
	
	public int getZelDrop() {
		// Returns a random amount drawn by CommonAPI from the range between the min and max drop
		// values.
		return CommonAPI.getRandomInt(this.zelDropMin, this.zelDropMax);
	}
	
	public int decreaseHp(int dmg) {
		
		// Damage larger than the remaining HP is capped, so the return value is the HP actually
		// removed. Example: HP 10 and damage 15 becomes damage 10, and HP drops to 0.
		if(dmg > this.creatureHp) {
			dmg = this.creatureHp;
		}
		
		this.creatureHp -= dmg;
		
		// An immortal creature is held at 1 HP, and the reported damage drops by one to match.
		// Example: HP 10 and damage 15 reports 9 and leaves HP at 1.
		if(this.creatureHp <= 0 && this.isImmortal) {
			this.creatureHp = 1;
			dmg--;
		}
		
		return dmg;
	}
	
	public int decreaseHpMult(float mult) {
		
		int dmg = 0;
		
		// A creature already at zero HP or below takes no damage, and 0 is returned.
		if(this.creatureHp > 0) {
			// Damage is a fraction of current HP, not max HP, and is truncated. Example: HP 50 and
			// mult 0.3 give 15, leaving 35.
			dmg = (int)(this.creatureHp * mult);
			// At least 1 damage is dealt, so small HP values still go down. Example: HP 2 and mult
			// 0.1 give 0.2, which truncates to 0 and is raised to 1.
			dmg = Mathf.Max(dmg, 1);
			
			if(dmg > this.creatureHp) {
				dmg = this.creatureHp;
			}
			
			this.creatureHp -= dmg;
			
			// Same immortal rule as decreaseHp: an immortal creature at 1 HP takes 1, is restored
			// to 1 and reports 0.
			if(this.creatureHp <= 0 && this.isImmortal) {
				this.creatureHp = 1;
				dmg--;
			}
		}
		
		return dmg;
	}
	
	public int decreaseHpTo(int decreaseTo) {
		
		int hpBefore = this.creatureHp;
		// The target is applied only when it is below current HP; a target at or above current HP
		// leaves HP unchanged and returns 0.
		int dmg = this.creatureHp - decreaseTo;
		
		if(dmg > 0) {
			this.creatureHp = decreaseTo;
		}

		if(this.creatureHp <= 0 && this.isImmortal) {
			this.creatureHp = 1;
		}
		
		// The result is the HP actually lost, measured after the immortal rule. Example: HP 100,
		// target 0 and immortal gives HP 1 and returns 99.
		return hpBefore - this.creatureHp;
	}
	
	public void setBattleIndex(int aIndex) {
		this.battleIndex = aIndex;
	}
	
	public int getBattleIndex() {
		return this.battleIndex;
	}
	
	/// <summary>
	/// Copies the stats from baseCreature into this one and refills HP to the copied max.
	/// battleIndex and isImmortal are not copied and keep this creature's values.
	/// </summary>
	public void duplicateCreature(Creature baseCreature) {
		
		this.creatureId = baseCreature.getCreatureId();
		this.creatureRefId = baseCreature.getCreatureRefId();
		this.creatureName = baseCreature.getCreatureName();
		this.zelDropMin = baseCreature.getZelDropMin();
		this.zelDropMax = baseCreature.getZelDropMax();
		this.creatureMaxHp = baseCreature.getCreatureMaxHp();
		this.creatureHp = this.creatureMaxHp;
		this.animName = baseCreature.getAnimName();
		this.animScale = baseCreature.getAnimScale();
		this.animHeight = baseCreature.getAnimHeight();
		this.skillInterval = baseCreature.getSkillInterval();
		this.skillWeight = baseCreature.getSkillWeight();
		this.gemType = baseCreature.getGemType();
		this.creatureType = baseCreature.getCreatureType();
		this.attackDelay = baseCreature.getAttackDelay();
		this.spawnInterval = baseCreature.getSpawnInterval();
		this.killCount = baseCreature.getKillCount();
		// The skill list object itself is shared, not copied, so adding or clearing skills on
		// either creature changes both.
		this.creatureSkillArray = baseCreature.getCreatureSkillArray();
	}
}

/// <summary>
/// Built by Creature.addCreatureSkill or as a blank fallback; its values are set once and have no
/// setters.
/// </summary>
public class CreatureSkill {
	
	private string creatureSkillId;
	private string creatureSkillRefId;
	private string creatureSkillName;
	private string creatureSkillDescription;
	private int creatureSkillLevel;
	private int creatureSkillDamage;
	private int gemAffected;
	private int effectDuration;
	private int effectSwipe;
	private CreatureSkillEffectType creatureSkillEffectType;
	
	public CreatureSkill(string aCreatureSkillId, string aCreatureSkillRefId, string aCreatureSkillName, string aCreatureSkillDescription, 
						 int aCreatureSkillLevel, int aCreatureSkillDamage, int aGemAffected, int aEffectDuration, int aEffectSwipe,
						 CreatureSkillEffectType aCreatureSkillEffectType ) {
		this.creatureSkillId = aCreatureSkillId;
		this.creatureSkillRefId = aCreatureSkillRefId;
		this.creatureSkillName = aCreatureSkillName;
		this.creatureSkillDescription = aCreatureSkillDescription;
		this.creatureSkillLevel = aCreatureSkillLevel;
		this.creatureSkillDamage = aCreatureSkillDamage;
		this.gemAffected = aGemAffected;
		this.effectDuration = aEffectDuration;
		this.effectSwipe = aEffectSwipe;
		this.creatureSkillEffectType = aCreatureSkillEffectType;
	}
	
	public string getCreatureSkillId() {
		return this.creatureSkillId;
	}
	
	public string getCreatureSkillRefId() {
		return this.creatureSkillRefId;
	}
	
	public string getCreatureSkillName() {
		return this.creatureSkillName;
	}
	
	public string getCreatureSkillDescription() {
		return this.creatureSkillDescription;
	}
	
	public int getCreatureSkillLevel() {
		return this.creatureSkillLevel;
	}
	
	public int getCreatureSkillDamage() {
		return this.creatureSkillDamage;
	}
	
	public int getGemAffected() {
		return this.gemAffected;
	}
	
	public int getEffectDuration() {
		return this.effectDuration;
	}
	
	public int getEffectSwipe() {
		return this.effectSwipe;
	}

	public CreatureSkillEffectType getCreatureSkillEffectType() {
		return this.creatureSkillEffectType;
	}
		
}
