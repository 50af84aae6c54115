/*
 * Builds a player's daily login record from a JSON object, with one DailyLoginBonus for each of
 * seven days, and reports which day is marked new. Each day's sub-object is wrapped in a fresh
 * JSON by copying its serialized text before it is handed to DailyLoginBonus.
 */
using UnityEngine;
using System;
using WyrmTale;

[Serializable]
public class DailyLogin  {

	private double playerID;
	private int totalDaysLogin;
	private string lastLoginDate;
	private string socialID;
	private DailyLoginBonus day1;
	private DailyLoginBonus day2;
	private DailyLoginBonus day3;
	private DailyLoginBonus day4;
	private DailyLoginBonus day5;
	private DailyLoginBonus day6;
	private DailyLoginBonus day7;

	public DailyLogin(JSON parameters)
	{
		// The player id is read as a string and parsed into a double; a non-numeric value makes
		// double.Parse throw.
		playerID = double.Parse(parameters.ToString("playerID"));
		totalDaysLogin = parameters.ToInt("totalDaysLogin");
		lastLoginDate = parameters.ToString("lastLoginDate");
		
		// The social id is optional; when the key is absent, the field stays null.
		if (parameters.fields.ContainsKey("socialID")) {
			socialID = parameters.ToString("socialID");
		}
		
		JSON p1 = new JSON();
		p1.serialized = parameters.ToJSON("day1").serialized;
		day1 = new DailyLoginBonus(p1);
		
		JSON p2 = new JSON();
		p2.serialized = parameters.ToJSON("day2").serialized;
		day2 = new DailyLoginBonus(p2);
		
		JSON p3 = new JSON();
		p3.serialized = parameters.ToJSON("day3").serialized;
		day3 = new DailyLoginBonus(p3);
		
		JSON p4 = new JSON();
		p4.serialized = parameters.ToJSON("day4").serialized;
		day4 = new DailyLoginBonus(p4);
		
		JSON p5 = new JSON();
		p5.serialized = parameters.ToJSON("day5").serialized;
		day5 = new DailyLoginBonus(p5);
		
		JSON p6 = new JSON();
		p6.serialized = parameters.ToJSON("day6").serialized;
		day6 = new DailyLoginBonus(p6);
		
		JSON p7 = new JSON();
		p7.serialized = parameters.ToJSON("day7").serialized;
		day7 = new DailyLoginBonus(p7);
	}
	
	public double getPlayerID() {
		return this.playerID;
	}
	
	public int getTotalDaysLogin() {
		return this.totalDaysLogin;
	}
	
	public void setTotalDaysLogin(int newTotalDaysLogin) {
		this.totalDaysLogin = newTotalDaysLogin;
	}
	
	public string getLastLoginDate() {
		return this.lastLoginDate;
	}
	
	public void setLastLoginDate(string newLastLoginDate) {
		this.lastLoginDate = newLastLoginDate;
	}
	
	public string getSocialID() {
		return this.socialID;
	}
	
	/// <summary>
	/// Day numbers run from 1 to 7; any other number returns null.
	/// </summary>
	public DailyLoginBonus getDayData(int dayNumber) {
		switch (dayNumber) {
			case 1: return this.day1;
			case 2: return this.day2;
			case 3: return this.day3;
			case 4: return this.day4;
			case 5: return this.day5;
			case 6: return this.day6;
			case 7: return this.day7;
		}
		return null;
	}
	
	/// <summary>
	/// Scans from day 7 down to day 1 and returns the highest day whose status is exactly NEW, or
	/// -1 if there is none. Example: if days 2 and 5 are both NEW, it returns 5.
	/// </summary>
	public int findStatusNew() {
		if (day7.getStatus() == "NEW") 
		{
			return 7;
		}
		if (day6.getStatus() == "NEW") 
		{
			return 6;
		}
		if (day5.getStatus() == "NEW") 
		{
			return 5;
		}
		if (day4.getStatus() == "NEW") 
		{
			return 4;
		}
		if (day3.getStatus() == "NEW") 
		{
			return 3;
		}
		if (day2.getStatus() == "NEW") 
		{
			return 2;
		}
		if (day1.getStatus() == "NEW") 
		{
			return 1;
		}
		return -1;
	}
	
}
