/*
 * Shows each one-time battle tutorial overlay the first time its trigger fires. checkTutorial
 * compares the player's stored marker for the type with a fixed string. When they differ, it
 * stores the marker, sends it through updateTutorial, shows the overlay and pauses the battle.
 * After Constants.TUTWAIT_DURATION, the delayPause coroutine refills the tap-to-continue prompt.
 * setReference fills the overlay's localized text, clears that prompt and starts the panel's
 * click-script timer. disablePause unpauses the battle when something calls it.
 */
using UnityEngine;
using System.Collections;

public class TriggeredTutorialController : MonoBehaviour 
{
	private Game game;
	private NetworkController networkController;
	private ViewController viewController;
	
	private void Awake ()
	{ 
		game = GameObject.Find("Game").GetComponent<Game>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
	}
	
	/// <summary>
	/// A type with no case here, such as TutorialRunningTask, shows nothing and starts no
	/// coroutine.
	/// </summary>
	public void checkTutorial(TriggeredTutorialType tutType)
	{		
		bool end = false;

		switch(tutType)
		{
						
		case TriggeredTutorialType.TutorialBlind:	
			// The overlay shows only while the stored marker differs from "BLIND". Storing the
			// marker makes later triggers of the same type skip it.
			if(game.getPlayer().getBlindTutorial() != "BLIND" )
			{
				// The value returned by the setter is what updateTutorial sends under the
				// "triggeredTutorial" key.
				networkController.updateTutorial("triggeredTutorial", game.getPlayer().setBlindTutorial("BLIND"));
				viewController.showBlindTutorialOverlay(tutType);
				// The battle pauses only if a BattleController object is in the scene. Otherwise
				// the overlay shows without a pause.
				enablePause();
				end=true;
			}
		break;
		case TriggeredTutorialType.TutorialBurn:	
			if(game.getPlayer().getBurnTutorial() != "BURN")
			{
				networkController.updateTutorial("triggeredTutorial", game.getPlayer().setBurnTutorial("BURN"));
				viewController.showBurntTutorialOverlay(tutType);	
				enablePause();	
				end=true;
			}
			break;
		case TriggeredTutorialType.TutorialDisable:	
			if(game.getPlayer().getDisableTutorial() != "DISABLE")
			{
				networkController.updateTutorial("triggeredTutorial", game.getPlayer().setDisableTutorial("DISABLE"));
				viewController.showDisableTutorialOverlay(tutType);
				enablePause();
				end=true;
			}
		break;
		case TriggeredTutorialType.TutorialFrozen:	
			if(game.getPlayer().getFrozenTutorial() != "FREEZE")
			{
				networkController.updateTutorial("triggeredTutorial", game.getPlayer().setFrozenTutorial("FREEZE"));
				viewController.showFrozenTutorialOverlay(tutType);
				enablePause();
				end=true;
			}
			break;
		case TriggeredTutorialType.TutorialVine:	
			if(game.getPlayer().getVineTutorial() != "VINE")
			{
				networkController.updateTutorial("triggeredTutorial", game.GetComponent<Game>().getPlayer().setVineTutorial("VINE"));
				viewController.showVineTutorialOverlay(tutType);
				enablePause();
				end=true;
			}
			break;
		
		}

		// end is set only when an overlay was shown, so the prompt delay starts once per shown
		// overlay.
		if(end)
		{
			// The coroutine is started by its string name, so renaming delayPause breaks this call
			// without a compile error.
			StartCoroutine("delayPause");
		}
	}
	
	/// <summary>
	/// Unlike checkTutorial, this also handles TutorialRunningTask. tutorialPanel must have a
	/// TriggeredTutorialOverlayClickScript in its children, or the last line throws.
	/// </summary>
	public void setReference(TriggeredTutorialType tutType, GameObject tutorialPanel)
	{
		switch(tutType)
		{
		case TriggeredTutorialType.TutorialBlind:	
			GameObject.Find("blind_tutorial").GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("overlayText121");
			break;
		case TriggeredTutorialType.TutorialBurn:	
			GameObject.Find("burnt_tutorial").GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("overlayText118");
			break;
		case TriggeredTutorialType.TutorialDisable:	
			GameObject.Find("disable_tutorial").GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("overlayText122");
			break;
		case TriggeredTutorialType.TutorialFrozen:	
			GameObject.Find("frozen_tutorial").GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("overlayText120");
			break;
		case TriggeredTutorialType.TutorialRunningTask:
			GameObject.Find("runningTask_tutorial").GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("overlayText123");
			break;
		case TriggeredTutorialType.TutorialVine:	
			GameObject.Find("vine_tutorial").GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("overlayText119");
			break;
		}

		// The prompt stays empty until delayPause calls enableTapToContinue.
		disableTapToContinue ();

		tutorialPanel.GetComponentInChildren<TriggeredTutorialOverlayClickScript>().startTimer(tutType);
	}
	
	public void enablePause()
	{
		GameObject battleControllerGO = GameObject.Find("BattleController");
		if(battleControllerGO != null)
		{
			BattleController battleController = battleControllerGO.GetComponent<BattleController>();
			battleController.pauseBattle(false);
		}
		
		
	}
	
	public void disablePause()
	{
		GameObject battleControllerGO = GameObject.Find("BattleController");
		if(battleControllerGO != null)
		{
			BattleController battleController = battleControllerGO.GetComponent<BattleController>();
			battleController.unpauseBattle();
		}					
	}

	public void disableTapToContinue()
	{
		GameObject triggerTapToContinue = GameObject.Find("triggerTapToContinue");
		if(triggerTapToContinue != null)
		{
			// An empty string hides the prompt while its label stays findable by name.
			triggerTapToContinue.GetComponent<UILabel>().text = "";
		}
	}
	
	public void enableTapToContinue()
	{
		GameObject triggerTapToContinue = GameObject.Find("triggerTapToContinue");
		if(triggerTapToContinue != null)
		{
			triggerTapToContinue.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("UIText125");
		}
	}
	
	private IEnumerator delayPause()
	{
		// The wait length comes from Constants, and the prompt is refilled only after it ends.
		yield return new WaitForSeconds(Constants.TUTWAIT_DURATION);
		enableTapToContinue();
	}
}
