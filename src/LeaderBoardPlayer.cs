/*
 * Holds one leaderboard row: a player's identity, photo reference, rank and high score, plus flags
 * for the player's own row and for a new score or rank. All values are fixed by the constructor,
 * since the class offers only getters.
 */
using System;

/// <summary>
/// LeaderBoardPlayer
/// </summary>

[Serializable]
public class LeaderBoardPlayer
{
	private string playerId;
	private string playerName;
	private string fbPhoto;
	private int rank;
	private int highScore;
	private bool isPlayer;
	/// <summary>
	/// Set by the caller; nothing here compares scores to decide it.
	/// </summary>
	private bool isNewHighScore;
	private bool isNewRank;
	
	public LeaderBoardPlayer(string aPlayerId, string aPlayerName, string aFbPhoto, int aRank, int aHighScore, bool aIsPlayer, bool aIsNewHighScore, bool aIsNewRank){
		playerId = aPlayerId;
		playerName = aPlayerName;
		fbPhoto = aFbPhoto;
		rank = aRank;
		highScore = aHighScore;
		isPlayer = aIsPlayer;
		isNewHighScore = aIsNewHighScore;
		isNewRank = aIsNewRank;
	}
	
	public string getPlayerId(){
		return playerId;
	}
	
	public string getPlayerName(){
		return playerName;
	}
	
	public string getFbPhoto(){
		return fbPhoto;
	}
	
	public int getRank(){
		return rank;
	}
	
	public int getHighScore(){
		return highScore;
	}
	
	public bool getIsPlayer(){
		return isPlayer;
	}
	
	public bool getIsNewHighScore(){
		return isNewHighScore;
	}
	
	public bool getIsNewRank(){
		return isNewRank;
	}
}
