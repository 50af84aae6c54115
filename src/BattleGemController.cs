using System;
using System.Collections.Generic;

/// <summary>
/// The gem grid of the puzzle phase: index = row * PUZZLE_COLUMN + column, row 0 at the bottom.
/// A tap breaks a group of three or more linked gems of one colour; the gems above fall down
/// and new gems drop in from the top.
/// </summary>

public class BattleGemController
{
	private static GemType[] GEM_COLOURS = { GemType.kGemTypeRed, GemType.kGemTypeGreen, GemType.kGemTypeBlue, GemType.kGemTypeYellow };

	private List<Gem> gemArray;
	private List<Random> randomArray; //the random of each column
	private int petInterval;
	private int comboCount;
	private int lastClickedIndex;
	private int powerUpGemCount;
	private bool[] isPowerUpUsed;

	public BattleGemController(int aSeed){
		petInterval = 0;
		comboCount = 0;
		lastClickedIndex = -1;
		powerUpGemCount = 0;
		isPowerUpUsed = new bool[Constants.MAX_POWERUPS];
		setSeed(aSeed);
	}

	//SEED
	//----------------------------------------------------------------------------------------
	//one seed: all columns draw from the same random
	public void setSeed(int aSeed){
		Random random = new Random(aSeed);
		randomArray = new List<Random>();
		for(int i = 0; i < Constants.PUZZLE_COLUMN; i++){
			randomArray.Add(random);
		}
		fillGrid();
	}

	//one seed a column: each column gets its own row of new gems
	public void setSeed(int[] aSeeds){
		randomArray = new List<Random>();
		for(int i = 0; i < Constants.PUZZLE_COLUMN; i++){
			randomArray.Add(new Random(aSeeds[i % aSeeds.Length]));
		}
		fillGrid();
	}

	//fills the grid in reading order, top row first
	private void fillGrid(){
		Gem[] grid = new Gem[Constants.PUZZLE_COLUMN * Constants.PUZZLE_ROW];
		for(int row = Constants.PUZZLE_ROW - 1; row >= 0; row--){
			for(int column = 0; column < Constants.PUZZLE_COLUMN; column++){
				grid[row * Constants.PUZZLE_COLUMN + column] = createGem(column);
			}
		}
		gemArray = new List<Gem>(grid);
		if(!scanGridForAvailableMove()){
			swapLastRow();
		}
	}

	private GemType randomColour(int aColumn){
		return GEM_COLOURS[randomArray[aColumn].Next(GEM_COLOURS.Length)];
	}

	private Gem createGem(int aColumn){
		return new Gem(randomColour(aColumn), Constants.GEM_MAX_DEFROST_CLICK, Constants.GEM_MAX_DEFROST_COUNT,
			Constants.GEM_MAX_BURN_COUNT, Constants.GEM_MAX_BLIND_COUNT, Constants.GEM_MAX_DISABLE_COUNT);
	}

	//GRID
	//----------------------------------------------------------------------------------------
	public List<Gem> getGemArray(){
		return gemArray;
	}

	public Gem getGem(int aIndex){
		return gemArray[aIndex];
	}

	//frozen, disabled and special gems never join a group
	private bool isLinkable(Gem aGem){
		return !aGem.isSpecialGem() && !aGem.isFrozen() && !aGem.isDisable();
	}

	//coloured gems a special gem may turn into a pet or power-up gem
	private List<int> getChangeableGemIndex(){
		List<int> indexList = new List<int>();
		for(int i = 0; i < gemArray.Count; i++){
			if(isLinkable(gemArray[i])){
				indexList.Add(i);
			}
		}
		return indexList;
	}

	//the gems left, right, below and above
	private List<int> getNextGemIndex(int aIndex){
		List<int> indexList = new List<int>();
		int column = aIndex % Constants.PUZZLE_COLUMN;
		int row = aIndex / Constants.PUZZLE_COLUMN;
		if(column > 0) indexList.Add(aIndex - 1);
		if(column < Constants.PUZZLE_COLUMN - 1) indexList.Add(aIndex + 1);
		if(row > 0) indexList.Add(aIndex - Constants.PUZZLE_COLUMN);
		if(row < Constants.PUZZLE_ROW - 1) indexList.Add(aIndex + Constants.PUZZLE_COLUMN);
		return indexList;
	}

	//MATCHING
	//----------------------------------------------------------------------------------------
	//the gem and every gem of its colour linked to it side by side; just the gem if it cannot link
	public List<int> getLinkedGemList(int aIndex){
		List<int> linkedList = new List<int>();
		linkedList.Add(aIndex);
		Gem gem = gemArray[aIndex];
		if(!isLinkable(gem)){
			return linkedList;
		}
		for(int i = 0; i < linkedList.Count; i++){
			foreach(int nextIndex in getNextGemIndex(linkedList[i])){
				Gem nextGem = gemArray[nextIndex];
				if(!linkedList.Contains(nextIndex) && isLinkable(nextGem) && nextGem.getGemType() == gem.getGemType()){
					linkedList.Add(nextIndex);
				}
			}
		}
		return linkedList;
	}

