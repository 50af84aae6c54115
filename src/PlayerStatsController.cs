/*
 * Writes the player's mana (as "current/MANA_DEFAULT", e.g. "3/5"), zel and shard totals into the
 * stats-bar labels and hands the countdown object to ManaRegenAndBackController. The Game
 * reference comes from Awake, so setPlayerStats must run after it.
 */
using UnityEngine;

public class PlayerStatsController : MonoBehaviour
{
	Game game;
	
	void Awake ()
	{
		game = GameObject.Find("Game").GetComponent<Game>();	
	}
	
	void Update ()
	{
		
	}
	
	public void setPlayerStats()
	{
		//mana label
		GameObject.Find("statsBar_energy").GetComponent<UILabel>().text = game.getPlayer().getMana()+"/"+game.getGameData().getConstant("MANA_DEFAULT");
		GameObject.Find("statsBar_gold").GetComponent<UILabel>().text = game.getPlayer().getZel().ToString();
		GameObject.Find("statsBar_shard").GetComponent<UILabel>().text = game.getPlayer().getShard().ToString();
		//timeToNextMana
		GameObject.Find("ManaRegenAndBackController").GetComponent<ManaRegenAndBackController>().setCountdown(GameObject.Find("countdown"));
	}
}
