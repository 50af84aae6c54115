/*
 * Keeps the game's loaded reference data in lists and string-keyed dictionaries, and answers
 * lookups, filters, counts and reorderings over them. Loaders fill each table through its clear
 * and add pair. Lookups by index or ref id return the stored object itself, so callers change
 * shared state through it. On a miss they return a freshly built blank object instead of null. The
 * star and region counters walk areas and their quest lists, while the change and sort methods
 * rewrite equip status and list order in place, so an index taken before a sort may point at a
 * different entry afterwards.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Marks the class for runtime serialization; every private field below is part of the serialized
/// state.
/// </summary>
[Serializable]
public class GameData {
	/// <summary>
	/// Areas in the order they were added; each Area also carries its own quest list, which the
	/// quest lookup and the star counters walk.
	/// </summary>
	private List<Area> areaArray;
	private List<Creature> creatureArray;
	private List<SpiritMaterial> materialArray;
	private List<PowerUp> powerUpArray;
	private List<MallItem> itemArray;
	private List<MysteryBoxRef> boxArray;
	private List<Spirit> spiritArray;
	private List<Suit> suitArray;
	private List<Mount> mountArray;
	private List<Pet> petArray;
	/// <summary>
	/// Rows in the order they were added; getLeaderBoardPlayerIndex reports the position of the
	/// first row flagged as the player.
	/// </summary>
	private List<LeaderBoardPlayer> leaderboardArray;
	private List<Dialogue> dialogueArray;
	/// <summary>
	/// Spirit level-up costs keyed by the id passed to addSpiritLevelUp; unlike the text, constant
	/// and tip tables, its getters index directly and throw KeyNotFoundException on a missing key.
	/// </summary>
	private Dictionary<string, SpiritLevelUp> levelUpArray;
	/// <summary>
	/// Text entries keyed by their ref id, not their id; getText and getTextByRefId fall back to
	/// blanks on a miss.
	/// </summary>
	private Dictionary<string, Text> textArray;
	/// <summary>
	/// Plain key-to-value strings; getConstant answers an unknown key with an empty string.
	/// </summary>
	private Dictionary<string, string> constantDict;
	private Dictionary<string, string> tipDict;

	/// <summary>
	/// Creates every table empty, so a fresh store answers each lookup with its blank fallback,
	/// each filter with an empty list and each count with zero.
	/// </summary>
	public GameData() {
		areaArray = new List<Area>();
		creatureArray = new List<Creature>();
		materialArray = new List<SpiritMaterial>();
		powerUpArray = new List<PowerUp>();
		itemArray = new List<MallItem>();
		boxArray = new List<MysteryBoxRef>();
		spiritArray = new List<Spirit>();
		suitArray = new List<Suit>();
		mountArray = new List<Mount>();
		petArray = new List<Pet>();
		leaderboardArray = new List<LeaderBoardPlayer>();
		dialogueArray = new List<Dialogue>();
		levelUpArray = new Dictionary<string, SpiritLevelUp>();
		textArray = new Dictionary<string, Text>();
		constantDict = new Dictionary<string, string>();
		tipDict = new Dictionary<string, string>();
	}

	/// <summary>
	/// Empties the area table; run it before reloading, because addArea appends without checking
	/// for an existing ref id.
	/// </summary>
	public void clearArea() {
		areaArray.Clear();
	}

	/// <summary>
	/// Builds an Area from the raw fields and appends it; duplicates are kept, and the ref id and
	/// code lookups then return the first one added.
	/// </summary>
	public void addArea( string aAreaId, 
		 				 string aAreaRefId, 
		 				 string aAreaName, 
		 				 string aAreaIdentifierId, 
		 				 string aBeforeAreaRefId,
		 				 string aAfterAreaRefId,
		 				 string aAreaCode, 
		 				 string aAreaImage, 
		 				 int aBlueStarRequired, 
		 				 int aYellowStarRequired, 
		 				 int aDisplayOrder, 
		 				 bool aIsDisplay, 
		 				 AreaType aAreaType ) {

		areaArray.Add( new Area( aAreaId, 
								 aAreaRefId, 
								 aAreaName, 
								 aAreaIdentifierId, 
								 aBeforeAreaRefId, 
								 aAfterAreaRefId, 
								 aAreaCode, 
								 aAreaImage, 
								 aBlueStarRequired, 
								 aYellowStarRequired, 
								 aDisplayOrder, 
								 aIsDisplay, 
								 aAreaType ) );
	}

	/// <summary>
	/// Returns the live list, not a copy, so callers that add, remove or reorder entries change
	/// what every later lookup sees.
	/// </summary>
	public List<Area> getAreaArray() {
		return areaArray;
	}

	/// <summary>
	/// The index must be non-negative, since only the upper bound is tested; an index at or past
	/// Count yields a blank Area with empty strings, zeros, false and kAreaTypeBlank.
	/// </summary>
	public Area getArea( int aIndex ) {
		if( aIndex < areaArray.Count ) {
			return areaArray[aIndex];
		}

		// A new blank object is built on every miss, so edits made to it are not stored and two
		// misses never return the same instance.
		return new Area( string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 string.Empty,
						 string.Empty,
						 string.Empty, 
						 string.Empty, 
						 0, 
						 0, 
						 0, 
						 false, 
						 AreaType.kAreaTypeBlank ); // defaults
	}

	/// <summary>
	/// Linear scan with ordinal string equality; returns the first area whose ref id matches
	/// exactly, or a new blank Area.
	/// </summary>
	public Area getAreaByRefId( string aRefId ) {
		foreach( Area areaInstance in areaArray ) {
			if( areaInstance.getAreaRefId() == aRefId ) {
				return areaInstance;
			}
		}

		return new Area( string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 string.Empty,
						 string.Empty,
						 string.Empty,
						 string.Empty, 
						 string.Empty, 
						 0, 
						 0, 
						 0, 
						 false, 
						 AreaType.kAreaTypeBlank ); // defaults
	}

	/// <summary>
	/// Same first-match scan as getAreaByRefId, comparing the area code instead of the ref id.
	/// </summary>
	public Area getAreaByCode( string aCode ) {
		foreach( Area areaInstance in areaArray ) {
			if( areaInstance.getAreaCode() == aCode ) {
				return areaInstance;
			}
		}

		return new Area( string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 string.Empty,
						 string.Empty,
						 string.Empty, 
						 string.Empty, 
						 0, 
						 0, 
						 0, 
						 false, 
						 AreaType.kAreaTypeBlank ); // defaults
	}

	/// <summary>
	/// Groups areas by region, where region is the ref id parsed as an int and divided by 1000 with
	/// truncation: ref id "12005" gives 12005 / 1000 = 12. Every area's ref id must parse, or
	/// int.Parse throws FormatException and no list is returned. Locked areas are included here,
	/// unlike in getRegionCount. The result is a new list holding the stored areas.
	/// </summary>
	public List<Area> getAreaByRegion( int aRegion ) {	
		List<Area> areaArrayByRegion = new List<Area>();
		foreach( Area areaInstance in areaArray ) {
			if( int.Parse( areaInstance.getAreaRefId() ) / 1000 == aRegion ) {
				areaArrayByRegion.Add( areaInstance );
			}
		}

		return areaArrayByRegion;
	}
	
	/// <summary>
	/// Searches every area's quest list in area order and returns the first quest with a matching
	/// ref id; a miss yields a new blank AreaQuest with empty strings, zeros and blank enums.
	/// </summary>
	public AreaQuest getQuestByRefId( string aRefId ) {
		foreach( Area areaInstance in areaArray ) {
			foreach( AreaQuest questInstance in areaInstance.getQuestArray() ) {
				if( questInstance.getAreaQuestRefId() == aRefId ) {
					return questInstance;
				}
			}
		}
		
		return new AreaQuest( string.Empty, 
						 		string.Empty, 
						 		string.Empty, 
						 		string.Empty, 
						 		string.Empty, 
						 		string.Empty, 
						 		string.Empty, 
						 		string.Empty, 
						 		string.Empty,
						 		string.Empty,
						 		string.Empty, 
						 		string.Empty, 
						 		string.Empty, 
						 		0.0f, 
						 		0, 
						 		0.0f, 
						 		0,
						 		0,
						 		0, 
						 		UnlockSpiritType.kUnlockSpiritTypeBlank,
						 		RewardType.kRewardTypeBlank,
			 					QuestCategoryType.kQuestCategoryTypeBlank,
								QuestType.kQuestTypeBlank ); // defaults
	}

	/// <summary>
	/// Counts earned yellow stars: main quests in non-event areas whose status is claim, skipping
	/// the two ref ids named in the condition. getAllYellowStar applies the same filter without the
	/// status test, so this count is never larger than that one.
	/// </summary>
	public int getTotalYellowStar() {
		int count = 0;
		foreach( Area areaInstance in areaArray ) {
			// Event areas are skipped entirely, so their main quests never add to either
			// yellow-star count.
			if( areaInstance.getAreaType() != AreaType.kAreaTypeEvent ) {
	
				foreach( AreaQuest questInstance in areaInstance.getQuestArray() ) {
					// The two excluded ref ids are the same here and in getAllYellowStar, so
					// earned and available totals are taken over the same set of quests; change
					// them together.
					if( questInstance.getQuestType() == QuestType.kQuestTypeMain &&
						questInstance.getQuestStatus() == QuestStatus.kQuestStatusClaim &&
							questInstance.getAreaQuestRefId() != "10001011" &&
							questInstance.getAreaQuestRefId() != "1001010" ) {
						count ++;
					}
				}
			}
				
		}
		
		return count;
	}
	
	/// <summary>
	/// Counts yellow stars available: the same area and main-quest filter as getTotalYellowStar,
	/// but counting quests of any status.
	/// </summary>
	public int getAllYellowStar() {
		int count = 0;
		foreach( Area areaInstance in areaArray ) {
			
			if( areaInstance.getAreaType() != AreaType.kAreaTypeEvent ) { 
					foreach( AreaQuest questInstance in areaInstance.getQuestArray() ) {
						if( questInstance.getQuestType() == QuestType.kQuestTypeMain &&
							questInstance.getAreaQuestRefId() != "10001011" &&
							questInstance.getAreaQuestRefId() != "1001010" ) {

							count ++;
						}
					} 
			}
			
		}
		
		return count;
	}

	/// <summary>
	/// Counts claimed sub quests across all areas; unlike the yellow-star counters, event areas are
	/// not skipped and no ref ids are excluded.
	/// </summary>
	public int getTotalBlueStar() {
		int count = 0;
		foreach( Area areaInstance in areaArray ) {
			
			
			foreach( AreaQuest questInstance in areaInstance.getQuestArray() ) {
				if( questInstance.getQuestType() == QuestType.kQuestTypeSub &&
					questInstance.getQuestStatus() == QuestStatus.kQuestStatusClaim) {
					count ++;
				}
			}
			
			
		}
		
		return count;
	}
	
	/// <summary>
	/// Counts every sub quest in every area regardless of status; getTotalBlueStar counts a subset
	/// of these, so it never exceeds this total.
	/// </summary>
	public int getAllBlueStar() {
		int count = 0;
		foreach( Area areaInstance in areaArray ) {
			
			
			foreach( AreaQuest questInstance in areaInstance.getQuestArray() ) {
				if( questInstance.getQuestType() == QuestType.kQuestTypeSub ) {
					count ++;
				}
			}

			
		}
		
		return count;
	}
	
	/// <summary>
	/// Counts distinct regions among areas that are not locked, using the same ref id / 1000 rule
	/// as getAreaByRegion. Example: unlocked ref ids 1001, 1002 and 2001 plus a locked 3001 give
	/// regions 1, 1 and 2, so the result is 2. A locked area's ref id is never parsed, but every
	/// unlocked one must be numeric.
	/// </summary>
	public int getRegionCount() {
		List<int> regionArray = new List<int>();
		int regionNum = 0;
		
		foreach( Area areaInstance in areaArray ) {
			if( areaInstance.getAreaStatus() != AreaStatus.kAreaStatusLocked ) {
				bool hasRegion = false;
				regionNum = int.Parse( areaInstance.getAreaRefId() ) / 1000;;
				
				// Linear membership check keeps regionArray free of duplicates, so its Count is
				// the number of distinct regions.
				foreach( int regionId in regionArray ) {
					if( regionId == regionNum ) {
						hasRegion = true;
						break;
					}
				}
				
				if( !hasRegion ) {						
					regionArray.Add( regionNum );
				}
			}
		}
		
		return regionArray.Count;
	}

	/// <summary>
	/// Empties the creature table before a reload; addCreature does not replace entries with the
	/// same ref id.
	/// </summary>
	public void clearCreature() {
		creatureArray.Clear();
	}

	/// <summary>
	/// Appends a Creature built from the raw fields in constructor order; no check for an existing
	/// ref id is made.
	/// </summary>
	public void addCreature( string aCreatureId, 
							 string aCreatureRefId, 
							 string aCreatureName,
		 				 	 int aZelDropMin, 
		 				 	 int aZelDropMax,
		 				 	 int aCreatureHp, 
							 string aAnimName, 
							 float aAnimScale, 
							 int aAnimHeight, 
							 int aSkillInterval, 
							 string aSkillWeight, 
							 GemType aGemType, 
							 CreatureType aCreatureType) {

		creatureArray.Add( new Creature( aCreatureId, 
										 aCreatureRefId, 
										 aCreatureName,
										 aZelDropMin,
										 aZelDropMax,
										 aCreatureHp, 
										 aAnimName, 
										 aAnimScale, 
										 aAnimHeight, 
										 aSkillInterval, 
										 aSkillWeight, 
										 aGemType, 
										 aCreatureType ) );
	}

	/// <summary>
	/// Returns the live list; changes made through it are seen by every later lookup.
	/// </summary>
	public List<Creature> getCreatureArray() {
		return creatureArray;
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a new blank Creature with kGemTypeBlank
	/// and kCreatureTypeBlank.
	/// </summary>
	public Creature getCreature( int aIndex ) {
		if( aIndex < creatureArray.Count ) {
			return creatureArray[aIndex];
		}

		return new Creature( string.Empty, 
							 string.Empty, 
							 string.Empty,
						 	 0,
						 	 0,
						 	 0, 
					  	 	 string.Empty, 
						 	 0.0f, 
						 	 0, 
						 	 0, 
						 	 string.Empty, 
						 	 GemType.kGemTypeBlank, 
						 	 CreatureType.kCreatureTypeBlank ); // defaults
	}

	/// <summary>
	/// First creature whose ref id matches exactly, else a new blank Creature that is not stored.
	/// </summary>
	public Creature getCreatureByRefId( string aRefId ) {
		foreach( Creature creatureInstance in creatureArray ) {
			if( creatureInstance.getCreatureRefId() == aRefId ) {
				return creatureInstance;
			}
		}

		return new Creature( string.Empty, 
							 string.Empty, 
							 string.Empty,
						 	 0,
						 	 0,
						 	 0, 
					  	 	 string.Empty, 
						 	 0.0f, 
						 	 0, 
						 	 0, 
						 	 string.Empty, 
						 	 GemType.kGemTypeBlank, 
						 	 CreatureType.kCreatureTypeBlank ); // defaults
	}

	/// <summary>
	/// Empties the material table before a reload.
	/// </summary>
	public void clearMaterial() {
		materialArray.Clear();
	}

	/// <summary>
	/// Appends a SpiritMaterial; any quantity the material tracks is changed afterwards only
	/// through the increase and decrease methods below.
	/// </summary>
	public void addMaterial( string aMaterialId, 
							 string aMaterialRefId, 
							 string aMaterialName, 
							 string aMaterialImage,
							 string aMaterialDescription, 
							 GemType aGemType, 
							 MaterialType aMaterialType) {

		materialArray.Add( new SpiritMaterial( aMaterialId, 
											   aMaterialRefId, 
											   aMaterialName, 
											   aMaterialImage, 
											   aMaterialDescription, 
											   aGemType, 
											   aMaterialType ) );
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<SpiritMaterial> getMaterialArray() {
		return materialArray;
	}

	/// <summary>
	/// Returns a new list of the materials with the given gem type, in table order; the list is new
	/// but its elements are the stored materials, and an unmatched type gives an empty list.
	/// </summary>
	public List<SpiritMaterial> getMaterialByGemType( GemType aType ) {
		List<SpiritMaterial> materialArrayByGemType = new List<SpiritMaterial>();
		
		foreach( SpiritMaterial materialInstance in materialArray ) {
			if( materialInstance.getGemType() == aType ) {
				materialArrayByGemType.Add( materialInstance );
			}
		}
		
		return materialArrayByGemType;		
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a new blank SpiritMaterial.
	/// </summary>
	public SpiritMaterial getMaterial( int aIndex ) {
		if( aIndex < materialArray.Count ) {
			return materialArray[aIndex];
		}

		return new SpiritMaterial( string.Empty, 
								   string.Empty, 
								   string.Empty, 
								   string.Empty, 
								   string.Empty,
								   GemType.kGemTypeBlank, 
								   MaterialType.kMaterialTypeBlank ); // defaults
	}

	/// <summary>
	/// First material whose ref id matches, else a new blank SpiritMaterial.
	/// </summary>
	public SpiritMaterial getMaterialByRefId( string aRefId ) {
		foreach( SpiritMaterial materialInstance in materialArray ) {
			if( materialInstance.getMaterialRefId() == aRefId ) {
				return materialInstance;
			}
		}

		return new SpiritMaterial( string.Empty, 
								   string.Empty, 
								   string.Empty, 
								   string.Empty, 
								   string.Empty,
								   GemType.kGemTypeBlank, 
								   MaterialType.kMaterialTypeBlank ); // defaults
	}

	/// <summary>
	/// Calls decreaseQuantity on the first material whose ref id matches and then stops; an unknown
	/// ref id changes nothing and reports nothing. No bound on the quantity is checked here.
	/// </summary>
	public void decreaseMaterialQuantityByRefId( string aRefId ) {
		foreach( SpiritMaterial materialInstance in materialArray ) {
			if( materialInstance.getMaterialRefId() == aRefId ) {
				materialInstance.decreaseQuantity();
				break;
			}
		}
	}

	/// <summary>
	/// Adds aQuantity to the first matching material only; the amount is passed on unchecked, and
	/// an unknown ref id is ignored.
	/// </summary>
	public void increaseMaterialQuantityByRefId( string aRefId, int aQuantity ) {
		foreach( SpiritMaterial materialInstance in materialArray ) {
			if( materialInstance.getMaterialRefId() == aRefId ) {
				materialInstance.increaseQuantity( aQuantity );
				break;
			}
		}
	}

	/// <summary>
	/// Empties the power-up table before a reload.
	/// </summary>
	public void clearPowerUp() {
		powerUpArray.Clear();
	}

	/// <summary>
	/// Appends a PowerUp built from the raw fields; duplicates are kept.
	/// </summary>
	public void addPowerUp( string aPowerUpId, 
						 	string aPowerUpRefId, 
						 	string aPowerUpName, 
						 	string aPowerUpDescription,
						 	string aPowerUpImage,
						 	int aCost, 
						 	int aCooldown,
						 	float aEffect,
							CostType aCostType,
							PowerUpType aPowerUpType ) {

		powerUpArray.Add( new PowerUp( aPowerUpId, 
									   aPowerUpRefId, 
									   aPowerUpName, 
									   aPowerUpDescription, 
									   aPowerUpImage, 
									   aCost, 
									   aCooldown, 
									   aEffect, 
									   aCostType, 
									   aPowerUpType ) );
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<PowerUp> getPowerUpArray() {
		return powerUpArray;
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a new blank PowerUp with kCostTypeBlank
	/// and kPowerUpTypeBlank.
	/// </summary>
	public PowerUp getPowerUp( int aIndex ) {
		if( aIndex < powerUpArray.Count ) {
			return powerUpArray[aIndex];
		}

		return new PowerUp( string.Empty, 
							string.Empty, 
							string.Empty, 
							string.Empty, 
							string.Empty,
						 	0, 
						 	0,
						 	0.0f, 
						 	CostType.kCostTypeBlank, 
						 	PowerUpType.kPowerUpTypeBlank ); // defaults
	}

	/// <summary>
	/// First power-up whose ref id matches, else a new blank PowerUp.
	/// </summary>
	public PowerUp getPowerUpByRefId( string aRefId ) {
		foreach( PowerUp powerUpInstance in powerUpArray ) {
			if( powerUpInstance.getPowerUpRefId() == aRefId ) {
				return powerUpInstance;
			}
		}

		return new PowerUp( string.Empty, 
							string.Empty, 
							string.Empty, 
							string.Empty, 
							string.Empty,
						 	0, 
						 	0,
						 	0.0f, 
						 	CostType.kCostTypeBlank, 
						 	PowerUpType.kPowerUpTypeBlank ); // defaults
	}

	/// <summary>
	/// Empties the mall item table before a reload.
	/// </summary>
	public void clearItem() {
		itemArray.Clear();
	}

	/// <summary>
	/// Appends a MallItem; price and discount arrive as strings while the shard and zel prices are
	/// ints, and each identifier string is kept for the identifier lookups below.
	/// </summary>
	public void addItem( string aMallItemId, 
						 string aMallItemRefId, 
						 string aMallItemType, 
						 string aMallItemName, 
						 string aMallItemImage, 
						 string aCurrency, 
						 string aPrice, 
						 string aPriceDiscount, 
						 int aPriceShard, 
						 int aPriceZel, 
						 string aAppleIdentifier, 
						 string aAndroidIdentifier, 
						 string aMozatIdentifier, 
						 string aPlayphoneIdentifier,
						 int aQuantity,
						 int aBonusQuantity,
						 int aDisplayOrder ) {
		itemArray.Add( new MallItem( aMallItemId, 
									 aMallItemRefId, 
									 aMallItemType, 
									 aMallItemName, 
									 aMallItemImage, 
									 aCurrency, 
									 aPrice, 
									 aPriceDiscount, 
									 aPriceShard, 
									 aPriceZel, 
									 aAppleIdentifier, 
									 aAndroidIdentifier, 
									 aMozatIdentifier, 
									 aPlayphoneIdentifier,
									 aQuantity,
									 aBonusQuantity,
									 aDisplayOrder ) );
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<MallItem> getItemArray() {
		return itemArray;
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a new blank MallItem.
	/// </summary>
	public MallItem getItem( int aIndex ) {
		if( aIndex < itemArray.Count ) {
			return itemArray[aIndex];
		}

		return new MallItem( string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 0,
							 0,
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty,
							 0,
							 0,
							 0); // defaults
	}

	/// <summary>
	/// First item whose ref id matches, else a new blank MallItem.
	/// </summary>
	public MallItem getItemByRefId( string aRefId ) {
		foreach( MallItem itemInstance in itemArray ) {
			if( itemInstance.getMallItemRefId() == aRefId ) {
				return itemInstance;
			}
		}

		return new MallItem( string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 0,
							 0,
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty,
							 0,
							 0,
							 0 ); // defaults
	}
	
	/// <summary>
	/// Despite the parameter name, this compares the argument with each item's identifier from the
	/// getter used below, not with its ref id; it returns the first match or a new blank MallItem.
	/// </summary>
	public MallItem getItemByPlayPhoneId( string aRefId ) {
		foreach( MallItem itemInstance in itemArray ) {
			if( itemInstance.getPlayphoneIdentifier() == aRefId ) {
				return itemInstance;
			}
		}

		return new MallItem( string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 0,
							 0,
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty,
							 0,
							 0,
							 0 ); // defaults
	}

	/// <summary>
	/// Filters by an exact item type string in table order; the result is a new list, empty when no
	/// item has that type.
	/// </summary>
	public List<MallItem> getItemByItemType( string itemType ) {
		List<MallItem> itemArrayByType = new List<MallItem>();
		
		foreach( MallItem itemInstance in itemArray ) {
			if( itemInstance.getMallItemType() == itemType  ) {
				itemArrayByType.Add( itemInstance );
			}
		}
		
		return itemArrayByType;
	}
	
	/// <summary>
	/// Same first-match search as the identifier lookup above, over the other identifier field; a
	/// miss gives a new blank MallItem.
	/// </summary>
	public MallItem getItemByMozatIdentifier( string mozatIdentifier ) {
		foreach( MallItem itemInstance in itemArray ) {
			if( itemInstance.getMozatIdentifier() == mozatIdentifier ) {
				return itemInstance;
			}
		}

		return new MallItem( string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 0,
							 0,
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty,
							 0,
							 0,
							 0 ); // defaults
	}

	/// <summary>
	/// Empties the mystery box table before a reload.
	/// </summary>
	public void clearBox() {
		boxArray.Clear();
	}

	/// <summary>
	/// Appends one box entry, pairing a box ref id with a reward ref id, a quantity range and a
	/// probability; nothing here checks that min is at most max.
	/// </summary>
	public void addBox( string aMysteryBoxId, 
						string aMysteryBoxRefId, 
						string aRewardRefId,
						string aRewardName,
						int aMinQuantity,
						int aMaxQuantity,
						int aProbability,
						MysteryType aMysteryType ) {

		boxArray.Add( new MysteryBoxRef( aMysteryBoxId, 
										 aMysteryBoxRefId, 
										 aRewardRefId, 
										 aRewardName,
										 aMinQuantity,
										 aMaxQuantity, 
										 aProbability,
										 aMysteryType ) );
	}
	
	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<MysteryBoxRef> getBoxArray() {
		return boxArray;
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a new blank entry with
	/// kMysteryTypeBlank.
	/// </summary>
	public MysteryBoxRef getBox( int aIndex ) {
		if( aIndex < boxArray.Count ) {
			return boxArray[aIndex];
		}

		return new MysteryBoxRef( string.Empty, 
								  string.Empty, 
								  string.Empty, 
								  string.Empty,
								  0,
								  0,
								  0,
								  MysteryType.kMysteryTypeBlank); // defaults
	}

	/// <summary>
	/// Returns only the first entry with a matching box ref id, even if later entries share it.
	/// </summary>
	public MysteryBoxRef getBoxByRefId( string aRefId ) {
		foreach( MysteryBoxRef boxInstance in boxArray ) {
			if( boxInstance.getMysteryBoxRefId() == aRefId ) {
				return boxInstance;
			}
		}

		return new MysteryBoxRef( string.Empty, 
								  string.Empty, 
								  string.Empty, 
								  string.Empty,
								  0,
								  0,
								  0,
								  MysteryType.kMysteryTypeBlank ); // defaults
	}
	
	/// <summary>
	/// Collects every entry of the given mystery type in table order into a new list; an unmatched
	/// type gives an empty list.
	/// </summary>
	public List<MysteryBoxRef> getBoxByType( MysteryType aType ) {
		List<MysteryBoxRef> boxArrayByType = new List<MysteryBoxRef> ();
		
		foreach( MysteryBoxRef boxInstance in boxArray ) {
			if( boxInstance.getMysteryType() == aType ) {
				boxArrayByType.Add( boxInstance );
			}
		}
		
		return boxArrayByType;
	}

	/// <summary>
	/// Empties the spirit table before a reload.
	/// </summary>
	public void clearSpirit() {
		spiritArray.Clear();
	}

	/// <summary>
	/// Appends a Spirit; the b- and g-prefixed pairs are passed through in the same order the
	/// Spirit constructor receives them.
	/// </summary>
	public void addSpirit( string aSpiritId, 
						   string aSpiritRefId, 
						   string aName, 
						   string aSkillName, 
						   string aSkillDescription, 
						   string aBackgroundStory,
						   string aMaterialRefId, 
						   string aAreaRefId,
						   string aSpiritParticles, 
						   string aSpiritImage, 
						   string aSpiritSound, 
						   int aMaxLevel,
						   float bSkillDamage, 
						   float gSkillDamage, 
						   float bSkillPercentage,
						   float gSkillPercentage,
						   float bEffectDuration,
						   float gEffectDuration,
						   int bRadius,
						   int gRadius,
						   float bEnemyHit, 
						   float gEnemyHit,
						   int aTargetLocation,
						   float aChargeMax,
						   float aChargeGrowth,
						   int aDisplayOrder,
						   SpiritProjectileType aProjectileType,
						   SpiritDamageType aDamageType,
						   GemType aGemType, 
						   SpiritType aType ) {

		spiritArray.Add( new Spirit( aSpiritId, 
									 aSpiritRefId, 
									 aName, 
									 aSkillName, 
									 aSkillDescription,
									 aBackgroundStory, 
									 aMaterialRefId, 
									 aAreaRefId, 
									 aSpiritParticles, 
									 aSpiritImage, 
									 aSpiritSound, 
									 aMaxLevel, 
									 bSkillDamage, 
									 gSkillDamage, 
									 bSkillPercentage,
									 gSkillPercentage,
									 bEffectDuration,
									 gEffectDuration,
									 bRadius,
									 gRadius,
						   			 bEnemyHit,
									 gEnemyHit, 
									 aTargetLocation,
									 aChargeMax,
									 aChargeGrowth,
									 aDisplayOrder,
									 aProjectileType,
									 aDamageType,
									 aGemType, 
									 aType ) );
	}

	/// <summary>
	/// Returns the live list; its order is the one sortSpirit leaves, and changeSpirit's index
	/// refers to it.
	/// </summary>
	public List<Spirit> getSpiritArray() {
		return spiritArray;
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a new blank Spirit with blank enums.
	/// </summary>
	public Spirit getSpirit( int aIndex ) {
		if( aIndex < spiritArray.Count ) {
			return spiritArray[aIndex];
		}

		return new Spirit( string.Empty, 
						   string.Empty, 
						   string.Empty, 
						   string.Empty, 
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   0, 
						   0.0f, 
						   0.0f,
						   0.0f,
						   0.0f,
						   0.0f,
						   0.0f,
						   0,
						   0,
						   0.0f, 
						   0.0f,
						   0,
						   0,
						   0,
						   0,
						   SpiritProjectileType.kSpiritProjectileTypeBlank,
						   SpiritDamageType.kSpiritDamageTypeBlank,
						   GemType.kGemTypeBlank, 
						   SpiritType.kSpiritTypeBlank ); // defaults
	}

	/// <summary>
	/// First spirit whose ref id matches, else a new blank Spirit that is not stored.
	/// </summary>
	public Spirit getSpiritByRefId( string aRefId ) {
		foreach( Spirit spiritInstance in spiritArray ) {
			if( spiritInstance.getSpiritRefId() == aRefId ) {
				return spiritInstance;
			}
		}

		return new Spirit( string.Empty, 
						   string.Empty, 
						   string.Empty, 
						   string.Empty, 
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   string.Empty,
						   0, 
						   0.0f, 
						   0.0f,
						   0.0f,
						   0.0f,
						   0.0f,
						   0.0f,
						   0,
						   0,
						   0.0f, 
						   0.0f,
						   0,
						   0,
						   0,
						   0,
						   SpiritProjectileType.kSpiritProjectileTypeBlank,
						   SpiritDamageType.kSpiritDamageTypeBlank,
						   GemType.kGemTypeBlank, 
						   SpiritType.kSpiritTypeBlank ); // defaults
	}

	/// <summary>
	/// Returns the position, within the whole spirit list, of the first spirit with the given gem
	/// type; this is the kind of index changeSpirit expects. When no spirit has that type it
	/// returns 0, the same as a match at the head of the list.
	/// </summary>
	public int getSpiritFirstElementIndex( GemType aType ) {
		int index = 0;

		foreach( Spirit spiritInstance in spiritArray ) {
			if( spiritInstance.getGemType() == aType ) {
				return index;
			}
			
			index ++;
		}

		return 0;
	}

	/// <summary>
	/// Equips the spirit of type aType at overall list position aIndex and unequips every other
	/// spirit of that type; spirits of other gem types are left untouched. With [red, red, green,
	/// green], changeSpirit(2, green) equips the first green and unequips the second. If aIndex
	/// points at a spirit of another type, every spirit of aType ends up unequipped.
	/// </summary>
	public void changeSpirit( int aIndex, GemType aType ) {		
		int index = 0;

		foreach( Spirit spiritInstance in spiritArray ) {
			if( spiritInstance.getGemType() == aType ) {
				if( index == aIndex ) { 
					spiritInstance.setEquipStatus( EquipStatus.kEquipStatusEquip );
				} else { 
					spiritInstance.setEquipStatus( EquipStatus.kEquipStatusUnequip );
				}
			}

			// Incremented for every spirit, matching or not, so aIndex is a full-list position
			// rather than a position among spirits of aType.
			index ++;
		}
	}

	/// <summary>
	/// Rebuilds spiritArray as red, then green, then blue, then yellow, each group ordered by the
	/// CommonAPI comparison, so each gem type's spirits sit in one run.
	/// </summary>
	public void sortSpirit() {
		List<Spirit> redSpirit = new List<Spirit>();
		List<Spirit> greenSpirit = new List<Spirit>();
		List<Spirit> blueSpirit = new List<Spirit>();
		List<Spirit> yellowSpirit = new List<Spirit>();
		
		// separate spirit by gem type
		foreach( Spirit spiritInstance in spiritArray ) {
			switch( spiritInstance.getGemType() ) {
			case GemType.kGemTypeRed:
				redSpirit.Add( spiritInstance );
				break;
			case GemType.kGemTypeGreen:
				greenSpirit.Add( spiritInstance );
				break;
			case GemType.kGemTypeBlue:
				blueSpirit.Add( spiritInstance );
				break;
			case GemType.kGemTypeYellow:
				yellowSpirit.Add( spiritInstance );
				break;
			// A spirit with any other gem type goes into no group and so is not re-added after the
			// Clear below.
			default:
				break;
			}
		}
		
		// List.Sort is not stable, so spirits that compare equal may change places.
		redSpirit.Sort( CommonAPI.sortSpiritByOrder );
		greenSpirit.Sort(  CommonAPI.sortSpiritByOrder );
		blueSpirit.Sort(  CommonAPI.sortSpiritByOrder );
		yellowSpirit.Sort( CommonAPI.sortSpiritByOrder );
		
		// The shared list is cleared and refilled in place, so references handed out by
		// getSpiritArray see the new order.
		spiritArray.Clear();
		
		spiritArray.AddRange( redSpirit );
		spiritArray.AddRange( greenSpirit );
		spiritArray.AddRange( blueSpirit );
		spiritArray.AddRange( yellowSpirit );
	}

	/// <summary>
	/// Empties the suit table before a reload.
	/// </summary>
	public void clearSuit() {
		suitArray.Clear();
	}

	/// <summary>
	/// Appends a Suit built from the raw fields; duplicates are kept.
	/// </summary>
	public void addSuit( string aId, 
						 string aRefId, 
						 string aName, 
						 string aDesc, 
						 int aMaxLevel, 
						 int aBaseUpgrade, 
						 int aIncrement, 
						 float aPower, 
						 int aCost, 
						 int aDisplayOrder, 
						 bool aIsPurchasable, 
						 CostType aCostType,
						 RarityType aRarityType,
						 SuitType aSuitType ) {
		suitArray.Add( new Suit( aId, 
								 aRefId, 
								 aName, 
								 aDesc, 
								 aMaxLevel, 
								 aBaseUpgrade, 
								 aIncrement, 
								 aPower, 
								 aCost, 
								 aDisplayOrder, 
								 aIsPurchasable, 
								 aCostType,
								 aRarityType,
								 aSuitType ) );
	}

	/// <summary>
	/// Returns the live list; its order is the one sortSuit leaves, and changeSuit's index refers
	/// to it.
	/// </summary>
	public List<Suit> getSuitArray() {
		return suitArray;
	}

	/// <summary>
	/// Non-negative index required; the fallback uses kRarityTypeNormal and kSuitTypeDefault rather
	/// than blank values for those two enums.
	/// </summary>
	public Suit getSuit( int aIndex ) {
		if( aIndex < suitArray.Count ) {
			return suitArray[ aIndex ];
		}

		return new Suit( string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 0, 
						 0, 
						 0, 
						 0.0f, 
						 0, 
						 0, 
						 false, 
						 CostType.kCostTypeBlank,
						 RarityType.kRarityTypeNormal,
						 SuitType.kSuitTypeDefault ); // defaults
	}

	/// <summary>
	/// First suit whose ref id matches, else a new default Suit that is not stored.
	/// </summary>
	public Suit getSuitByRefId( string aRefId ) {
		foreach( Suit suitInstance in suitArray ) {
			if( suitInstance.getSuitRefId() == aRefId ) {
				return suitInstance;
			}
		}

		return new Suit( string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 string.Empty, 
						 0, 
						 0, 
						 0, 
						 0.0f, 
						 0, 
						 0, 
						 false, 
						 CostType.kCostTypeBlank,
						 RarityType.kRarityTypeNormal,
						 SuitType.kSuitTypeDefault ); // defaults
	}

	/// <summary>
	/// Equips the suit at list position aIndex and unequips all others, so at most one suit is
	/// equipped; an index outside the list leaves every suit unequipped. The index refers to the
	/// current order, which sortSuit changes.
	/// </summary>
	public void changeSuit( int aIndex ) {		
		int index = 0;

		foreach( Suit suitInstance in suitArray ) {
			if( index == aIndex ) { 
				suitInstance.setEquipStatus( EquipStatus.kEquipStatusEquip );
			} else { 
				suitInstance.setEquipStatus( EquipStatus.kEquipStatusUnequip );
			}

			index ++;
		}
	}

	/// <summary>
	/// Reorders suits into equipped, then owned, then the rest, each group sorted by the CommonAPI
	/// comparison; after changeSuit with a valid index, the equipped suit moves to position 0.
	/// </summary>
	public void sortSuit() {
		List<Suit> equipSuit = new List<Suit>();
		List<Suit> ownedSuit = new List<Suit>();
		List<Suit> lockedSuit = new List<Suit>();
		
		// separate suit into equipped, owned and locked
		foreach( Suit suitInstance in suitArray ) {
			// Equip status is tested before ownership, so an equipped suit is placed first whether
			// or not it is flagged owned.
			if( suitInstance.getEquipStatus() == EquipStatus.kEquipStatusEquip ) { 
				equipSuit.Add( suitInstance );
			} else if( suitInstance.getIsOwned() ) {
				ownedSuit.Add( suitInstance );
			} else {
				lockedSuit.Add( suitInstance );
			}
		}
		
		equipSuit.Sort( CommonAPI.sortSuitByOrder );
		ownedSuit.Sort(  CommonAPI.sortSuitByOrder );
		lockedSuit.Sort( CommonAPI.sortSuitByOrder );
		
		suitArray.Clear();
		
		suitArray.AddRange( equipSuit );
		suitArray.AddRange( ownedSuit );
		suitArray.AddRange( lockedSuit );
	}

	/// <summary>
	/// Empties the mount table before a reload.
	/// </summary>
	public void clearMount() {
		mountArray.Clear();
	}

	/// <summary>
	/// Appends a Mount built from the raw fields; duplicates are kept.
	/// </summary>
	public void addMount( string aMountId, 
						  string aMountRefId, 
						  string aMountName, 
						  string aSkillName, 
						  int aMinAttack, 
						  int aMaxAttack, 
						  int aAttackSpeed, 
						  int aCost, 
						  int aDisplayOrder, 
						  bool aIsPurchasable, 
						  CostType aCostType,
						  MountSkillType aMountSkillType,
						  RarityType aRarityType,
						  MountType aMountType) {
		mountArray.Add( new Mount( aMountId, 
								   aMountRefId, 
								   aMountName, 
								   aSkillName, 
								   aMinAttack, 
								   aMaxAttack, 
								   aAttackSpeed, 
								   aCost, 
								   aDisplayOrder, 
								   aIsPurchasable,
								   aCostType,
								   aMountSkillType,
								   aRarityType,
								   aMountType ) );
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<Mount> getMountArray() {
		return mountArray;
	}

	/// <summary>
	/// Non-negative index required; the fallback uses kMountSkillTypeNormal, kRarityTypeNormal and
	/// kMountTypeDefault.
	/// </summary>
	public Mount getMount( int aIndex ) {
		if( aIndex < mountArray.Count ) {
			return mountArray[ aIndex ];
		}

		return new Mount( string.Empty, 
						  string.Empty, 
						  string.Empty, 
						  string.Empty, 
						  0, 
						  0, 
						  0, 
						  0, 
						  0, 
						  false, 
						  CostType.kCostTypeBlank,
						  MountSkillType.kMountSkillTypeNormal,
						  RarityType.kRarityTypeNormal,
						  MountType.kMountTypeDefault ); // defaults
	}

	/// <summary>
	/// First mount whose ref id matches, else a new default Mount.
	/// </summary>
	public Mount getMountByRefId( string aRefId ) {
		foreach( Mount mountInstance in mountArray ) {
			if( mountInstance.getMountRefId() == aRefId ) {
				return mountInstance;
			}
		}

		return new Mount( string.Empty, 
						  string.Empty, 
						  string.Empty, 
						  string.Empty, 
						  0, 
						  0, 
						  0, 
						  0, 
						  0, 
						  false,
						  CostType.kCostTypeBlank,
						  MountSkillType.kMountSkillTypeNormal,
						  RarityType.kRarityTypeNormal,
						  MountType.kMountTypeDefault ); // defaults
	}

	/// <summary>
	/// Same single-equip rule as changeSuit: position aIndex is equipped, every other mount
	/// unequipped, and an out-of-range index unequips all.
	/// </summary>
	public void changeMount( int aIndex ) {		
		int index = 0;

		foreach( Mount mountInstance in mountArray ) {
			if( index == aIndex ) { 
				mountInstance.setEquipStatus( EquipStatus.kEquipStatusEquip );
			} else { 
				mountInstance.setEquipStatus( EquipStatus.kEquipStatusUnequip );
			}

			index ++;
		}
	}

	/// <summary>
	/// Same equipped, owned, rest grouping as sortSuit, with each group ordered by the CommonAPI
	/// mount comparison.
	/// </summary>
	public void sortMount() {
		List<Mount> equipMount = new List<Mount>();
		List<Mount> ownedMount = new List<Mount>();
		List<Mount> lockedMount = new List<Mount>();
		
		// separate mount into equipped, owned and locked
		foreach( Mount mountInstance in mountArray ) {
			if( mountInstance.getEquipStatus() == EquipStatus.kEquipStatusEquip ) { 
				equipMount.Add( mountInstance );
			} else if( mountInstance.getIsOwned() ) {
				ownedMount.Add( mountInstance );
			} else {
				lockedMount.Add( mountInstance );
			}
		}
		
		equipMount.Sort( CommonAPI.sortMountByOrder );
		ownedMount.Sort(  CommonAPI.sortMountByOrder );
		lockedMount.Sort( CommonAPI.sortMountByOrder );
		
		mountArray.Clear();
		
		mountArray.AddRange( equipMount );
		mountArray.AddRange( ownedMount );
		mountArray.AddRange( lockedMount );
	}

	/// <summary>
	/// Empties the pet table before a reload.
	/// </summary>
	public void clearPet() {
		petArray.Clear();
	}

	/// <summary>
	/// Appends a Pet built from the raw fields; duplicates are kept.
	/// </summary>
	public void addPet( string aPetId, 
						string aPetRefId, 
						string aPetName,
						string aSkillName,
						string aPetAnimation,
						int aSkillLevel,
						float aSkillMultiplier,
						int aBoostQuantity, 
						int aGemCount, 
						int aCost, 
						int aDisplayOrder, 
						bool aIsPurchasable, 
						CostType aCostType,
						PetSkillType aPetSkillType,
						RarityType aRarityType,
						PetType aPetType ) {
		petArray.Add( new Pet( aPetId, 
							   aPetRefId, 
							   aPetName, 
							   aSkillName, 
							   aPetAnimation, 
							   aSkillLevel, 
							   aSkillMultiplier, 
							   aBoostQuantity, 
							   aGemCount, 
							   aCost, 
							   aDisplayOrder, 
							   aIsPurchasable,
							   aCostType,
							   aPetSkillType,
							   aRarityType,
						 	   aPetType ) );
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<Pet> getPetArray() {
		return petArray;
	}

	/// <summary>
	/// Non-negative index required; the fallback uses blank pet and skill types with
	/// kRarityTypeNormal.
	/// </summary>
	public Pet getPet( int aIndex ) {
		if( aIndex < petArray.Count ) {
			return petArray[ aIndex ];
		}
		
		return new Pet( string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						0, 
						0.0f, 
						0, 
						0, 
						0, 
						0, 
						false, 
						CostType.kCostTypeBlank,
						PetSkillType.kPetSkillTypeBlank,
						RarityType.kRarityTypeNormal,
						PetType.kPetTypeBlank ); // defaults
	}

	/// <summary>
	/// First pet whose ref id matches, else a new blank Pet.
	/// </summary>
	public Pet getPetByRefId( string aRefId ) {
		foreach( Pet petInstance in petArray ) {
			if( petInstance.getPetRefId() == aRefId ) {
				return petInstance;
			}
		}

		return new Pet( string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						string.Empty, 
						0, 
						0.0f, 
						0, 
						0, 
						0, 
						0, 
						false,
						CostType.kCostTypeBlank,
						PetSkillType.kPetSkillTypeBlank,
						RarityType.kRarityTypeNormal,
						PetType.kPetTypeBlank ); // defaults
	}

	/// <summary>
	/// Same single-equip rule as changeSuit, applied to the current pet order.
	/// </summary>
	public void changePet( int aIndex ) {		
		int index = 0;

		foreach( Pet petInstance in petArray ) {
			if( index == aIndex ) { 
				petInstance.setEquipStatus( EquipStatus.kEquipStatusEquip );
			} else { 
				petInstance.setEquipStatus( EquipStatus.kEquipStatusUnequip );
			}

			index ++;
		}
	}

	/// <summary>
	/// Same equipped, owned, rest grouping as sortSuit, with each group ordered by the CommonAPI
	/// pet comparison.
	/// </summary>
	public void sortPet() {
		List<Pet> equipPet = new List<Pet>();
		List<Pet> ownedPet = new List<Pet>();
		List<Pet> lockedPet = new List<Pet>();
		
		// separate pet into equipped, owned and locked
		foreach( Pet petInstance in petArray ) {
			if( petInstance.getEquipStatus() == EquipStatus.kEquipStatusEquip ) { 
				equipPet.Add( petInstance );
			} else if( petInstance.getIsOwned() ) {
				ownedPet.Add( petInstance );
			} else {
				lockedPet.Add( petInstance );
			}
		}
		
		equipPet.Sort( CommonAPI.sortPetByOrder );
		ownedPet.Sort(  CommonAPI.sortPetByOrder );
		lockedPet.Sort( CommonAPI.sortPetByOrder );
		
		petArray.Clear();
		
		petArray.AddRange( equipPet );
		petArray.AddRange( ownedPet );
		petArray.AddRange( lockedPet );
	}

	/// <summary>
	/// Empties the dialogue table before a reload.
	/// </summary>
	public void clearDialogue() {
		dialogueArray.Clear();
	}

	/// <summary>
	/// Appends one dialogue line; lines are grouped only by their set id, and the table is not
	/// re-sorted on add.
	/// </summary>
	public void addDialogue( string aDialogueId, 
							 string aDialogueRefId, 
							 string aDialogueSetId,
							 string aDialogue, 
							 string aSpeakerName, 
							 string aImageName, 
							 string aEffect, 
							 float aX, 
							 float aY,
							 float aWidth,
							 float aHeight,
							 int aFlip,
							 int aDisplayOrder,
							 PositionType aPositionType ) {
		dialogueArray.Add( new Dialogue( aDialogueId, 
										 aDialogueRefId, 
										 aDialogueSetId,
										 aDialogue, 
										 aSpeakerName, 
										 aImageName, 
										 aEffect, 
										 aX, 
										 aY,
										 aWidth,
										 aHeight,
										 aFlip,
										 aDisplayOrder,
										 aPositionType ) );
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<Dialogue> getDialogueArray() {
		return dialogueArray;
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a new blank Dialogue with
	/// kPositionTypeBlank.
	/// </summary>
	public Dialogue getDialogue( int aIndex ) {
		if( aIndex < dialogueArray.Count ) {
			return dialogueArray[ aIndex ];
		}
		
		return new Dialogue( string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 0, 
							 0,
							 0,
							 0,
							 0,
							 0,
							 PositionType.kPositionTypeBlank ); // defaults
	}

	/// <summary>
	/// First line whose ref id matches, else a new blank Dialogue.
	/// </summary>
	public Dialogue getDialogueByRefId( string aRefId ) {
		foreach( Dialogue dialogueInstance in dialogueArray ) {
			if( dialogueInstance.getDialogueRefId() == aRefId ) {
				return dialogueInstance;
			}
		}

		return new Dialogue( string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 string.Empty, 
							 0, 
							 0,
							 0,
							 0,
							 0,
							 0,
							 PositionType.kPositionTypeBlank ); // defaults
	}
	
	/// <summary>
	/// Returns the lines of one set in current table order; this method does not sort, so call
	/// sortDialogue first when the lines must follow the CommonAPI order.
	/// </summary>
	public List<Dialogue> getDialogueBySetId( string aSetId ) {
		List<Dialogue> dialogueArrayBySetId = new List<Dialogue>();
		
		foreach( Dialogue dialogueInstance in dialogueArray ) {
			if( dialogueInstance.getDialogueSetId() == aSetId  ) {
				dialogueArrayBySetId.Add( dialogueInstance );
			}
		}
		
		return dialogueArrayBySetId;
	}
	
	/// <summary>
	/// Sorts the whole dialogue table in place with the CommonAPI comparison; List.Sort is unstable
	/// for equal keys.
	/// </summary>
	public void sortDialogue() {
		dialogueArray.Sort(  CommonAPI.sortDialogueByOrder );
	}

	/// <summary>
	/// Empties the leaderboard before a new set of rows is loaded.
	/// </summary>
	public void clearLeaderBoard() {
		leaderboardArray.Clear();
	}

	/// <summary>
	/// Appends a row as given; row order is the order of the add calls, and nothing here sorts by
	/// rank or score.
	/// </summary>
	public void addLeaderBoard( string aPlayerId, 
								string aPlayerName, 
								string aFbPhoto,
								int aRank, 
								int aHighScore, 
								bool aIsPlayer, 
								bool aIsNewHighScore, 
								bool aIsNewRank ) {
		leaderboardArray.Add( new LeaderBoardPlayer( aPlayerId, 
													 aPlayerName, 
													 aFbPhoto,
													 aRank, 
													 aHighScore, 
													 aIsPlayer, 
													 aIsNewHighScore, 
													 aIsNewRank ) );
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<LeaderBoardPlayer> getLeaderBoardArray() {
		return leaderboardArray;
	}

	/// <summary>
	/// Non-negative index required; past the end it returns a blank row whose player flag is false.
	/// </summary>
	public LeaderBoardPlayer getLeaderBoard( int aIndex ) {
		if( aIndex < leaderboardArray.Count ) {
			return leaderboardArray[ aIndex ];
		}
		
		return new LeaderBoardPlayer( string.Empty, 
									  string.Empty, 
									  string.Empty,
									  0, 
									  0, 
									  false, 
									  false, 
									  false ); // defaults
	}

	/// <summary>
	/// Returns the position of the first row flagged as the player. With no such row the loop runs
	/// out and the result equals Count, for example 10 on a ten-row board, which getLeaderBoard
	/// then answers with a blank row.
	/// </summary>
	public int getLeaderBoardPlayerIndex() {
		int index = 0;

		foreach( LeaderBoardPlayer player in leaderboardArray ) {
			if( player.getIsPlayer() ) {
				break;
			}

			index ++;
		}

		return index;
	}

	/// <summary>
	/// Empties the level-up table; required before reloading, since addSpiritLevelUp throws on a
	/// repeated id.
	/// </summary>
	public void clearSpiritLevelUp() {
		levelUpArray.Clear();
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if the id is already present.
	/// </summary>
	public void addSpiritLevelUp( string aLevelUpId, 
								  int aQuantityRequired, 
								  int aZelRequired ) {
		levelUpArray.Add( aLevelUpId, 
						  new SpiritLevelUp( aLevelUpId, 
						  					 aQuantityRequired, 
						  					 aZelRequired ) );
	}

	/// <summary>
	/// Direct indexer: a missing ref id throws KeyNotFoundException rather than returning a blank.
	/// </summary>
	public SpiritLevelUp getSpiritLevelUp( string aRefId ) {
		return levelUpArray[aRefId];
	}
	
	/// <summary>
	/// Returns the live dictionary, not a copy.
	/// </summary>
	public Dictionary<string, SpiritLevelUp> getSpiritLevelUpArray() {
		return levelUpArray;
	}

	/// <summary>
	/// Same direct lookup as getSpiritLevelUp, so a missing key throws instead of giving zero.
	/// </summary>
	public int getSpiritLevelUpQuantityRequiredByRefId( string aRefId ) {
		return levelUpArray[aRefId].getQuantityRequired();
	}

	/// <summary>
	/// Same direct lookup as getSpiritLevelUp, so a missing key throws instead of giving zero.
	/// </summary>
	public int getSpiritLevelUpZelRequiredByRefId( string aRefId ) {
		return levelUpArray[aRefId].getZelRequired();
	}

	/// <summary>
	/// Empties the text table; required before reloading, since addText throws on a repeated ref
	/// id.
	/// </summary>
	public void clearText() {
		textArray.Clear();
	}

	/// <summary>
	/// Keys the entry by aTextRefId, not aTextId; a repeated ref id makes Dictionary.Add throw
	/// ArgumentException.
	/// </summary>
	public void addText( string aTextId, 
						 string aTextRefId, 
						 string aReference,
						 string aText ) {
		textArray.Add( aTextRefId, 
						  new Text( aTextId, 
				  					 aTextRefId,
				  					 aReference,
				  					 aText ) );
	}

	/// <summary>
	/// ContainsKey guards the indexer, so a missing key gives a new blank Text instead of an
	/// exception.
	/// </summary>
	public Text getText( string aRefId ) {
		if( textArray.ContainsKey( aRefId ) ) {
			return textArray[aRefId];
		}
										  
		return new Text( string.Empty, string.Empty, string.Empty, string.Empty );
	}
	
	public Dictionary<string, Text> getTextArray() {
		return textArray;
	}
	
	/// <summary>
	/// Returns only the text string; a missing ref id gives an empty string, the same result as a
	/// stored empty text.
	/// </summary>
	public string getTextByRefId( string aRefId ) {
		if( textArray.ContainsKey( aRefId ) ) {
			return textArray[aRefId].getText();
		}
										  
		return string.Empty;
	}

	/// <summary>
	/// Empties the constants; required before reloading, since addConstant throws on a repeated
	/// key.
	/// </summary>
	public void clearConstant() {
		constantDict.Clear();
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a duplicate key.
	/// </summary>
	public void addConstant( string aKey, 
							 string aValue) {
		constantDict.Add( aKey, aValue );
	}
	
	public Dictionary<string, string> getConstantDict() {
		return constantDict;
	}

	/// <summary>
	/// Guarded lookup: an unknown key returns an empty string, so callers that parse the result
	/// must handle that case.
	/// </summary>
	public string getConstant( string aKey ) {
		if( constantDict.ContainsKey( aKey ) ) {
			return constantDict[aKey];
		}
										  
		return string.Empty;
	}

	/// <summary>
	/// Empties the tips; required before reloading, since addTip throws on a repeated key.
	/// </summary>
	public void clearTip() {
		tipDict.Clear();
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a duplicate key.
	/// </summary>
	public void addTip( string aKey, 
						string aValue ) {
		tipDict.Add( aKey, aValue );
	}
	
	public Dictionary<string, string> getTipDict() {
		return tipDict;
	}
	
	/// <summary>
	/// Guarded lookup: an unknown key returns an empty string rather than throwing.
	/// </summary>
	public string getTip( string aKey ) {
		if( tipDict.ContainsKey( aKey ) ) {
			return tipDict[aKey];
		}
										  
		return string.Empty;
	}
}
