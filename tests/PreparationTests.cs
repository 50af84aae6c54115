// The preparation screen: categories, suits, mounts, pets, spirits, power-ups and the stats bar's back button.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the preparation screen, each from a player past the tutorial whose server record may be
/// changed first; most of them read list slots by index, and owned or equipped items move toward
/// slot 0.
/// </summary>
public class PreparationTests
{
	// a player past the tutorial, changed on the server by aChange, on the preparation screen
	private static Play prepare(Action<JObject> aChange = null)
	{
		Play play = Play.pastTutorial(aChange);
		play.click("button_play");
		play.wait(1f);
		return play;
	}

	/// <summary>
	/// Enough for the purchases below: a suit for 5000 zel, a pet for 3000 zel and a mount for 200
	/// shards, against 1000 zel and 50 shards by default.
	/// </summary>
	private static void rich(JObject aPlayer)
	{
		aPlayer["zel"] = 20000;
		aPlayer["shard"] = 1000;
	}

	private static Action<JObject> owning(string aTable, string aRefId)
	{
		// Adds one unequipped level-1 entry for aRefId to the named array; the id is the same
		// 900001 on each call.
		return delegate(JObject aPlayer) {
			((JArray)aPlayer[aTable]).Add(new JObject { { "id", "900001" }, { "refID", aRefId }, { "level", 1 }, { "status", "UNEQUIP" } });
		};
	}

	private static bool shown(string aName)
	{
		// Unlike Play.shows, the object must also have its UIWidget enabled, since a hidden label
		// may stay in the scene; the object must carry a UIWidget.
		GameObject found = GameObject.Find(aName);
		return found != null && found.GetComponent<UIWidget>().enabled;
	}

	// J29
	[Fact]
	public void playOpensThePreparationScreenWhoseTabsSwitchTheList()
	{
		using (Play play = prepare())
		{
			// Suit slot 0 holds the equipped default suit, and the default player has 1000 zel.
			Assert.Equal("Traveler Garb", play.text("CustomizeSuit0/CustomizeSuitNameLbl"));
			Assert.Equal("1000", play.text("ZelLbl"));
			play.click("CategorySpiritButton");
			Assert.Equal("Ignis", play.text("CustomizeSpirit1NameLbl"));
			// Each category shows only its own list: the suit rows leave when spirits are chosen.
			Assert.False(play.shows("CustomizeSuit0"));
			play.click("CategoryMountButton");
			Assert.Equal("Boots", play.text("CustomizeMount0/CustomizeMountNameLbl"));
			Assert.False(play.shows("CustomizeSpirit1Button"));
			play.click("CategoryPetButton");
			Assert.Equal("Ember Fox", play.text("CustomizePet0/CustomizePetNameLbl"));
		}
	}

	// J30
	[Fact]
	public void suitPopUpHidesThePreviewAndPreviewShowsTheSuit()
	{
		using (Play play = prepare())
		{
			play.click("CustomizeSuit2/CustomizeSuitImage");
			Assert.Equal("Tide Robe", play.text("CustomizeSuitPopUpNameLbl"));
			Assert.Equal("Woven from sea silk.", play.text("CustomizeSuitPopUpDescLbl"));
			Assert.False(play.shows("CustomizePreviewAvatar"));
			play.click("CustomizeSuitPopUpCloseButton");
			Assert.False(play.shows("Panel_CustomizeSuitPopUp"));
			play.click("CustomizeSuit4/CustomizeSuitPreviewButton");
			Assert.True(play.shows("CustomizePreviewAvatar/PreviewSuit50040"));
			Assert.False(play.shows("CustomizePreviewAvatar/PreviewSuit50000"));
			// Previewing only changes the avatar: the equipped suit stays 50000.
			Assert.Equal("50000", play.player.getSuit().getSuitRefId());
		}
	}

	// J31
	[Fact]
	public void buyingASuitPaysAndOwnsIt()
	{
		using (Play play = prepare(rich))
		{
			play.click("CustomizeSuit2/CustomizeSuitBuyButton");
			// The suit costs 5000: 20000 - 5000 = 15000.
			Assert.Equal("15000", play.text("ZelLbl"));
			// Once owned it moves from slot 2 up to slot 1, behind the equipped suit, and offers
			// Equip instead of Buy.
			Assert.Equal("Tide Robe", play.text("CustomizeSuit1/CustomizeSuitNameLbl"));
			Assert.True(play.shows("CustomizeSuit1/CustomizeSuitEquipButton"));
		}
	}

