/*
 * Closes a triggered tutorial overlay on tap, but only after a short delay. When an overlay is
 * shown, startTimer must be called: it records which tutorial type is open, blocks taps and starts
 * a coroutine that re-enables them after Constants.TUTWAIT_DURATION seconds. A tap after that
 * closes the matching overlay and lifts the tutorial pause.
 */
using UnityEngine;
using System.Collections;

public class TriggeredTutorialOverlayClickScript : MonoBehaviour 
{
	// Unity

	void Awake()
	{
		// Taps stay blocked until startTimer has run and its delay has passed.
		tapEnabled = false;
	}//-----------------------------------------------------------------
	
	private void OnClick()
	{
		if(tapEnabled)
		{
			// Each case closes its own overlay in the view controller and then calls disablePause;
			// types without a case here are ignored.
			switch (tutType)
			{
			case TriggeredTutorialType.TutorialBlind:
				GameObject.Find( "ViewController" ).GetComponent<ViewController>().closeBlindTutorialOverlay();
				GameObject.Find( "TriggeredTutorialController" ).GetComponent<TriggeredTutorialController>().disablePause();
				break;
			case TriggeredTutorialType.TutorialBurn:
				GameObject.Find( "ViewController" ).GetComponent<ViewController>().closeBurntTutorialOverlay();
				GameObject.Find( "TriggeredTutorialController" ).GetComponent<TriggeredTutorialController>().disablePause();
				break;
			case TriggeredTutorialType.TutorialDisable:
				GameObject.Find( "ViewController" ).GetComponent<ViewController>().closeDisableTutorialOverlay();
				GameObject.Find( "TriggeredTutorialController" ).GetComponent<TriggeredTutorialController>().disablePause();
				break;
			case TriggeredTutorialType.TutorialFrozen:
				GameObject.Find( "ViewController" ).GetComponent<ViewController>().closeFrozenTutorialOverlay();
				GameObject.Find( "TriggeredTutorialController" ).GetComponent<TriggeredTutorialController>().disablePause();
				break;
			case TriggeredTutorialType.TutorialVine:
				GameObject.Find( "ViewController" ).GetComponent<ViewController>().closeVineTutorialOverlay();
				GameObject.Find( "TriggeredTutorialController" ).GetComponent<TriggeredTutorialController>().disablePause();
				break;
			}
		}
	}//-----------------------------------------------------------------
	
#region PUBLIC

	public void startTimer(TriggeredTutorialType aTutType)
	{
		tutType = aTutType;
		// Blocked again here so a tap cannot dismiss the new overlay before the delay ends.
		tapEnabled = false;

		StartCoroutine("delayTapToContinue");
	}//-----------------------------------------------------------------

#endregion

#region PRIVATE

	private IEnumerator delayTapToContinue()
	{
		yield return new WaitForSeconds(Constants.TUTWAIT_DURATION);
		// From here on, taps close the overlay recorded in tutType.
		tapEnabled = true;
	}//-----------------------------------------------------------------
	
#endregion

#region MEMBER VARIABLES

	private TriggeredTutorialType	tutType;
	private bool		tapEnabled;

#endregion	
}//END CLASS
