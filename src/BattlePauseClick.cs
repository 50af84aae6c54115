/*
 * Routes each pause-menu, sound, music and confirmation button to its BattlePauseController
 * handler, matching on the clicked object's name.
 */
using UnityEngine;

public class BattlePauseClick : MonoBehaviour {

	void OnClick() 
	{

		// The controller is looked up on each click rather than cached, so the object named
		// BattlePauseController must exist whenever a button is pressed.
		BattlePauseController bpc = GameObject.Find ("BattlePauseController").GetComponent<BattlePauseController>();

		// A name with no matching case is ignored.
		switch( gameObject.name ){
			case "button_battlePause":
				bpc.pauseButtonClick ();
				break;
			
			case "pauseButton_resume":
				bpc.dismissPauseMenu ();
				break;
			
			case "musicOnButton":
				bpc.musicOnClick ();
				break;
				
			case "musicOffButton":
				bpc.musicOffClick ();
				break;
				
			case "soundOnButton":
				bpc.soundOnClick ();
				break;
				
			case "soundOffButton":
				bpc.soundOffClick ();
				break;
			
			case "pauseButton_areaSelect":
				bpc.areaSelectClick ();
				break;
				
			case "pauseButton_restart":
				bpc.restartBattleClick ();
				break;
			
			case "button_no":
				bpc.popupClickNo ();
				break;
				
			case "button_yes":
				bpc.popupClickYes ();
				break;
				
		}
		
	}
}