	// J32
	[Fact]
	public void equippingASuitInItsPopUpShowsItEquipped()
	{
		using (Play play = prepare(owning("suits", "50040")))
		{
			play.click("CustomizeSuit1/CustomizeSuitImage");
			play.click("CustomizeSuitPopUpEquipButton");
			Assert.Equal("50040", play.player.getSuit().getSuitRefId());
			Assert.True(play.shows("CustomizeSuitPopUpEquipped"));
			// The newly equipped suit takes slot 0.
			Assert.Equal("Storm Cloak", play.text("CustomizeSuit0/CustomizeSuitNameLbl"));
			Assert.True(play.shows("CustomizeSuit0/CustomizeSuitEquipped"));
			play.click("CustomizeSuitPopUpCloseButton");
			Assert.True(play.shows("CustomizePreviewAvatar/PreviewSuit50040"));
		}
	}

	// J33
	[Fact]
	public void upgradingASuitRaisesItsLevelUntilZelRunsOut()
	{
		using (Play play = prepare())
		{
			// The first upgrade costs 500 of the 1000 zel; the next costs 1000, more than the 500
			// left, so it is refused and the level stays 2.
			play.click("CustomizeSuit0/CustomizeSuitUpgradeButton");
			Assert.Equal("2", play.text("CustomizeSuit0/CustomizeSuitLvlLbl"));
			Assert.Equal("500", play.text("ZelLbl"));
			Assert.Equal("UPGRADE 1000", play.text("CustomizeSuit0/CustomizeSuitUpgradeButton/CustomizeSuitUpgradeLbl"));
			play.click("CustomizeSuit0/CustomizeSuitUpgradeButton");
			Assert.Equal("You do not have enough zel.", play.text("textGeneral"));
			Assert.Equal(2, play.player.getSuit().getLevel());
		}
	}

	// J34
	[Fact]
	public void mountPopUpAndPreview()
	{
		using (Play play = prepare())
		{
			play.click("CategoryMountButton");
			play.click("CustomizeMount2/CustomizeMountImage");
			Assert.Equal("Wave Rider", play.text("CustomizeMountPopUpNameLbl"));
			Assert.Equal("Splash 8 - 15", play.text("CustomizeMountPopUpSkillLbl"));
			play.click("CustomizeMountPopUpCloseButton");
			Assert.False(play.shows("Panel_CustomizeMountPopUp"));
			play.click("CustomizeMount2/CustomizeMountPreviewButton");
			Assert.True(play.shows("CustomizePreviewAvatar/PreviewMount1002"));
		}
	}

	// J35
	[Fact]
	public void buyingAMountInItsPopUpPaysShards()
	{
		using (Play play = prepare(rich))
		{
			play.click("CategoryMountButton");
			play.click("CustomizeMount1/CustomizeMountImage");
			play.click("CustomizeMountPopUpBuyButton");
			// This mount is paid in shards: 1000 - 200 = 800.
			Assert.Equal("800", play.text("ShardLbl"));
			Assert.True(play.data.getMountByRefId("1001").getIsOwned());
			Assert.True(play.shows("CustomizeMountPopUpEquipButton"));
		}
	}

	// J36
	[Fact]
	public void equippingAMountMovesItFirst()
	{
		using (Play play = prepare(owning("mounts", "1003")))
		{
			play.click("CategoryMountButton");
			play.click("CustomizeMount1/CustomizeMountEquipButton");
			// The owned mount listed at slot 1 becomes equipped and moves to slot 0.
			Assert.Equal("1003", play.player.getMount().getMountRefId());
			Assert.Equal("Rock Beetle", play.text("CustomizeMount0/CustomizeMountNameLbl"));
			Assert.True(play.shows("CustomizeMount0/CustomizeMountEquipped"));
		}
	}

	// J37
	[Fact]
	public void buyingAPetPaysAndOwnsIt()
	{
		using (Play play = prepare(rich))
		{
			play.click("CategoryPetButton");
			play.click("CustomizePet1/CustomizePetBuyButton");
			// The pet costs 3000 zel: 20000 - 3000 = 17000, and the bought pet moves to slot 0
			// with an Equip button.
			Assert.Equal("17000", play.text("ZelLbl"));
			Assert.Equal("Bubble Turtle", play.text("CustomizePet0/CustomizePetNameLbl"));
			Assert.True(play.shows("CustomizePet0/CustomizePetEquipButton"));
		}
	}