	//every gem that lies in a group of three or more
	public List<int> getAvailableMove(){
		List<int> moveList = new List<int>();
		for(int i = 0; i < gemArray.Count; i++){
			if(!moveList.Contains(i)){
				List<int> linkedList = getLinkedGemList(i);
				if(linkedList.Count > 2){
					moveList.AddRange(linkedList);
				}
			}
		}
		return moveList;
	}

	public bool scanGridForAvailableMove(){
		return getAvailableMove().Count > 0;
	}

	//no move left: the top row gets new colours until there is one
	public void swapLastRow(){
		int lastRow = (Constants.PUZZLE_ROW - 1) * Constants.PUZZLE_COLUMN;
		for(int tries = 0; tries < 100 && !scanGridForAvailableMove(); tries++){
			for(int column = 0; column < Constants.PUZZLE_COLUMN; column++){
				Gem gem = gemArray[lastRow + column];
				if(isLinkable(gem)){
					gem.setGemType(randomColour(column));
				}
			}
		}
	}

	//AREA OF A BOMB OR PET (special gems are only broken by their own tap)
	//----------------------------------------------------------------------------------------
	public List<int> getSurroundingGemIndex(int aIndex){
		List<int> indexList = new List<int>();
		int column = aIndex % Constants.PUZZLE_COLUMN;
		int row = aIndex / Constants.PUZZLE_COLUMN;
		for(int r = Math.Max(row - 1, 0); r <= Math.Min(row + 1, Constants.PUZZLE_ROW - 1); r++){
			for(int c = Math.Max(column - 1, 0); c <= Math.Min(column + 1, Constants.PUZZLE_COLUMN - 1); c++){
				int index = r * Constants.PUZZLE_COLUMN + c;
				if(index != aIndex && !gemArray[index].isSpecialGem()){
					indexList.Add(index);
				}
			}
		}
		return indexList;
	}

	public List<int> getColumnGemIndex(int aIndex){
		List<int> indexList = new List<int>();
		for(int index = aIndex % Constants.PUZZLE_COLUMN; index < gemArray.Count; index += Constants.PUZZLE_COLUMN){
			if(index != aIndex && !gemArray[index].isSpecialGem()){
				indexList.Add(index);
			}
		}
		return indexList;
	}

	public List<int> getRowGemIndex(int aIndex){
		List<int> indexList = new List<int>();
		int rowStart = aIndex - aIndex % Constants.PUZZLE_COLUMN;
		for(int index = rowStart; index < rowStart + Constants.PUZZLE_COLUMN; index++){
			if(index != aIndex && !gemArray[index].isSpecialGem()){
				indexList.Add(index);
			}
		}
		return indexList;
	}

	public List<int> getColorGemIndex(GemType aGemType, int aIndex){
		List<int> indexList = new List<int>();
		for(int index = 0; index < gemArray.Count; index++){
			if(index != aIndex && gemArray[index].getGemType() == aGemType){
				indexList.Add(index);
			}
		}
		return indexList;
	}

	//how many gems of each colour the broken gems hold
	public Dictionary<string, int> processMixedGemTypeList(List<int> aIndexArray){
		Dictionary<string, int> gemTypeNumber = new Dictionary<string, int>();
		gemTypeNumber.Add("red", 0);
		gemTypeNumber.Add("green", 0);
		gemTypeNumber.Add("blue", 0);
		gemTypeNumber.Add("yellow", 0);
		foreach(int index in new HashSet<int>(aIndexArray)){
			switch(gemArray[index].getGemType()){
				case GemType.kGemTypeRed:
					gemTypeNumber["red"]++;
					break;
				case GemType.kGemTypeGreen:
					gemTypeNumber["green"]++;
					break;
				case GemType.kGemTypeBlue:
					gemTypeNumber["blue"]++;
					break;
				case GemType.kGemTypeYellow:
					gemTypeNumber["yellow"]++;
					break;
			}
		}
		return gemTypeNumber;
	}

	//BREAKING AND REFILLING
	//----------------------------------------------------------------------------------------
	//the gems above fall into the holes, new gems drop in from the top; aIsDrop gives each moved gem
	//the cells it fell for the drop animation
	public void destroyGem(List<int> aIndexArray, int aClickedIndex, bool aIsDrop){
		lastClickedIndex = aClickedIndex;
		for(int column = 0; column < Constants.PUZZLE_COLUMN; column++){
			List<Gem> columnGems = new List<Gem>();
			int destroyedCount = 0;
			for(int index = column; index < gemArray.Count; index += Constants.PUZZLE_COLUMN){
				if(aIndexArray.Contains(index)){
					destroyedCount++;
				}else{
					Gem gem = gemArray[index];
					if(aIsDrop) gem.setDropDownCellCount(destroyedCount);
					columnGems.Add(gem);
				}
			}
			for(int i = 0; i < destroyedCount; i++){
				Gem gem = createGem(column);
				if(aIsDrop) gem.setDropDownCellCount(destroyedCount);
				columnGems.Add(gem);
			}
			for(int row = 0; row < Constants.PUZZLE_ROW; row++){
				gemArray[row * Constants.PUZZLE_COLUMN + column] = columnGems[row];
			}
		}
	}

