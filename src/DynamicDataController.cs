using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene object that puts the player's own suits, mounts and pets (the server's dynamic rows) into the
/// model: each row's item is owned (its dynamic id, level and equip status set in GameData) and the
/// equipped one becomes the player's.
/// </summary>
public class DynamicDataController : MonoBehaviour {

	private Game game;

	void Awake(){
		game = GameObject.Find("Game").GetComponent<Game>();
	}

	//a row means the item is owned: equipped ("EQUIP") or not
	private EquipStatus getOwnedStatus(string aEquipStatus){
		if(CommonAPI.getEquipStatus(aEquipStatus) == EquipStatus.kEquipStatusEquip){
			return EquipStatus.kEquipStatusEquip;
		}
		return EquipStatus.kEquipStatusUnequip;
	}

	public void processDynamicSuit(List<ServerDynSuit> aSuitList){
		GameData gameData = game.getGameData();
		foreach(ServerDynSuit data in aSuitList){
			Suit suit = gameData.getSuitByRefId(data.avatarSuitRefID);
			suit.setSuitId(data.avatarSuitID);
			suit.setLevel(int.Parse(data.level));
			suit.setEquipStatus(getOwnedStatus(data.equipStatus));
			if(suit.getEquipStatus() == EquipStatus.kEquipStatusEquip){
				game.getPlayer().addSuitByObject(suit);
			}
		}
	}

	public void processDynamicMount(List<ServerDynMount> aMountList){
		GameData gameData = game.getGameData();
		foreach(ServerDynMount data in aMountList){
			Mount mount = gameData.getMountByRefId(data.mountRefID);
			mount.setMountId(data.mountID);
			mount.setEquipStatus(getOwnedStatus(data.equipStatus));
			if(mount.getEquipStatus() == EquipStatus.kEquipStatusEquip){
				game.getPlayer().addMountByObject(mount);
			}
		}
	}

	public void processDynamicPet(List<ServerDynPet> aPetList){
		GameData gameData = game.getGameData();
		foreach(ServerDynPet data in aPetList){
			Pet pet = gameData.getPetByRefId(data.petRefID);
			pet.setPetId(data.petID);
			pet.setEquipStatus(getOwnedStatus(data.equipStatus));
			if(pet.getEquipStatus() == EquipStatus.kEquipStatusEquip){
				game.getPlayer().addPetByObject(pet);
			}
		}
	}
}
