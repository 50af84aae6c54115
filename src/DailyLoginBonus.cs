/*
 * Holds one day's login reward, read from a JSON object whose key names differ from the field
 * names for the reward type and quantity.
 */
using UnityEngine;
using System;
using WyrmTale;

[Serializable]
public class DailyLoginBonus  {

	private double dailyLoginRefID;
	private string rewardType;
	private int rewardQty;
	private int itemMallRefID;
	private string expectedLoginDate;
	private string status;
	private string dailyLoginText;
	
	public DailyLoginBonus(JSON parameters)
	{
		
		// The ref id is read as an int and widened to double to fit the field.
		this.dailyLoginRefID = parameters.ToInt("dailyLoginRefID");
		// Read from the key dailyLoginRewardType; the reward type stays a plain string rather than
		// an enum.
		this.rewardType = parameters.ToString("dailyLoginRewardType");
		this.rewardQty = parameters.ToInt("dailyRewardQty");
		this.itemMallRefID = parameters.ToInt("itemMallRefID");
		this.expectedLoginDate = parameters.ToString("expectedLoginDate");
		// Kept as raw text; DailyLogin.findStatusNew compares it against NEW exactly, so case
		// matters.
		this.status = parameters.ToString("status");
		this.dailyLoginText = parameters.ToString("dailyLoginText");
		
	}
	
	public double getDailyLoginRefID() {
		return this.dailyLoginRefID;
	}
	
	public void setDailyLoginRefID(double newDailyLoginRefID) {
		this.dailyLoginRefID = newDailyLoginRefID;
	}
	
	public string getRewardType() {
		return this.rewardType;
	}
	
	public void setRewardType(string newRewardType) {
		this.rewardType = newRewardType;
	}
	
	public int getRewardQty() {
		return this.rewardQty;
	}
	
	public void setRewardQty(int newRewardQty) {
		this.rewardQty = newRewardQty;
	}
	
	public int getItemMallRefID() {
		return this.itemMallRefID;
	}
	
	public void setItemMallRefID(int newItemMallRefID) {
		this.itemMallRefID = newItemMallRefID;
	}
	
	public string getExpectedLoginDate() {
		return this.expectedLoginDate;
	}
	
	public void setExpectedLoginDate(string newExpectedLoginDate) {
		this.expectedLoginDate = newExpectedLoginDate;
	}
	
	public string getStatus() {
		return this.status;
	}
	
	public void setStatus(string newStatus) {
		this.status = newStatus;
	}
	
	public string getDailyLoginText() {
		return this.dailyLoginText;
	}
	
}
