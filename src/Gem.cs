/*
 * Tracks one gem's kind and one timed status at a time, such as frozen, burning, disabled or
 * blind, along with the counters that bring each status back to normal. Each effect has a start
 * method that sets its counters and state. Each also has a cooldown or click method that counts
 * them down, and the caller must keep calling it for the state to return to normal. Blind works as
 * a lock: pet and power-up conversion, reset, freeze and burn all leave a blind gem's state as it
 * is, while disable and blind replace whatever state was set.
 */
using System;

/// <summary>
/// Gem class
/// </summary>

[Serializable]
public class Gem
{
	private GemType type;
	private GemState state;
	private int burnCount;
	private int maxBurnCount;
	private int defrostClick;
	private int maxDefrostClick;
	private int defrostCount;
	private int maxDefrostCount;
	private int disableCount;
	private int maxDisableCount;
	private int blindCount;
	private int maxBlindCount;
	/// <summary>
	/// Denominator for blindCooldown. It starts equal to maxBlindCount, but startBlind and
	/// setMaxBlinkTempCount overwrite it.
	/// </summary>
	private int maxBlindTempCount;
	private int dropDownCellCount;
	private int maxEffectDuration;
	private int currentEffectDuration;
	
	public Gem(GemType aType, int aMaxDefrostClick, int aMaxDefrostCount, int aMaxBurnCount, int aMaxBlindCount, int aMaxDisableCount){
		type = aType;
		state = GemState.kGemStateNormal;
		defrostClick = 0;
		maxDefrostClick = aMaxDefrostClick;
		defrostCount = 0;
		maxDefrostCount = aMaxDefrostCount;
		burnCount = 0;
		maxBurnCount = aMaxBurnCount;
		disableCount = 0;
		maxDisableCount = aMaxDisableCount;
		blindCount = 0;
		maxBlindCount = aMaxBlindCount;
		maxBlindTempCount = maxBlindCount;
		dropDownCellCount = 0;
	}
	
	public GemType getGemType(){
		return type;
	}
	
	public GemState getGemState(){
		return state;
	}
	
	public int getDropDownCellCount(){
		return dropDownCellCount;
	}
	
	public int getDefrostClick(){
		return defrostClick;	
	}
	
	public int getDefrostCount(){
		return defrostCount;	
	}
	
	public int getBurnCount(){
		return burnCount;	
	}
	
	public int getDisableCount(){
		return disableCount;	
	}
	
	public int getBlindCount(){
		return blindCount;	
	}
	
	public void setGemType(GemType aValue){
		type = aValue;
	}
	
	public void setDropDownCellCount(int aValue){
		dropDownCellCount = aValue;
	}
	
	public void setGemState(GemState aValue){
		state = aValue;
	}
	
	public void setPetGem(){
		type = GemType.kGemTypePet;
		if(state != GemState.kGemStateBlind)
			state = GemState.kGemStateNormal;
	}
	
	/// <summary>
	/// Values other than 0 or 1 leave the type unchanged, but the state is still reset to normal
	/// unless the gem is blind.
	/// </summary>
	public void setPowerUpGemState(int powerUpNum){
		switch (powerUpNum){
			case 0:
				type = GemType.kGemTypePowerUp1;
				break;
			case 1:
				type = GemType.kGemTypePowerUp2;
				break;
		}
		if(state != GemState.kGemStateBlind)
			state = GemState.kGemStateNormal;
	}
	
	public void setMaxBlinkTempCount(int aValue){
		maxBlindTempCount = aValue;
	}
	
	/// <summary>
	/// Restores the five counters directly without touching the state or any maximum, so the state
	/// must be set separately.
	/// </summary>
	public void setStateTimer(int aDefrostClick, int aDefrostCount, int aBurnCount, int aBlindCount, int aDisableCount){
		defrostClick = aDefrostClick;
		defrostCount = aDefrostCount;
		burnCount = aBurnCount;
		disableCount = aDisableCount;
		blindCount = aBlindCount;
	}
	
	public void resetGemState(){
		if(state != GemState.kGemStateBlind) {
			// Setting clicks to the maximum makes defrost do nothing until startDefrost sets them
			// back to zero.
			defrostClick = maxDefrostClick;
			defrostCount = 0;
			burnCount = 0;
			disableCount = 0;
			blindCount = 0;
			state = GemState.kGemStateNormal;
		}
	}
	
	public void startDefrost(int defrostNum, float freezeDuration){
		if(state != GemState.kGemStateBlind) {
			maxDefrostCount = defrostNum;
			defrostClick = 0;
			// The freeze duration is truncated toward zero, so 2.9 gives two defrostCooldown
			// ticks.
			defrostCount = (int)freezeDuration;
			state = GemState.kGemStateFreeze1;
		}
	}
	
