/*
 * Fills the island-unlock popup. Start sets the title text. updateScreenIsland shows the area's
 * image and its name in upper case, then after three seconds hands over to
 * ViewController.startUnlockPopUp.
 */
using System;
using UnityEngine;

public class IslandUnlockController : MonoBehaviour
{
		private Game game;
		private AudioController audioController;
		private CommonScreenObject commonScreenObject;

		public IslandUnlockController ()
		{
		}

		private void Awake () {
				game = GameObject.Find("Game").GetComponent<Game>();
				audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
				commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		}

		private void Start () {
				updateScreenText();
		}

		private void Update () {

		}


		private void updateScreenText() {
				GameData gameData = game.getGameData();
				GameObject islandTitleLblObj = GameObject.Find("PopUpUnlockIslandTitleLbl");
				UILabel islandTitleLbl = islandTitleLblObj.GetComponent<UILabel>();
				islandTitleLbl.text = gameData.getTextByRefId("UIText149");
		}

		public void updateScreenIsland(Area aArea) {
				GameObject imageObj = GameObject.Find("PopUpUnlockIslandImage");
				UISprite image = imageObj.GetComponent<UISprite>();
				// The area reference id must parse as an integer, otherwise int.Parse throws.
				// Integer division maps it to an atlas index, for example "3005" becomes 3005/1000
				// = 3, minus 1 = 2.
				image.spriteName = CommonAPI.getAtlasRegionName((int.Parse(aArea.getAreaRefId())/1000)-1);
				GameObject nameObj = GameObject.Find("PopUpUnlockIslandNameLbl");
				UILabel name = nameObj.GetComponent<UILabel>();
				name.text = aArea.getAreaName().ToUpper();
				// Invoke calls destroyScreen by name after three seconds, so renaming that method
				// would break this call.
				Invoke("destroyScreen", 3f);
		}

		/// <summary>
		/// Despite its name, this method only calls startUnlockPopUp; nothing here removes this
		/// object.
		/// </summary>
		private void destroyScreen() {
				ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
				viewController.startUnlockPopUp();
		}
}
