using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Static helpers shared by the whole game: logging, encryption, the words of the server's data
/// and their enums, sprite and texture names, sorting, scores, time texts and random numbers.
/// </summary>
public static class CommonAPI {

	//DEBUG
	//----------------------------------------------------------------------------------------
	public static void debug(object aMessage){
		Debug.Log(aMessage);
	}

	//ENCRYPTION (AES, the key string's bytes are the key and the IV, Base64 text)
	//----------------------------------------------------------------------------------------
	public static string Encrypt(string aText, string aKey){
		using(Aes aes = createAes(aKey)){
			byte[] plain = Encoding.UTF8.GetBytes(aText);
			return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	public static string Decrypt(string aText, string aKey){
		if(aText == string.Empty){
			return string.Empty;
		}
		using(Aes aes = createAes(aKey)){
			byte[] cipher = Convert.FromBase64String(aText);
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
		}
	}

	private static Aes createAes(string aKey){
		Aes aes = Aes.Create();
		aes.Key = Encoding.UTF8.GetBytes(aKey);
		aes.IV = Encoding.UTF8.GetBytes(aKey.Substring(0, 16));
		return aes;
	}

	//WORDS AND ENUMS
	//a word is UPPER_SNAKE_CASE and names the member k<EnumName><CamelCaseWord>:
	//"MYSTERY_BOX" <-> TutorialStatus.kTutorialStatusMysteryBox (underscores and case ignored when reading).
	//an empty or unknown word gives the k<EnumName>Blank member, or the enum's 0 member when it has none.
	//----------------------------------------------------------------------------------------
	private static T getEnumByWord<T>(string aWord) where T : struct, Enum {
		T value;
		string prefix = "k" + typeof(T).Name;
		if(Enum.TryParse<T>(prefix + aWord.Replace("_", string.Empty), true, out value)){
			return value;
		}
		Enum.TryParse<T>(prefix + "Blank", out value);
		return value;
	}

	public static string getEnumWord(Enum aValue){
		string name = aValue.ToString().Substring(aValue.GetType().Name.Length + 1);
		return Regex.Replace(name, "(?<=.)([A-Z])", "_$1").ToUpper();
	}

	//elements: FIRE, EARTH, WATER, WIND (any case) or a gem word (RED, PET...)
	public static GemType getGemTypeByName(string aElement){
		switch(aElement.ToUpper()){
		case "FIRE":
			return GemType.kGemTypeRed;
		case "EARTH":
			return GemType.kGemTypeGreen;
		case "WATER":
			return GemType.kGemTypeBlue;
		case "WIND":
			return GemType.kGemTypeYellow;
		}
		return getEnumByWord<GemType>(aElement);
	}

	public static GemType getSpiritGemType(string aSpiritType){
		return getGemTypeByName(aSpiritType);
	}

	//the element of a gem colour in lower case ("fire"...), as the battle screen names its spirit objects
	public static string getGemTypeString(GemType aGemType){
		return getRefGemName(aGemType).ToLower();
	}

	//text refID of the element name
	public static string getRefGemName(GemType aGemType){
		switch(aGemType){
		case GemType.kGemTypeRed:
			return "FIRE";
		case GemType.kGemTypeGreen:
			return "EARTH";
		case GemType.kGemTypeBlue:
			return "WATER";
		case GemType.kGemTypeYellow:
			return "WIND";
		}
		return string.Empty;
	}

	//the text in its element's colour (NGUI colour code)
	public static string encodeGemText(string aText, GemType aGemType){
		Color color = Constants.COLOR_NEUTRAL;
		switch(aGemType){
		case GemType.kGemTypeRed:
			color = Constants.COLOR_FIRE;
			break;
		case GemType.kGemTypeGreen:
			color = Constants.COLOR_EARTH;
			break;
		case GemType.kGemTypeBlue:
			color = Constants.COLOR_WATER;
			break;
		case GemType.kGemTypeYellow:
			color = Constants.COLOR_WIND;
			break;
		}
		return "[" + Mathf.RoundToInt(color.r * 255).ToString("x2") + Mathf.RoundToInt(color.g * 255).ToString("x2")
			+ Mathf.RoundToInt(color.b * 255).ToString("x2") + "]" + aText + "[-]";
	}

	public static SuitSkillType getSuitSkillType(string aElement){
		return getEnumByWord<SuitSkillType>(aElement);
	}

	public static SuitSkillEffectType getSuitSkillEffectType(string aType){
		return getEnumByWord<SuitSkillEffectType>(aType);
	}

	public static MountSkillType getMountSkillType(string aElement){
		return getEnumByWord<MountSkillType>(aElement);
	}

	public static PetSkillType getPetSkillType(string aSkillType){
		return getEnumByWord<PetSkillType>(aSkillType);
	}

	public static RarityType getRarityType(string aRarity){
		return getEnumByWord<RarityType>(aRarity);
	}

	public static CostType getCostType(string aCurrency){
		return getEnumByWord<CostType>(aCurrency);
	}

	public static PowerUpType getPowerUpType(string aPowerUpType){
		return getEnumByWord<PowerUpType>(aPowerUpType);
	}

	public static CreatureType getCreatureType(string aCreatureType){
		return getEnumByWord<CreatureType>(aCreatureType);
	}

	public static CreatureSkillEffectType getCreatureSkillEffectType(string aEffect){
		return getEnumByWord<CreatureSkillEffectType>(aEffect);
	}

	public static SpiritProjectileType getSpiritProjectileType(string aProjectileType){
		return getEnumByWord<SpiritProjectileType>(aProjectileType);
	}

	public static SpiritDamageType getSpiritDamageType(string aEffect){
		return getEnumByWord<SpiritDamageType>(aEffect);
	}

	public static PositionType getPositionType(string aPosition){
		return getEnumByWord<PositionType>(aPosition);
	}

	public static SceneType getSceneType(string aType){
		return getEnumByWord<SceneType>(aType);
	}

	public static AreaType getAreaType(string aAreaType){
		return getEnumByWord<AreaType>(aAreaType);
	}

	public static QuestCategoryType getQuestCategoryType(string aCategory){
		return getEnumByWord<QuestCategoryType>(aCategory);
	}

	public static QuestType getQuestType(string aQuestType){
		return getEnumByWord<QuestType>(aQuestType);
	}

	//a suit reward is named as in the inbox: AVATAR_SUIT
	public static RewardType getRewardType(string aRewardType){
		if(aRewardType == "AVATAR_SUIT"){
			return RewardType.kRewardTypeSuit;
		}
		return getEnumByWord<RewardType>(aRewardType);
	}

	public static UnlockSpiritType getUnlockSpiritType(string aUnlockSpirit){
		return getEnumByWord<UnlockSpiritType>(aUnlockSpirit);
	}

	public static MysteryType getMysteryType(string aType){
		return getEnumByWord<MysteryType>(aType);
	}

	//the types told by a ref id
	//spirit family: first digit 1 fire, 2 earth, 3 water, 4 wind
	public static SpiritType getSpiritTypeByRefId(string aRefId){
		switch(aRefId.Substring(0, 1)){
		case "1":
			return SpiritType.kSpiritTypeFire;
		case "2":
			return SpiritType.kSpiritTypeEarth;
		case "3":
			return SpiritType.kSpiritTypeWater;
		case "4":
			return SpiritType.kSpiritTypeWind;
		}
		return SpiritType.kSpiritTypeBlank;
	}

	//the starter suit is 50000
	public static SuitType getSuitTypeByRefId(string aRefId){
		if(aRefId == "50000"){
			return SuitType.kSuitTypeDefault;
		}
		return SuitType.kSuitTypeNormal;
	}

	//the starter mount is 1000
	public static MountType getMountTypeByRefId(string aRefId){
		if(aRefId == "1000"){
			return MountType.kMountTypeDefault;
		}
		return MountType.kMountTypeNormal;
	}

	public static PetType getPetTypeByRefId(string aRefId){
		if(aRefId == string.Empty){
			return PetType.kPetTypeBlank;
		}
		return PetType.kPetTypeNormal;
	}

	//star level: last digit 1 to 3 (the MATERIAL_LV<digit> constants)
	public static MaterialType getMaterialTypeByRefId(string aRefId){
		return getEnumByWord<MaterialType>("LV" + aRefId.Substring(aRefId.Length - 1));
	}

	//the player's and the server's own words
	public static SocialRewardType getSocialRewardType(string aWord){
		return getEnumByWord<SocialRewardType>(aWord);
	}

	public static LanguageType getLanguageType(string aWord){
		return getEnumByWord<LanguageType>(aWord);
	}

	public static TutorialStatus getTutorialStatus(string aWord){
		return getEnumByWord<TutorialStatus>(aWord);
	}

	public static TutorialProgressStatus getTutorialProgressStatus(string aWord){
		return getEnumByWord<TutorialProgressStatus>(aWord);
	}

	public static AreaStatus getAreaStatus(string aWord){
		return getEnumByWord<AreaStatus>(aWord);
	}

	public static QuestStatus getQuestStatus(string aWord){
		return getEnumByWord<QuestStatus>(aWord);
	}

	public static EquipStatus getEquipStatus(string aWord){
		return getEnumByWord<EquipStatus>(aWord);
	}

	public static UnlockPopUpType getUnlockPopUpType(string aWord){
		return getEnumByWord<UnlockPopUpType>(aWord);
	}

	public static string getTutorialStatusString(TutorialStatus aStatus){
		return getEnumWord(aStatus);
	}

	//mystery box words, as the server and MysteryBoxPopupController name them
	public static BoxType getBoxType(string aBoxType){
		switch(aBoxType){
		case "MYSTERY_BOX_2":
			return BoxType.kBoxTypeMysteryBoxLv2;
		case "MYSTERY_BOX_3":
			return BoxType.kBoxTypeMysteryBoxLv3;
		case "MYSTERY_BOX_EVENT":
			return BoxType.kBoxTypeMysteryBoxEvent;
		}
		return BoxType.kBoxTypeMysteryBoxLv1;
	}

	public static string getBoxTypeString(BoxType aBoxType){
		switch(aBoxType){
		case BoxType.kBoxTypeMysteryBoxLv2:
			return "MYSTERY_BOX_2";
		case BoxType.kBoxTypeMysteryBoxLv3:
			return "MYSTERY_BOX_3";
		case BoxType.kBoxTypeMysteryBoxEvent:
			return "MYSTERY_BOX_EVENT";
		}
		return "MYSTERY_BOX";
	}

	//SPRITE AND TEXTURE NAMES
	//----------------------------------------------------------------------------------------
	//language part of the localised textures' names
	public static string getTexturePrefix(LanguageType aLanguage){
		switch(aLanguage){
		case LanguageType.kLanguageTypeArabic:
			return "ar";
		case LanguageType.kLanguageTypeThai:
			return "th";
		case LanguageType.kLanguageTypeBahasa:
			return "id";
		case LanguageType.kLanguageTypeChinese:
			return "zh";
		}
		return "en";
	}

	//gem sprite: the element ("fire") with its state; pet and power-up gems get the pet's or power-up's name appended by the caller
	public static string getAtlasGemName(GemType aGemType, GemState aGemState){
		if(aGemState == GemState.kGemStateBlind){
			return "blind";
		}
		switch(aGemType){
		case GemType.kGemTypePet:
			return "pet_";
		case GemType.kGemTypePowerUp1:
		case GemType.kGemTypePowerUp2:
			return "powerup_";
		case GemType.kGemTypeBlank:
			return string.Empty;
		}
		string name = getGemTypeString(aGemType);
		switch(aGemState){
		case GemState.kGemStateFreeze1:
			return name + "_freeze1";
		case GemState.kGemStateFreeze2:
			return name + "_freeze2";
		case GemState.kGemStateFreeze3:
			return name + "_freeze3";
		case GemState.kGemStateFreeze4:
			return name + "_freeze4";
		case GemState.kGemStateBurn1:
			return name + "_burn1";
		case GemState.kGemStateBurn2:
			return name + "_burn2";
		case GemState.kGemStateDisable:
			return name + "_disable";
		}
		return name;
	}

	public static string getPetImageByRefId(string aPetRefId){
		return aPetRefId;
	}

	public static string getPowerUpImageName(PowerUpType aPowerUpType){
		return getEnumWord(aPowerUpType).ToLower();
	}

	public static string getAtlasPowerUpName(PowerUpType aPowerUpType){
		return "icon_" + getEnumWord(aPowerUpType).ToLower();
	}

	public static string getAtlasCostType(CostType aCostType){
		return "icon_" + getEnumWord(aCostType).ToLower();
	}

	public static string getAtlasElementName(GemType aGemType){
		return "element_" + getGemTypeString(aGemType);
	}

	public static string getAtlasSpiritName(SpiritType aSpiritType){
		return "spirit_" + getEnumWord(aSpiritType).ToLower();
	}

	//box1, box2, box3, boxPremium as the mystery box sprites are named
	public static string getAtlasMysteryBox(string aBoxType){
		switch(getBoxType(aBoxType)){
		case BoxType.kBoxTypeMysteryBoxLv2:
			return "box2";
		case BoxType.kBoxTypeMysteryBoxLv3:
			return "box3";
		case BoxType.kBoxTypeMysteryBoxEvent:
			return "boxPremium";
		}
		return "box1";
	}

	//main quests have a gold star, side quests a blue one
	public static string getAtlasQuestQuestType(QuestType aQuestType){
		if(aQuestType == QuestType.kQuestTypeMain){
			return "gold-star";
		}
		return "blue-star";
	}

	//the reward's kind, and the rewarded thing when the ref id names one
	public static string getAtlasQuestRewardType(RewardType aRewardType, string aRewardRefId){
		string name = "reward_" + getEnumWord(aRewardType).ToLower();
		int id;
		if(int.TryParse(aRewardRefId, out id) && id > 0){
			name += "_" + aRewardRefId;
		}
		return name;
	}

	public static string getAtlasQuestRewardTypePopUp(RewardType aRewardType, string aRewardRefId){
		return getAtlasQuestRewardType(aRewardType, aRewardRefId) + "_popup";
	}

	//region index from 0
	public static string getAtlasRegionName(int aIndex){
		return "region" + (aIndex + 1);
	}

	//SORTING (by display order)
	//----------------------------------------------------------------------------------------
	public static int sortSpiritByOrder(Spirit a, Spirit b){
		return a.getDisplayOrder().CompareTo(b.getDisplayOrder());
	}

	public static int sortSuitByOrder(Suit a, Suit b){
		return a.getDisplayOrder().CompareTo(b.getDisplayOrder());
	}

	public static int sortMountByOrder(Mount a, Mount b){
		return a.getDisplayOrder().CompareTo(b.getDisplayOrder());
	}

	public static int sortPetByOrder(Pet a, Pet b){
		return a.getDisplayOrder().CompareTo(b.getDisplayOrder());
	}

	public static int sortDialogueByOrder(Dialogue a, Dialogue b){
		return a.getDisplayOrder().CompareTo(b.getDisplayOrder());
	}

	//SCORE
	//the action phase score times the damage bar multiplier: DMG_BAR_GROWTH for each full bar of the stage's
	//creature HP dealt in the puzzle phase, at most DMG_BAR_MULT_CAP bars (as the result screen shows it)
	//----------------------------------------------------------------------------------------
	public static int calculateStageScore(int aPuzzleDamage, int aTotalCreatureHP, int aActionScore){
		int bars = Mathf.Min(aPuzzleDamage / aTotalCreatureHP, Constants.DMG_BAR_MULT_CAP);
		return Mathf.RoundToInt(aActionScore * (1 + bars * Constants.DMG_BAR_GROWTH));
	}

	//TIME
	//----------------------------------------------------------------------------------------
	//"12.3" or "12"
	public static string formatTimeString(float aSeconds, bool aShowDecimal){
		if(aShowDecimal){
			return aSeconds.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
		}
		return ((int)aSeconds).ToString();
	}

	//"mm:ss"
	public static string getTimeFormat(int aSeconds){
		return (aSeconds / 60).ToString("00") + ":" + (aSeconds % 60).ToString("00");
	}

	//SCREEN
	//SCREEN_SCALE: the screen's size against the design size (DESIGN_WIDTH x DESIGN_HEIGHT, either way round)
	//----------------------------------------------------------------------------------------
	public static void setScreenResolution(){
		Constants.SCREEN_SCALE = Mathf.Min((float)Mathf.Max(Screen.width, Screen.height) / Constants.DESIGN_HEIGHT,
			(float)Mathf.Min(Screen.width, Screen.height) / Constants.DESIGN_WIDTH);
	}

	//RANDOM
	//----------------------------------------------------------------------------------------
	//0 to aMax - 1
	public static int getRandomInt(int aMax){
		return UnityEngine.Random.Range(0, aMax);
	}

	//aMin to aMax, both included
	public static int getRandomInt(int aMin, int aMax){
		return UnityEngine.Random.Range(aMin, aMax + 1);
	}

	//aCount different numbers from 0 to aMax - 1
	public static List<int> getRandomIntList(int aMax, int aCount){
		List<int> pool = new List<int>();
		for(int i = 0; i < aMax; i++){
			pool.Add(i);
		}
		List<int> result = new List<int>();
		for(int i = 0; i < aCount; i++){
			int index = getRandomInt(pool.Count);
			result.Add(pool[index]);
			pool.RemoveAt(index);
		}
		return result;
	}
}
