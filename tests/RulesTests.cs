// The rules under the jobs: the reference data's words, the stored player id and the stage score.
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void downloadedWordsBecomeTheGamesEnumsAndThePlayerIdIsStoredEncrypted()
	{
		using (Play play = Play.home())
		{
			Assert.Equal(GemType.kGemTypeRed, play.data.getSpiritByRefId("1001").getGemType());
			Assert.Equal(GemType.kGemTypeYellow, play.data.getSpiritByRefId("4001").getGemType());
			Assert.Equal(QuestStatus.kQuestStatusUnlock, play.data.getQuestByRefId("1001001").getQuestStatus());
			Assert.Equal(AreaStatus.kAreaStatusLock, play.data.getAreaByRefId("2001").getAreaStatus());
			string stored = PlayerPrefs.GetString("PlayerID");
			// The stored id is not the plain id but decrypts back to it with the player key.
			Assert.NotEqual(play.player.getPlayerId(), stored);
			Assert.Equal(play.player.getPlayerId(), CommonAPI.Decrypt(stored, Constants.ENCODE_KEY_PLAYER));
		}
	}

	// each full bar of the stage's creature HP dealt in the puzzle adds to the action score, up to the cap
	[Fact]
	public void stageScoreGrowsWithEachFullDamageBarUpToTheCap()
	{
		// 999 damage against 1000 HP is no full bar, so the score stays at the action score of
		// 1000.
		Assert.Equal(1000, CommonAPI.calculateStageScore(999, 1000, 1000));
		// 2500 is two full bars, each adding 200: 1000 + 2 × 200 = 1400.
		Assert.Equal(1400, CommonAPI.calculateStageScore(2500, 1000, 1000));
		// 90 bars would go far past 2000, so the score is held at the cap.
		Assert.Equal(2000, CommonAPI.calculateStageScore(90000, 1000, 1000));
	}
}