	// J38
	[Fact]
	public void equippingAPetPutsItInThePreview()
	{
		using (Play play = prepare(owning("pets", "6003")))
		{
			play.click("CategoryPetButton");
			play.click("CustomizePet0/CustomizePetEquipButton");
			// The owned pet is listed first, at slot 0, and equipping it also adds it to the
			// avatar preview.
			Assert.Equal("6003", play.player.getPet().getPetRefId());
			Assert.True(play.shows("CustomizePet0/CustomizePetEquipped"));
			Assert.True(play.shows("CustomizePreviewAvatar/PreviewPet6003"));
		}
	}

	// J39
	[Fact]
	public void spiritSelectBrowsesByElementWithTheStory()
	{
		using (Play play = prepare())
		{
			play.click("CategorySpiritButton");
			play.click("CustomizeSpirit2Button");
			Assert.Equal("TERRA", play.text("SpiritSelectDetailNameLbl"));
			// Choosing a spirit leaves the category screen for the spirit select detail.
			Assert.False(play.shows("Panel_CustomizeCategory"));
			play.click("SpiritSelectCategoryWaterButton");
			Assert.Equal("AQUA", play.text("SpiritSelectDetailNameLbl"));
			// The fun fact stays hidden until the info button of a spirit row is tapped; shown is
			// used because the label object can be present yet disabled.
			Assert.False(shown("SpiritSelectDetailFunFactLbl"));
			play.click("SpiritSelectItem4/SpiritSelectInfoButton");
			Assert.True(shown("SpiritSelectDetailFunFactLbl"));
			Assert.Equal("A drop of the first rain.", play.text("SpiritSelectDetailFunFactLbl"));
		}
	}

	// J40
	[Fact]
	public void equippingASecondSpiritOfAnElement()
	{
		using (Play play = prepare(owning("spirits", "1002")))
		{
			play.click("CategorySpiritButton");
			play.click("CustomizeSpirit1Button");
			// Program.drag must report that it dragged; afterwards the detail shows the spirit of
			// row 1.
			Assert.True(Program.drag(GameObject.Find("SpiritSelectItem1")));
			Assert.Equal("BLAZE", play.text("SpiritSelectDetailNameLbl"));
			play.click("SpiritSelectDetailEquipButton");
			// The spirit for the red gem type is now the owned 1002, and the equipped mark moves
			// from row 0 to row 1.
			Assert.Equal("1002", play.player.getSpiritByElement(GemType.kGemTypeRed).getSpiritRefId());
			Assert.True(shown("SpiritSelectItem1/SpiritSelectSpiritEquipped/SpiritSelectSpiritEquippedLbl"));
			Assert.False(shown("SpiritSelectItem0/SpiritSelectSpiritEquipped/SpiritSelectSpiritEquippedLbl"));
		}
	}

	// J41
	[Fact]
	public void upgradingASpiritWithAMaterial()
	{
		using (Play play = prepare())
		{
			play.click("CategorySpiritButton");
			play.click("CustomizeSpirit1Button");
			play.click("SpiritSelectDetailUpgradeButton");
			// The upgrade costs 300 zel with no material.
			Assert.Equal("300", play.text("SpiritUpgradeCoinLbl"));
			play.click("SpiritUpgradeMaterial1Button");
			// Adding the one material uses it, 1 to 0; reset gives it back.
			Assert.Equal("0", play.text("SpiritUpgradeMaterial1CountLbl"));
			play.click("SpiritUpgradeResetButton");
			Assert.Equal("1", play.text("SpiritUpgradeMaterial1CountLbl"));
			play.click("SpiritUpgradeMaterial1Button");
			play.wait(1f);
			// With the material added the cost falls from 300 to 200, so the upgrade leaves 1000 -
			// 200 = 800 zel.
			Assert.Equal("200", play.text("SpiritUpgradeCoinLbl"));
			play.click("SpiritUpgradeButton");
			Assert.Equal("LV 2", play.text("SpiritUpgradeLevelUpLevelCurrentLbl"));
			Assert.Equal("800", play.text("ZelLbl"));
			// The level-up panel closes by itself within these six seconds, and both level labels
			// read 2.
			play.wait(6f);
			Assert.False(play.shows("Panel_SpiritUpgradeLevelUp"));
			Assert.Equal("2", play.text("SpiritUpgradeCurrentLvlLbl"));
			Assert.Equal("2", play.text("SpiritSelectDetailLvlLbl"));
		}
	}