	/// <summary>
	/// Each click moves the gem through the freeze stages by the fraction of maxDefrostClick
	/// reached. With a maximum of 4, click 1 (0.25) keeps the current stage, click 2 gives Freeze2,
	/// click 3 gives Freeze3, and click 4 returns to normal and clears the cooldown. Once clicks
	/// reach the maximum, or if the maximum is zero, further calls do nothing.
	/// </summary>
	public void defrost(){
		if(defrostClick < maxDefrostClick){
			defrostClick++;
			float percentPoint = (float) defrostClick / (float) maxDefrostClick;
			if(percentPoint >= 1.0f){
				defrostCount = 0;
				state = GemState.kGemStateNormal;
			} else if(percentPoint > 0.75f) {
				state = GemState.kGemStateFreeze4;
			} else if(percentPoint > 0.5f) {
				state = GemState.kGemStateFreeze3;
			} else if(percentPoint > 0.25f) {
				state = GemState.kGemStateFreeze2;
			}
		}
	}
	
	/// <summary>
	/// Counts the freeze timer down once per call. The tick that brings it to zero sets the state
	/// to normal, and calls at zero do nothing.
	/// </summary>
	public void defrostCooldown(){
		if(defrostCount>0) {
			defrostCount--;
			if(defrostCount <= 0) {
				state = GemState.kGemStateNormal;
			}
		}
	}
	
	public void startBurn(bool isBurnSource, float burnDuration, int burnDmg){
		if(state != GemState.kGemStateBlind) {
			// A source restarts the burn timer and takes Burn1. A non-source is marked Burn2
			// without touching the timer, and a gem already in Burn1 is never moved down to Burn2.
			if(isBurnSource){
				maxBurnCount = (int)burnDuration;
				burnCount = maxBurnCount;
				state = GemState.kGemStateBurn1;
			} else {
				if(state != GemState.kGemStateBurn1){
					state = GemState.kGemStateBurn2;
				}
			}
		}
	}
	
	public void burnCooldown(){
		if(burnCount>0) {
			burnCount--;
			// With a positive maximum, the ratio is zero or less only once burnCount hits zero, so
			// the state returns to normal on that tick.
			float percentPoint = (float) burnCount / (float) maxBurnCount;
			if(percentPoint <= 0f) {
				state = GemState.kGemStateNormal;
			}
		}
	}
	
	/// <summary>
	/// Unlike freeze and burn, this is not blocked by blind and replaces any current state.
	/// </summary>
	public void startDisable(float disableLength){
		maxDisableCount = (int)disableLength;
		disableCount = maxDisableCount;
		state = GemState.kGemStateDisable;
	}
	
	public void disableCooldown(){
		if(disableCount>0){
			disableCount--;
			float percentPoint = (float) disableCount / (float) maxDisableCount;
			if(percentPoint <= 0f) {
				state = GemState.kGemStateNormal;
			}
		}
	}
	
	public void startBlind(float blindLength){
		// Stores the length, truncated toward zero, as the blind cooldown's denominator.
		maxBlindTempCount = (int)blindLength;
		blindCount = maxBlindTempCount;
		state = GemState.kGemStateBlind;
	}
	
	public void blindCooldown(){
		if(blindCount > 0){
			blindCount--;
			float percentPoint = (float) blindCount / (float) maxBlindTempCount;
			if(percentPoint <= 0f) {
				state = GemState.kGemStateNormal;
			}
		}
	}
	
	public bool isPetGem(){
		if(type == GemType.kGemTypePet) return true;
		return false;
	}
	
	public bool isPowerUp1(){
		if(type == GemType.kGemTypePowerUp1) return true;
		return false;
	}
	
	public bool isPowerUp2(){
		if(type == GemType.kGemTypePowerUp2) return true;
		return false;
	}
	
	public bool isPowerUp(){
		if(type == GemType.kGemTypePowerUp1 || type == GemType.kGemTypePowerUp2) return true;
		return false;
	}
	
	public bool isBlind(){
		if(state == GemState.kGemStateBlind) return true;
		return false;
	}
	
	public bool isDisable(){
		if(state == GemState.kGemStateDisable) return true;
		return false;
	}
	
	public bool isFrozen(){
		if(state == GemState.kGemStateFreeze1 || state == GemState.kGemStateFreeze2
			|| state == GemState.kGemStateFreeze3 || state == GemState.kGemStateFreeze4)
			return true;
		return false;
	}
	
	/// <summary>
	/// Only Burn1 counts; a gem in Burn2 returns false here.
	/// </summary>
	public bool isBurn(){
		if(state == GemState.kGemStateBurn1) return true;
		return false;
	}
	
	/// <summary>
	/// True for a pet or either power-up type, regardless of state.
	/// </summary>
	public bool isSpecialGem(){
		if(type == GemType.kGemTypePowerUp1 || type == GemType.kGemTypePowerUp2 || type == GemType.kGemTypePet) return true;
		return false;
	}
}
