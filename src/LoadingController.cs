using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller of the loading screen (Panel_Loading): shows a random tip for a moment,
/// then opens the screen the loading type names and removes the loading screen.
/// </summary>

public class LoadingController : MonoBehaviour {

	private Game game;
	private ViewController viewController;
	private LoadingType loadingType;
	private float loadingTime = 1f;

	void Awake () {
		game = GameObject.Find("Game").GetComponent<Game>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
	}

	public void setLoadingType(LoadingType aType){
		loadingType = aType;
		showTip();
		StartCoroutine(load());
	}

	private void showTip(){
		List<string> tipList = new List<string>(game.getGameData().getTipDict().Values);
		if(tipList.Count > 0){
			GameObject.Find("loadingTipLbl").GetComponent<UILabel>().text = tipList[CommonAPI.getRandomInt(tipList.Count)];
		}
	}

	private IEnumerator load(){
		yield return new WaitForSeconds(loadingTime);
		switch(loadingType){
			case LoadingType.kLoadingTypeCustomize:
				viewController.startCustomize();
				break;
			case LoadingType.kLoadingTypeBattle:
				viewController.startSinglePlayerBattle();
				break;
			case LoadingType.kLoadingTypeDialogueBeforeBattle:
				viewController.startSinglePlayerBattle(true);
				break;
			case LoadingType.kLoadingTypeDialogueAfterBattle:
				viewController.startResultScreen(true);
				break;
			case LoadingType.kLoadingTypeResultVictory:
				viewController.startResultScreen();
				break;
			//a lost battle has no after-battle story
			case LoadingType.kLoadingTypeResultDefeated:
				viewController.startResultScreen(true);
				break;
		}
		viewController.destroyLoading();
	}
}