	// J42
	[Fact]
	public void powerUpsAreAddedAndTakenOffTheNextBattle()
	{
		using (Play play = prepare())
		{
			play.click("CustomizePreviewPowerUp1Button");
			// none owned: the plus button is hidden and takes no touch
			Assert.False(Engine.click(GameObject.Find("PowerUpItem1/PowerUpSelectPlusButton")));
			// Item 0, the Bomb, is owned; adding it fills slot 1 and disables its plus button.
			play.click("PowerUpItem0/PowerUpSelectPlusButton");
			Assert.Equal("Bomb", play.text("CustomizePreviewPowerUp1Lbl"));
			Assert.False(GameObject.Find("PowerUpItem0/PowerUpSelectPlusButton").GetComponent<Collider>().enabled);
			play.click("PowerUp1MinusButton");
			// The minus button takes it off again, leaving no power-up for the battle.
			Assert.Empty(play.player.getPowerUpArray());
			Assert.Equal("ADD", play.text("CustomizePreviewPowerUp1Lbl"));
			play.click("PowerUpSelectCloseButton");
			Assert.False(play.shows("Panel_PowerUpSelect"));
		}
	}

	// J43
	[Fact]
	public void buyingAPowerUpAddsItUntilZelRunsOut()
	{
		using (Play play = prepare())
		{
			play.click("CustomizePreviewPowerUp2Button");
			play.click("PowerUpItem1/PowerUpSelectBuyButton");
			// The Gem Changer costs 800: 1000 - 800 = 200.
			Assert.Equal("200", play.text("ZelLbl"));
			Assert.Equal("1", play.text("PowerUpItem1/PowerUpSelectQuantity/PowerUpSelectQuantityLbl"));
			// Bought from slot 2's list, it still lands in slot 1, the first free one.
			Assert.Equal("Gem Changer", play.text("CustomizePreviewPowerUp1Lbl"));
			play.click("PowerUpItem3/PowerUpSelectBuyButton");
			Assert.Equal("You do not have enough zel.", play.text("textGeneral"));
			// Item 3 costs more than the 200 left, so nothing is bought and only one power-up is
			// set.
			Assert.Equal(0, play.data.getPowerUpByRefId("204").getQuantity());
			Assert.Single(play.player.getPowerUpArray());
		}
	}

	// J44
	[Fact]
	public void backGoesFromSpiritSelectAndStageSelectToPreparationThenHome()
	{
		using (Play play = prepare())
		{
			play.click("CategorySpiritButton");
			play.click("CustomizeSpirit3Button");
			// Back steps one screen at a time: spirit detail to preparation, stage select to
			// preparation, then preparation to home.
			play.click("PlayerStatBack");
			Assert.False(play.shows("Panel_SpiritSelectDetail"));
			Assert.Equal("Aqua", play.text("CustomizeSpirit3NameLbl"));
			play.click("CustomizeNextButton");
			Assert.False(play.shows("Panel_CustomizeCategory"));
			play.click("PlayerStatBack");
			Assert.False(play.shows("Panel_Mission"));
			Assert.Equal("Traveler Garb", play.text("CustomizeSuit0/CustomizeSuitNameLbl"));
			play.click("PlayerStatBack");
			Assert.True(play.shows("Panel_HomePage"));
			Assert.False(play.shows("Panel_PlayerStats"));
		}
	}

	// buying with too little currency shows the game's refusal and asks nothing of the server
	[Fact]
	public void aPurchaseBeyondTheCurrencyIsRefused()
	{
		using (Play play = prepare())
		{
			// With the default 1000 zel the 5000-zel suit is refused, and the first pet is priced
			// in shards, more than the 50 held.
			play.click("CustomizeSuit2/CustomizeSuitBuyButton");
			Assert.Equal("You do not have enough zel.", play.text("textGeneral"));
			play.click("button_ok");
			play.click("CategoryPetButton");
			play.click("CustomizePet0/CustomizePetBuyButton");
			Assert.Equal("You do not have enough shards.", play.text("textGeneral"));
			play.click("button_ok");
			Assert.Equal("1000", play.text("ZelLbl"));
			Assert.Equal("50", play.text("ShardLbl"));
			Assert.False(play.data.getSuitByRefId("50020").getIsOwned());
			Assert.False(play.data.getPetByRefId("6001").getIsOwned());
			Assert.True(play.shows("CustomizePreviewAvatar"));
		}
	}
}