	//POWER-UP GEM CHANGER: the coloured gems are sorted by colour over the grid
	public void gemChangeSorted(){
		List<int> indexList = getChangeableGemIndex();
		List<GemType> typeList = new List<GemType>();
		foreach(int index in indexList){
			typeList.Add(gemArray[index].getGemType());
		}
		typeList.Sort();
		for(int i = 0; i < indexList.Count; i++){
			gemArray[indexList[i]].setGemType(typeList[i]);
		}
	}

	//PET GEMS
	//----------------------------------------------------------------------------------------
	public void setPetInterval(int aGemCount){
		petInterval = aGemCount;
		comboCount = 0;
	}

	//every petInterval taps the gem on the tapped cell turns into a pet gem
	public void addComboCount(int aCount){
		comboCount += aCount;
		if(petInterval > 0 && comboCount >= petInterval){
			comboCount = 0;
			if(lastClickedIndex != -1 && isLinkable(gemArray[lastClickedIndex])){
				gemArray[lastClickedIndex].setPetGem();
			}else{
				generatePetGem();
			}
		}
	}

	public void generatePetGem(){
		List<int> indexList = getChangeableGemIndex();
		if(indexList.Count > 0){
			gemArray[indexList[randomArray[0].Next(indexList.Count)]].setPetGem();
		}
	}

	//the last special gem on the grid (cleared at the end of the puzzle), -1 if none
	public int getLastPetGem(){
		for(int i = gemArray.Count - 1; i >= 0; i--){
			if(gemArray[i].isSpecialGem()){
				return i;
			}
		}
		return -1;
	}

	//POWER-UP GEMS
	//----------------------------------------------------------------------------------------
	//each equipped power-up turns one gem into its power-up gem once its cooldown is over;
	//returns the gem's index, -1 if none was made
	public int powerUpGem(PowerUp aPowerUp, int aPowerUpNum){
		GemType powerUpType = aPowerUpNum == 0 ? GemType.kGemTypePowerUp1 : GemType.kGemTypePowerUp2;
		if(isPowerUpUsed[aPowerUpNum] || powerUpGemCount >= Constants.MAX_POWERUP_GEM){
			return -1;
		}
		foreach(Gem gem in gemArray){
			if(gem.getGemType() == powerUpType){
				return -1;
			}
		}
		List<int> indexList = getChangeableGemIndex();
		if(indexList.Count == 0){
			return -1;
		}
		int index = indexList[randomArray[0].Next(indexList.Count)];
		gemArray[index].setPowerUpGemState(aPowerUpNum);
		powerUpGemCount++;
		return index;
	}

	public void usePowerUp(int aPowerUpNum){
		isPowerUpUsed[aPowerUpNum] = true;
	}

	//GEM STATES
	//----------------------------------------------------------------------------------------
	//a burning gem singes the gems beside it (Burn2) while it burns
	public void updateBurnGemState(){
		foreach(Gem gem in gemArray){
			if(gem.getGemState() == GemState.kGemStateBurn2){
				gem.setGemState(GemState.kGemStateNormal);
			}
		}
		for(int i = 0; i < gemArray.Count; i++){
			if(gemArray[i].isBurn()){
				foreach(int nextIndex in getNextGemIndex(i)){
					Gem nextGem = gemArray[nextIndex];
					if(nextGem.getGemState() == GemState.kGemStateNormal){
						nextGem.startBurn(false, 0, 0);
					}
				}
			}
		}
	}

	//boss skills (index -1 in the arrays is a place holder)
	public void updateGemStateFromOpponent(int[] aFrozenIndexArray, int[] aBurntIndexArray, int[] aBlindIndexArray,
	                                       int[] aDisableIndexArray, float aEffectLength, int aEffectDmg){
		foreach(int index in aFrozenIndexArray){
			if(index >= 0) gemArray[index].startDefrost(aEffectDmg, aEffectLength);
		}
		foreach(int index in aBurntIndexArray){
			if(index >= 0) gemArray[index].startBurn(true, aEffectLength, aEffectDmg);
		}
		foreach(int index in aBlindIndexArray){
			if(index >= 0) gemArray[index].startBlind(aEffectLength);
		}
		foreach(int index in aDisableIndexArray){
			if(index >= 0) gemArray[index].startDisable(aEffectLength);
		}
		updateBurnGemState();
	}
}
