// The shop and the mystery boxes: tabs, shards, zel, mana, boxes, box contents, free shards, out of mana.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Opens the store from the home screen and switches to the named tab; the caller gets the Play
	/// and disposes it through its own using block.
	/// </summary>
	private static Play shop(string aTab)
	{
		Play play = Play.home();
		play.click("button_store");
		play.click(aTab);
		return play;
	}

	/// <summary>
	/// Reads how many boxes of the given type the player holds, through the player's mystery box
	/// entry for that type.
	/// </summary>
	private static int box(Play aPlay, BoxType aType) { return aPlay.player.getMysteryBoxByType(aType).getQuantity(); }

	// J19
	[Fact]
	public void shopOpensFromHomeAndStatsBarAndSwitchesTabs()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_store");
			Assert.Equal("Handful of Shards", play.text("shardContent1/shardButton/shardName"));
			Assert.False(play.shows("loadingCon"));
			play.click("zelTab");
			Assert.Equal("Bag of Zel", play.text("zelContent1/zelButton/zelName"));
			Assert.False(play.shows("shardCon"));
			play.click("manaTab");
			Assert.Equal("5", play.text("manaBuyButton/manaPrice"));
			play.click("mysteryBoxTab");
			Assert.Equal("Silver Mystery Box", play.text("mysteryBoxContent2/mysteryBoxName"));
			Assert.False(play.shows("manaCon"));
			play.click("button_dismiss");
			Assert.False(play.shows("Panel_ItemMallPopup"));
			play.click("button_play");
			// Waits two seconds after Play so the stats bar is up before its buttons are clicked.
			play.wait(2f);
			// The two arrays run in parallel: the stats bar button at index i must open the store
			// container at the same index, so their orders must match.
			string[] buttons = { "PlayerStatShard", "PlayerStatZel", "PlayerStatMana", "PlayerStatMysteryBox" };
			string[] contents = { "shardCon", "zelCon", "manaCon", "MysteryBoxCon" };
			for (int i = 0; i < buttons.Length; i++)
			{
				play.click(buttons[i]);
				Assert.True(play.shows(contents[i]));
				play.click("button_dismiss");
			}
		}
	}

	// J20
	[Fact]
	public void shardsArriveOnlyWhenTheStorePaid()
	{
		using (Play play = shop("shardTab"))
		{
			// Without a paid answer from Billing the purchase is cancelled, and the shards stay at
			// the 50 the test starts with.
			play.click("shardContent2/shardButton");
			Assert.Equal("The purchase was cancelled.", play.text("textGeneral"));
			Assert.Equal(50, play.player.getShard());
			play.click("button_ok");
			// The paid answer is a static switch, so finally turns it back off even if the click
			// throws, and later tests again see cancelled purchases.
			Billing.setAnswerPaid(true);
			try {
				play.click("shardContent2/shardButton");
			} finally {
				Billing.setAnswerPaid(false);
			}
			// The starting 50 shards plus the 330 and 30 this pack adds: 50 + 330 + 30 = 410.
			Assert.Equal(50 + 330 + 30, play.player.getShard());
		}
	}

	// J21
	[Fact]
	public void zelIsBoughtWithShards()
	{
		using (Play play = shop("zelTab"))
		{
			play.click("zelContent2/zelButton");
			// This pack costs all 50 starting shards, so 50 drops to 0 while zel goes from 1000 to
			// 6500.
			Assert.Equal(0, play.player.getShard());
			Assert.Equal(1000 + 5000 + 500, play.player.getZel());
		}
	}

	// J22
	[Fact]
	public void manaIsBoughtWithShards()
	{
		using (Play play = shop("manaTab"))
		{
			play.click("manaBuyButton");
			// Mana costs 5 shards, the price the mana tab shows, so 50 becomes 45.
			Assert.Equal(45, play.player.getShard());
			Assert.Equal(10, play.player.getMana());
		}
	}

	// J23
	[Fact]
	public void boughtBoxTurnsItsRowToOpen()
	{
		using (Play play = shop("mysteryBoxTab"))
		{
			play.click("mysteryBoxContent2/mysteryBoxBuyButton");
			Assert.Equal(0, play.player.getShard());
			Assert.Equal(1, box(play, BoxType.kBoxTypeMysteryBoxLv2));
			Assert.Equal("1", play.text("mysteryBoxContent2/mysteryBoxQty"));
			Assert.True(play.shows("mysteryBoxContent2/mysteryBoxOpenButton"));
		}
	}

	// for want of shards: the game's own message, nothing taken, the rows still take clicks
	[Fact]
	public void purchaseRefusedForWantOfShards()
	{
		using (Play play = shop("mysteryBoxTab"))
		{
			// The third box costs more than the 50 shards held, so the game refuses it.
			play.click("mysteryBoxContent3/mysteryBoxBuyButton");
			Assert.Equal("You do not have enough shards.", play.text("textGeneral"));
			play.click("button_ok");
			Assert.Equal(50, play.player.getShard());
			Assert.Equal(0, box(play, BoxType.kBoxTypeMysteryBoxLv3));
			// After the refusal is dismissed, a box the player can afford still buys.
			play.click("mysteryBoxContent2/mysteryBoxBuyButton");
			Assert.Equal(1, box(play, BoxType.kBoxTypeMysteryBoxLv2));
		}
	}

	/// <summary>
	/// Adds zel, shards, medals and every material and power-up quantity into one number, so a test
	/// can see a reward arrive whichever kind it was.
	/// </summary>
	private static int wealth(Play aPlay)
	{
		return aPlay.player.getZel() + aPlay.player.getShard() + aPlay.player.getMedal()
			+ aPlay.data.getMaterialArray().Sum(m => m.getQuantity()) + aPlay.data.getPowerUpArray().Sum(p => p.getQuantity());
	}

	// J24
	[Fact]
	public void openedBoxGivesOneOfItsContents()
	{
		using (Play play = shop("mysteryBoxTab"))
		{
			int before = wealth(play);
			play.click("mysteryBoxContent1/mysteryBoxOpenButton");
			// Waits seven seconds before the reward label is read.
			play.wait(7f);
			string[] contents = { "Ember Dust", "Moss Stone", "Sea Pearl", "Wind Feather", "Bomb", "Zel", "Shards" };
			Assert.Contains(contents, c => play.text("contentLabel").EndsWith(c));
			// The home player starts with one first-level box, so opening it leaves none.
			Assert.Equal(0, box(play, BoxType.kBoxTypeMysteryBoxLv1));
			Assert.True(wealth(play) > before);
			play.click("mysteryPopupFrame");
			Assert.False(play.shows("Panel_MysteryBoxPopup"));
			Assert.True(play.shows("mysteryBoxContent1/mysteryBoxBuyButton"));
		}
	}

	// J25
	[Fact]
	public void severalBoxesOpenOneRewardATap()
	{
		using (Play play = Play.home())
		{
			string players = Scene.server.getPlayersFile();
			// Finds each MYSTERY_BOX object whose quantity is 1, with no closing brace between the
			// two, and rewrites that quantity to 2; ${1} keeps everything up to the number.
			File.WriteAllText(players, Regex.Replace(File.ReadAllText(players), "(\"MYSTERY_BOX\",[^}]*\"quantity\": )1", "${1}2"));
			// Restarts the game so the client loads the edited players file.
			Scene.start(play.folder);
			play.wait(3f);
			play.click("button_store");
			play.click("mysteryBoxTab");
			Assert.Equal("OPEN 2", play.text("mysteryBoxContent1/mysteryBoxOpenMultipleButton/mysteryBoxPrice"));
			play.click("mysteryBoxContent1/mysteryBoxOpenMultipleButton");
			play.wait(7f);
			Assert.Equal(0, box(play, BoxType.kBoxTypeMysteryBoxLv1));
			// Two boxes give two rewards, one popup per tap: the first tap shows the second
			// reward, and only the second tap closes the popup.
			play.click("mysteryPopupFrame");
			Assert.True(play.shows("Panel_MysteryBoxPopup"));
			play.click("mysteryPopupFrame");
			Assert.False(play.shows("Panel_MysteryBoxPopup"));
		}
	}

	// J26
	[Fact]
	public void boxInfoShowsTheContentsPictureAndCloses()
	{
		using (Play play = shop("mysteryBoxTab"))
		{
			play.click("mysteryBoxContent2/mysteryBoxInfoButton");
			Assert.Equal("MYSTERY BOX CONTENTS", play.text("mysteryInfoTitle"));
			Assert.NotNull(GameObject.Find("mysteryInfoContent").GetComponent<UITexture>().mainTexture);
			play.click("mysteryBoxInfo_dismissButton");
			Assert.False(play.shows("Panel_MysteryInfoPopup"));
			// After the info popup closes, the buy button must still take clicks.
			play.click("mysteryBoxContent2/mysteryBoxBuyButton");
		}
	}

	// J27
	[Fact]
	public void freeShardsLaunchTheOfferWall()
	{
		using (Play play = shop("freeShardTab"))
		{
			// Opening the tab alone records the offer wall launch among the Java calls.
			Assert.Contains("net.metaps.sdk.UnityWrapper.launchOfferWall", AndroidJavaObject.calls);
		}
	}

	// J28
	[Fact]
	public void playWithoutManaOffersToBuyMana()
	{
		using (Play play = Play.pastTutorial())
		{
			string players = Scene.server.getPlayersFile();
			// Sets every mana value in the saved players file to 0.
			File.WriteAllText(players, Regex.Replace(File.ReadAllText(players), "\"mana\": \\d+", "\"mana\": 0"));
			Scene.start(play.folder);
			play.wait(3f);
			play.click("button_play");
			play.wait(2f);
			play.click("CustomizeNextButton");
			play.click("MissionArea0");
			play.click("MissionDetailPlayBg");
			Assert.Equal("OUT OF MANA", play.text("noMana_title"));
			// Engine.click returns false for the ask button, so the test expects that button to
			// take no click.
			Assert.False(Engine.click(GameObject.Find("askManaButton")));
			play.click("buyManaButton");
			// Buying refills mana to 5 of 5 and costs 5 shards.
			Assert.Equal("5/5", play.text("ManaLbl"));
			Assert.Equal(45, play.player.getShard());
			play.click("button_dismiss");
			Assert.False(play.shows("Panel_RequestManaPopup"));
		}
	}
}
