/*
 * Runs a scripted dialogue cutscene on an NGUI panel. showDialogue fills a queue of Dialogue lines
 * and slides the text box up. It names nextDialogueLine as the tween's finish callback; later taps
 * reach it through tapClick, and each call dequeues one line. Each line sets the speaker text,
 * places a portrait in one of four slots (two left, two right), dims the other occupied slots,
 * dismisses listed slots, runs a fade effect and rebuilds the scene when the dialogue id changes.
 * An empty queue slides everything off, and endDialogue hands control to ViewController by set id
 * or dialogue type. setValues caches panel children lazily on the first show, so the other methods
 * assume showDialogue has run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogueController : MonoBehaviour 
{

	// singleton references
	private AudioController audioController;
	private Game game;
	private CommonScreenObject commonScreenObject;

	// local refs
	private string setID;
	private UILabel name;
	private UILabel dialogueText;
	private UISprite textboxBG;
	private TweenPosition textboxTween;
	private List<TweenAlpha> tapAlphaList;
	private float dialogueWidth;
	private float dialogueXPos;
	private float nameScale;
	private float dialogueTextScale;
	private GameObject skipButton;

	private UITexture bgBottom;
	private UISprite bgBorder;

	// effects and fgs
	private UITexture cutsceneFlash;
	private TweenAlpha flashTween;
	private UITexture cutsceneBG;
	/// <summary>
	/// Name of the running full-screen fade, or empty when none; endEffect fades cutsceneFlash out
	/// only while this is set.
	/// </summary>
	private string activeEffect;
	private UITexture sceneBG;
	/// <summary>
	/// Ref id of the scene currently built; "-1" means no scene yet, which is the one case where
	/// showDialogueScene fades new elements in.
	/// </summary>
	private string currentDialogueId;
	private Dialogue currentDialogue;
	private string currentSceneBG;
	/// <summary>
	/// Foreground prefabs created for the current scene; they are destroyed only when the dialogue
	/// ref id changes.
	/// </summary>
	private List<GameObject> sceneElemList;

	// images
	private bool setL1;
	/// <summary>
	/// These flags, with setL1, mark which portrait slots currently show an image; they decide
	/// which slots get dimmed and are cleared on dismiss.
	/// </summary>
	private bool setL2;
	private bool setR1;
	private bool setR2;
	private UITexture texL1;
	private TweenPosition texL1Tween;
	private UITexture texL2;
	private TweenPosition texL2Tween;
	private UITexture texR1;
	private TweenPosition texR1Tween;
	private UITexture texR2;
	private TweenPosition texR2Tween;

	// misc
	private Queue<Dialogue> sceneQueue;
	private float textboxOff;
	private float textboxOn;
	private float texHeight;
	private GameObject panelCover;
	private bool openCoverAfter;
	private Vector3 l1DefaultPos;
	private Vector3 l2DefaultPos;
	private Vector3 r1DefaultPos;
	private Vector3 r2DefaultPos;
	/// <summary>
	/// Portrait scale applied after MakePixelPerfect; its x component is multiplied by the line's
	/// flip value, so -1 mirrors the image.
	/// </summary>
	private float texAutoScale;
	/// <summary>
	/// Slot 1 portraits (outer, at ±350) draw at depth 5, in front of slot 2 portraits (inner, at
	/// ±150) at depth 4.
	/// </summary>
	private int frontDepth;
	private int backDepth;
	/// <summary>
	/// Guards setValues so the lookups and layout run only on the first showDialogue.
	/// </summary>
	private bool isSet;
	/// <summary>
	/// Chooses border visibility in showDialogue and the follow-up action in endDialogue.
	/// </summary>
	private DialogueType dialogueType;
	
	void Awake()
	{
		// GameObject.Find returns null for a missing object, so each of these three objects must
		// exist when this component wakes, or GetComponent throws.
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		game = GameObject.Find("Game").GetComponent<Game>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
	}
	
	void Update()
	{
		// nothing
	}

	/// <summary>
	/// Caches panel children by exact GameObject name, so a renamed child leaves its field null and
	/// a later call fails. Layout is computed in UIRoot virtual units, not pixels.
	/// </summary>
	private void setValues()
	{
		if (!isSet)
		{
			setID = string.Empty;
			GameObject dialogueGroup = GameObject.Find("Panel_Dialogue");
			GameData gameData = game.getGameData();

			//INIT Y POSITION AND DIALOGUE ARRAY
			frontDepth = 5;
			backDepth = 4;
			texAutoScale = 1.3f;
			nameScale = 1f;
			dialogueTextScale = 0.4f;
			activeEffect = string.Empty;
			currentDialogueId = "-1";
			currentSceneBG = string.Empty;
			tapAlphaList = new List<TweenAlpha>();
			sceneElemList = new List<GameObject>();

			UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
			// Converts pixels to virtual units: with activeHeight 640 on a 1600x1280 screen the
			// factor is 0.5, giving screenW 800 and screenH 640, the example used below.
			float scaleFactor = (float)uiRoot.activeHeight / (float)Screen.height;
			float screenW = Mathf.Ceil(Screen.width * scaleFactor);
			float screenH = Mathf.Ceil(Screen.height * scaleFactor);
			// Line width is stored unscaled because the label is scaled by 0.4; 800*0.9/0.4 =
			// 1800, so scaled text wraps at 90% of the screen (720 units).
			dialogueWidth = screenW * 0.9f / dialogueTextScale;
			// Left edge of the text area, centred on the box: -(800*0.9)/2 = -360 in the example.
			dialogueXPos = (screenW * 0.9f) / -2;
			
			//SET SPRITE LIST
			UISprite[] dialogueSprites = dialogueGroup.GetComponentsInChildren<UISprite>();
			foreach (UISprite dialogue in dialogueSprites)
			{
				switch (dialogue.gameObject.name)
				{
				case "DialogueTextBoxBg":
					textboxBG = dialogue;
					break;
				case "DialogueTextBoxArrow":
					// The arrow and the tap label both go into tapAlphaList, so showDialogue hides
					// them and showDialogueLine restarts their fade for every line.
					tapAlphaList.Add(dialogue.gameObject.GetComponent<TweenAlpha>());
					Vector3 arrowPos = dialogue.transform.localPosition;
					// Mirrors the text's left edge, so the arrow sits at the right edge (x = 360
					// in the example).
					arrowPos.x = -dialogueXPos;
					dialogue.transform.localPosition = arrowPos;
					break;
					
				case "DialogueBorder":
					bgBorder = dialogue;
					break;
				}
			}
			
			//SET IMAGE LIST
			UITexture[] dialogueTextures = dialogueGroup.GetComponentsInChildren<UITexture>();
			foreach (UITexture dialogue in dialogueTextures)
			{
				switch (dialogue.gameObject.name)
				{
				case "DialogueLeft1":
					texL1 = dialogue;
					// GetComponentInChildren also checks the texture's own object; this tween
					// slides the slot off-screen when the dialogue closes.
					texL1Tween = dialogue.gameObject.GetComponentInChildren<TweenPosition>();
					setL1 = false;
					break;
				case "DialogueLeft2":
					texL2 = dialogue;
					texL2Tween = dialogue.gameObject.GetComponentInChildren<TweenPosition>();
					setL2 = false;
					break;
				case "DialogueRight1":
					texR1 = dialogue;
					texR1Tween = dialogue.gameObject.GetComponentInChildren<TweenPosition>();
					setR1 = false;
					break;
				case "DialogueRight2":
					texR2 = dialogue;
					texR2Tween = dialogue.gameObject.GetComponentInChildren<TweenPosition>();
					setR2 = false;
					break;
				case "DialogueFlash":
					cutsceneFlash = dialogue;
					flashTween = dialogue.gameObject.GetComponent<TweenAlpha>();
					break;
				case "DialogueBg":
					cutsceneBG = dialogue;
					break;
				case "DialogueSceneBg":
					sceneBG = dialogue;
					break;
				case "DialgoueBgBottom":
					bgBottom = dialogue;
					break;
				}
			}
			
			//SET LABEL LIST
			UILabel[] dialogueLabels = dialogueGroup.GetComponentsInChildren<UILabel>();
			foreach (UILabel dialogue in dialogueLabels)
			{
				switch (dialogue.gameObject.name)
				{
				case "DialogueTextBoxNameLbl":
					// The name and dialogue labels share the left edge dialogueXPos and start
					// empty, so no stale text shows before the first line.
					name = dialogue;
					name.text = string.Empty;
					Vector3 nameXPos = name.transform.localPosition;
					nameXPos.x = dialogueXPos;
					name.transform.localPosition = nameXPos;
					name.transform.localScale = new Vector3(nameScale, nameScale, 1);
					break;
				case "DialogueTextBoxDialogueLbl":
					dialogueText = dialogue;
					dialogueText.text = string.Empty;
					dialogueText.lineWidth = (int)dialogueWidth;
					Vector3 dialogueXPos2 = dialogueText.transform.localPosition;
					dialogueXPos2.x = dialogueXPos;
					dialogueText.transform.localPosition = dialogueXPos2;
					dialogueText.transform.localScale = new Vector3(dialogueTextScale, dialogueTextScale, 1);
					break;
				case "DialogueTextBoxTapLbl":
					// The tap prompt text comes from game text by ref id and sits 20 units left of
					// the arrow's x.
					dialogue.text = gameData.getTextByRefId("inGameText150");
					tapAlphaList.Add(dialogue.gameObject.GetComponent<TweenAlpha>());
					Vector3 tapXPos = dialogue.transform.localPosition;
					tapXPos.x = -dialogueXPos - 20f;
					dialogue.transform.localPosition = tapXPos;
					break;
				case "DialogueSkipLbl":
					dialogue.text = gameData.getTextByRefId("dialogue_skip");
					// The skip button is the label's parent object; showDialogue moves it out of
					// view for certain set ids.
					skipButton = dialogue.transform.parent.gameObject;
					break;
				}
			}

			// The box is one third of the screen tall. With screenH 640 it sits at y -213.3 when
			// shown and at -(213.3*2)-50 = -476.7 when hidden. Portraits stand at texHeight =
			// -213.3 - 106.7 = -320.
			textboxOff = -(screenH/3)*2 - 50f;
			textboxOn = -(screenH/3);
			textboxBG.GetComponent<UISprite>().width = (int)screenW;
			textboxBG.GetComponent<UISprite>().height = (int)(screenH/3);
			texHeight = textboxOn - (screenH/3)/2;
			// The BoxCollider on the box's parent is sized to match the visible box.
			textboxBG.transform.parent.GetComponent<BoxCollider>().size = new Vector3(screenW, screenH/3, 1);
			textboxBG.alpha = 1f;

			// The tween sits on the box's grandparent, so the whole box group moves with it; it
			// starts in the hidden position.
			textboxTween = textboxBG.transform.parent.transform.parent.GetComponent<TweenPosition>();
			textboxTween.delay = 0;
			textboxTween.transform.localPosition = new Vector3(0, textboxOff, 0);

			//INIT IMAGE POSITION
			texL1.transform.localPosition = new Vector3(-2000, texHeight, 0);
			texL2.transform.localPosition = new Vector3(-2000, texHeight, 0);
			texR1.transform.localPosition = new Vector3(2000, texHeight, 0);
			texR2.transform.localPosition = new Vector3(2000, texHeight, 0);
			l1DefaultPos = new Vector3(-350, texHeight, 0);
			l2DefaultPos = new Vector3(-150, texHeight, 0);
			r1DefaultPos = new Vector3(350, texHeight, 0);
			r2DefaultPos = new Vector3(150, texHeight, 0);

			isSet = true;
		}
	}
	
	//======================================================================
	// SHOW DIALOGUE
	//======================================================================
	
	public void showDialogue(List<Dialogue> aDialogueArray, DialogueType aDialogueType, float delayTime, bool openAfter = false)
	{
		// dialogueType is stored before setValues and before any check, because endDialogue reads
		// it later even when the list is empty.
		dialogueType = aDialogueType;

		// Must run before any cached reference below is used; on the first call it also clears
		// setID.
		setValues();
		openCoverAfter = openAfter;
				
		// clear
		sceneQueue = new Queue<Dialogue>();

		// add to queuee
		foreach (Dialogue dialogue in aDialogueArray)
		{
			// setID takes the set id of the first dialogue that is enqueued while setID is still
			// empty.
			sceneQueue.Enqueue(dialogue);
			if (setID == string.Empty)
			{
				setID = dialogue.getDialogueSetId();
			}
		}

		// For these set ids the skip button is moved to (5000, 5000), out of view, rather than
		// disabled.
		if (setID == "10001" || setID == "10002" || setID == "10004" || setID == "10007" || setID == "10010" || setID == "10011")
		{
			skipButton.transform.localPosition = new Vector3(5000, 5000, 0);
		}

		// only for puzzle
		if (dialogueType == DialogueType.kDialogueTypeMidFirstPuzzlePhase
		    || dialogueType == DialogueType.kDialogueTypeMidFirstActionPhase
		    || dialogueType == DialogueType.kDialogueTypeMidFirstBoss
		    || dialogueType == DialogueType.kDialogueTypeEndFirstBattle)
		{
			// These four types hide the border and bottom background; every other type shows them.
			bgBorder.alpha = 0;
			bgBottom.alpha = 0;
		}
		else
		{
			bgBorder.alpha = 1;
			bgBottom.alpha = 1;
		}
		
		// With an empty list nothing below runs: the box stays hidden and no line is ever shown.
		if (sceneQueue.Count > 0)
		{
			// hide any images
			texL1.alpha = 0f;
			setL1 = false;
			texL2.alpha = 0f;
			setL2 = false;
			texR1.alpha = 0f;
			setR1 = false;
			texR2.alpha = 0f;
			setR2 = false;
			
			// clear text
			name.text = string.Empty;
			dialogueText.text = string.Empty;

			// hide arrows
			foreach (TweenAlpha ta in tapAlphaList)
			{
				// The arrow is a sprite and the tap prompt is a label, so each is hidden through
				// its own widget type.
				if (ta.gameObject.name == "DialogueTextBoxArrow")
				{
					ta.gameObject.GetComponent<UISprite>().alpha = 0f;
				}
				else
				{
					ta.gameObject.GetComponent<UILabel>().alpha = 0f;
				}
			}

			// tween in
			textboxTween.delay = delayTime;
			textboxTween.enabled = true;
			// Slides the box from off to on over 0.5 s, after delayTime. It passes this object and
			// "nextDialogueLine" as the callback target, the path through which the first line
			// appears.
			commonScreenObject.tweenPosition(textboxTween, new Vector3(0, textboxOff, 0), new Vector3(0, textboxOn, 0), .5f, this.gameObject, "nextDialogueLine");
			
			// close panel
			closePanel();
		}
	}

	//======================================================================
	// OPEN/CLOSE PANEL
	//======================================================================

	private void openPanel()
	{
	}
	
	private void closePanel()
	{
	}
	
	//======================================================================
	// SHOW DIALOGUE LINE
	//======================================================================
	
	private void nextDialogueLine()
	{
		// Shows the next queued line. Once the queue is empty it starts closing: the fade effect
		// ends (except for set 10011), the box slides out with endDialogue named as its callback,
		// and all four portraits slide away.
		if (sceneQueue.Count > 0)
		{
			// get DialogueItem
			showDialogueLine(sceneQueue.Dequeue());
		}
		else
		{
			if (setID != "10011")
			{
				endEffect();
			}
			textboxTween.delay = 0;
			textboxTween.enabled = true;
			// The box slides out from its current y rather than textboxOn, so it does not jump if
			// it is still mid-tween.
			commonScreenObject.tweenPosition(textboxTween, new Vector3(0, textboxTween.gameObject.transform.localPosition.y, 0), new Vector3(0, textboxOff, 0), .5f, this.gameObject, "endDialogue");

			// hide any images
			Vector3 texL1Pos = texL1.transform.localPosition;
			// Only x changes, so each portrait keeps its height and per-line y offset while it
			// slides 2000 units out.
			texL1Pos.x = -2000f;
			texL1Tween.delay = 0;
			texL1Tween.enabled = true;
			commonScreenObject.tweenPosition(texL1Tween, texL1.transform.localPosition, texL1Pos, .5f);

			Vector3 texL2Pos = texL2.transform.localPosition;
			texL2Pos.x = -2000f;
			texL2Tween.delay = 0;
			texL2Tween.enabled = true;
			commonScreenObject.tweenPosition(texL2Tween, texL2.transform.localPosition, texL2Pos, .5f);

			Vector3 texR1Pos = texR1.transform.localPosition;
			texR1Pos.x = 2000f;
			texR1Tween.delay = 0;
			texR1Tween.enabled = true;
			commonScreenObject.tweenPosition(texR1Tween, texR1.transform.localPosition, texR1Pos, .5f);

			Vector3 texR2Pos = texR2.transform.localPosition;
			texR2Pos.x = 2000f;
			texR2Tween.delay = 0;
			texR2Tween.enabled = true;
			commonScreenObject.tweenPosition(texR2Tween, texR2.transform.localPosition, texR2Pos, .5f);
		}
	}

	private void showDialogueLine(Dialogue aDialogue)
	{
		// Fades out any effect left from the previous line; if this line has its own effect,
		// showEffect below restarts the same flash tween.
		endEffect();

		// parse
		string aDialogueText = aDialogue.getDialogue();
		string aSpeakerName = aDialogue.getSpeakerName();
		float aWidth = aDialogue.getWidth();
		float aHeight = aDialogue.getHeight();
		float aX = aDialogue.getX();
		float aY = aDialogue.getY();
		int aFlip = aDialogue.getFlip();
		PositionType positionType = aDialogue.getPositionType();
		string imageName = aDialogue.getImageName();
		string aDialogueId = aDialogue.getDialogueId();
		string effect = aDialogue.getEffect();
		List<PositionType> dismissArray = aDialogue.getDismisssArray();

		// set text
		name.text = aSpeakerName;
		dialogueText.text = aDialogueText;
		float newTexWidth = aWidth;
		float newTexHeight = aHeight;

		// show images
		if (imageName != "NONE")
		{
			switch (positionType)
			{
			// The speaker's slot is loaded, placed at its default position plus the line's offset,
			// shown white at full alpha, and brought to the front depth of its pair. Other
			// occupied slots are tinted 70% grey. Example: Left1 with aX 20 and aY -10 lands at
			// (-330, -330) when texHeight is -320.
			case PositionType.kPositionTypeLeft1:
				texL1.mainTexture = getImage(imageName);
				Vector3 texL1Pos = l1DefaultPos;
				texL1Pos.x += aX;
				texL1Pos.y += aY;
				texL1.transform.localPosition = texL1Pos;
				texL1.GetComponent<UITexture>().MakePixelPerfect();
				texL1.transform.localScale = new Vector3(aFlip*texAutoScale, texAutoScale, 1);
				texL1.color = Color.white;
				texL1.alpha = 1f;
				texL1.depth = frontDepth;
				setL1 = true;
				if (setR1)
					texR1.color = new Color (.7f, .7f, .7f);
				if (setR2)
					texR2.color = new Color (.7f, .7f, .7f);
				if (setL2)
					texL2.color = new Color (.7f, .7f, .7f);
				break;
			case PositionType.kPositionTypeLeft2:
				texL2.mainTexture = getImage(imageName);
				Vector3 texL2Pos = l2DefaultPos;
				texL2Pos.x += aX;
				texL2Pos.y += aY;
				texL2.transform.localPosition = texL2Pos;
				texL2.GetComponent<UITexture>().MakePixelPerfect();
				texL2.transform.localScale = new Vector3(aFlip*texAutoScale, texAutoScale, 1);
				texL2.color = Color.white;
				texL2.alpha = 1f;
				texL2.depth = backDepth;
				setL2 = true;
				if (setR1)
					texR1.color = new Color (.7f, .7f, .7f);
				if (setR2)
					texR2.color = new Color (.7f, .7f, .7f);
				if (setL1)
					texL1.color = new Color (.7f, .7f, .7f);
				break;
			case PositionType.kPositionTypeRight1:
				texR1.mainTexture = getImage(imageName);
				Vector3 texR1Pos = r1DefaultPos;
				texR1Pos.x += aX;
				texR1Pos.y += aY;
				texR1.transform.localPosition = texR1Pos;
				texR1.GetComponent<UITexture>().MakePixelPerfect();
				texR1.transform.localScale = new Vector3(aFlip*texAutoScale, texAutoScale, 1);
				texR1.color = Color.white;
				texR1.alpha = 1f;
				texR1.depth = frontDepth;
				setR1 = true;
				if (setR2)
					texR2.color = new Color (.7f, .7f, .7f);
				if (setL1)
					texL1.color = new Color (.7f, .7f, .7f);
				if (setL2)
					texL2.color = new Color (.7f, .7f, .7f);
				break;
			case PositionType.kPositionTypeRight2:
				texR2.mainTexture = getImage(imageName);
				Vector3 texR2Pos = r2DefaultPos;
				texR2Pos.x += aX;
				texR2Pos.y += aY;
				texR2.transform.localPosition = texR2Pos;
				texR2.GetComponent<UITexture>().MakePixelPerfect();
				texR2.transform.localScale = new Vector3(aFlip*texAutoScale, texAutoScale, 1);
				texR2.color = Color.white;
				texR2.alpha = 1f;
				texR2.depth = backDepth;
				setR2 = true;
				if (setR1)
					texR1.color = new Color (.7f, .7f, .7f);
				if (setL1)
					texL1.color = new Color (.7f, .7f, .7f);
				if (setL2)
					texL2.color = new Color (.7f, .7f, .7f);
				break;
			}
		}

		// DISMISS IMAGES
		dismissImages(dismissArray);

		// SHOW EFFECTS
		showEffect(effect);

		// SHOW DIALOGUE SCENE
		showDialogueScene(aDialogueId);
		
		// Each line restarts the tap arrow and label fades from zero alpha, so the prompt
		// reappears fresh after every line.
		foreach (TweenAlpha ta in tapAlphaList)
		{
			ta.Reset();
			if (ta.gameObject.name == "DialogueTextBoxArrow")
			{
				ta.gameObject.GetComponent<UISprite>().alpha = 0f;
			}
			else
			{
				ta.gameObject.GetComponent<UILabel>().alpha = 0f;
			}
			ta.enabled = true;
		}
	}

	private void endDialogue()
	{	
		// Reached through the box's slide-out callback or directly from skipClick; the skip path
		// does not slide the box or portraits out.
		Player player = game.getPlayer();

		CommonAPI.debug("endDialogue " + dialogueType + " setID " + setID);

		// END DIALOGUE SCENE
		if (setID != "10011")
		{
			hideDialogueScene();
		}
		
		// START CORRESPONDING SCREEN
		if (setID == "10011")
		{
			// For set 10011 the scene is hidden and the battle tutorial is finished, whatever the
			// dialogue type.
			hideDialogueScene();
			ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();			
			viewController.finishBattleTutorial();
		}
		else
		{
			// The mid-battle types open a bubble dialogue for a fixed set id and then destroy this
			// dialogue. The first-battle start and end types record tutorial progress before
			// loading. Types not listed do nothing further.
			switch (dialogueType)
			{
			case DialogueType.kDialogueTypeStartFirstBattle:
				player.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusStartFirstBattle);
				ViewController view1 = GameObject.Find("ViewController").GetComponent<ViewController>();
				view1.startLoading(LoadingType.kLoadingTypeDialogueBeforeBattle);
				break;
			case DialogueType.kDialogueTypeMidFirstPuzzlePhase:
				GameData gd1 = game.getGameData();
				ViewController view2 = GameObject.Find("ViewController").GetComponent<ViewController>();
				view2.startBubbleDialogue(gd1.getDialogueBySetId("10003"));
				view2.destroyDialogue();
				break;
			case DialogueType.kDialogueTypeMidFirstActionPhase:
				GameData gd2 = game.getGameData();
				ViewController view3 = GameObject.Find("ViewController").GetComponent<ViewController>();
				view3.startBubbleDialogue(gd2.getDialogueBySetId("10005"));
				view3.destroyDialogue();
				break;
			case DialogueType.kDialogueTypeMidFirstBoss:
				GameData gd3 = game.getGameData();
				ViewController view4 = GameObject.Find("ViewController").GetComponent<ViewController>();
				view4.startBubbleDialogue(gd3.getDialogueBySetId("10106"));
				view4.destroyDialogue();
				break;
			case DialogueType.kDialogueTypeEndFirstBattle:
				player.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusEndFirstBattle2);
				ViewController view5 = GameObject.Find("ViewController").GetComponent<ViewController>();
				view5.startLoading(LoadingType.kLoadingTypeResultVictory);
				break;
			case DialogueType.kDialogueTypeBeforeBattle:
				ViewController viewController1 = GameObject.Find("ViewController").GetComponent<ViewController>();
				viewController1.startLoading(LoadingType.kLoadingTypeDialogueBeforeBattle);
				break;
			case DialogueType.kDialogueTypeAfterBattle:
				ViewController viewController2 = GameObject.Find("ViewController").GetComponent<ViewController>();
				viewController2.startLoading(LoadingType.kLoadingTypeDialogueAfterBattle);
				break;
			default:
				break;
			}
		}

	}
	
	//======================================================================
	// EFFECTS
	//======================================================================
	
	private void endEffect()
	{
		// Fades the flash from its current alpha to 0 over 0.5 s, and only when an effect is
		// active, so repeated calls are harmless.
		if (activeEffect != string.Empty)
		{
			flashTween.enabled = true;
			commonScreenObject.tweenAlpha(flashTween, cutsceneFlash.alpha, 0, .5f);
			activeEffect = string.Empty;
		}
	}

	/// <summary>
	/// FADEBLACK and FADEWHITE set the flash colour at zero alpha, then tween it to opaque. Any
	/// other string does nothing and leaves activeEffect empty.
	/// </summary>
	private void showEffect(string effect)
	{
		// FULL FLASH
		switch (effect)
		{
		case "FADEBLACK":
			cutsceneFlash.color = new Color(0, 0, 0, 0);
			flashTween.enabled = true;
			commonScreenObject.tweenAlpha(flashTween, 0, 1, .5f);
			activeEffect = effect;
			break;
			
		case "FADEWHITE":
			cutsceneFlash.color = new Color(1, 1, 1, 0);
			flashTween.enabled = true;
			commonScreenObject.tweenAlpha(flashTween, 0, 1, .5f);
			activeEffect = effect;
			break;	
		}
	}
	
	//======================================================================
	// IMAGES
	//======================================================================
	
	private void dismissImages(List<PositionType> aArray)
	{
		// Hides slots instantly and clears their flags, so they are no longer dimmed by later
		// speakers. Because this runs after the speaker is placed, a line that lists its own slot
		// hides that portrait again.
		foreach (PositionType position in aArray)
		{
			switch (position)
			{
			case PositionType.kPositionTypeLeft1:
				texL1.alpha = 0;
				setL1 = false;
				break;
				
			case PositionType.kPositionTypeLeft2:
				texL2.alpha = 0;
				setL2 = false;
				break;

			case PositionType.kPositionTypeRight1:
				texR1.alpha = 0;
				setR1 = false;
				break;

			case PositionType.kPositionTypeRight2:
				texR2.alpha = 0;
				setR2 = false;
				break;
			}
		}
	}

	private Texture getImage (string imageName) 
	{
		// Both portraits and scene backgrounds load from this same folder prefix.
		return commonScreenObject.loadTexture ("Texture/Characters/" + imageName);
	}
	
	//======================================================================
	// DIALOGUE SCENE ITEMS
	//======================================================================
	
	private void showDialogueScene(string aDialogueRefId)
	{
		// Rebuilds only when the ref id differs from the current one, so lines that share an id
		// keep their scene untouched.
		GameData gameData = game.getGameData();
		
		bool newBg = false;
		
		if (currentDialogueId != aDialogueRefId)
		{
			// destroy previous scene items
			foreach (GameObject sceneElem in sceneElemList)
			{
				commonScreenObject.destroyPrefabImmediate(sceneElem);
			}
			sceneElemList.Clear();
			
			// fade in
			bool fadeIn = false;
			// Elements fade in only when going from no scene ("-1") to a real id; when switching
			// between two scenes they appear at full alpha at once.
			if (currentDialogueId == "-1" && aDialogueRefId != "-1")
			{
				fadeIn = true;
			}

			float sceneElemInitAlpha = 0f;
			if (!fadeIn)
			{
				sceneElemInitAlpha = 1f;
			}
			
			currentDialogueId = aDialogueRefId;
			// The scene contents come from a separate Dialogue looked up by this ref id, not from
			// the line passed to showDialogueLine.
			currentDialogue = gameData.getDialogueByRefId(currentDialogueId);

			// get all
			GameObject dialogueGroup = GameObject.Find("Panel_Dialogue");
			string item = string.Empty;
			float x = 0f;
			float y = 0f;
			float scale = 1f;
			float flip = 1f;
			int frameRate = 0;
			string effect = string.Empty;
			GameObject bgItem = null;
		
			foreach (DialogueScene dialogueScene in currentDialogue.getDialogueSceneArray())
			{
				item = dialogueScene.getItem();
				effect = dialogueScene.getEffect();
		
				switch (dialogueScene.getSceneType()) 
				{
				case SceneType.kSceneTypeBg:
					sceneBG.mainTexture = getImage(item);
					sceneBG.alpha = sceneElemInitAlpha;
					newBg = true;
					break;
				
				case SceneType.kSceneTypeFgStatic:
					x = dialogueScene.getX();
					// Foreground y is raised by 250 from the stored value; x, scale and flip are
					// used as given, with flip setting the sign of the x scale.
					y = dialogueScene.getY() + 250f;
					scale = dialogueScene.getScale();
					flip = dialogueScene.getFlip();
					bgItem = commonScreenObject.createPrefab(dialogueGroup, "DialogueElement" + item, "Prefab/Dialogue/DialogueElement",new Vector3(x,y,0), new Vector3(scale * flip, scale, 1));
					UISprite image1 = bgItem.GetComponentInChildren<UISprite>();
					image1.spriteName = item;
					image1.MakePixelPerfect();
					image1.alpha = sceneElemInitAlpha;
					sceneElemList.Add(bgItem);
					break;
					
				case SceneType.kSceneTypeFgAnimation:
					x = dialogueScene.getX();
					y = dialogueScene.getY() + 250f;
					scale = dialogueScene.getScale();
					flip = dialogueScene.getFlip();	
					frameRate = dialogueScene.getFramerate();	
					bgItem = commonScreenObject.createPrefab(dialogueGroup, "DialogueElement" + item, "Prefab/Dialogue/DialogueElement",new Vector3(x,y,0), new Vector3(scale * flip, scale, 1));			
					UISprite image2 = bgItem.GetComponentInChildren<UISprite>();
					image2.spriteName = item + "_1";
					image2.spriteName = item;
					image2.MakePixelPerfect();
					image2.alpha = sceneElemInitAlpha;
					UISpriteAnimation sa = bgItem.GetComponentInChildren<UISpriteAnimation>();
					// The animation cycles sprites whose names start with item, at the line's
					// frame rate; a frame rate of 0 gives no frame advance.
					sa.namePrefix = item;
					sa.framesPerSecond = frameRate;
					sceneElemList.Add(bgItem);
					break;
				}
			}

			// no bg
			if (!newBg)
			{
				// A scene without a background entry hides the previous background rather than
				// keeping it.
				CommonAPI.debug ("NO BG");
				sceneBG.alpha = 0;
			}

			// Only the fade-in case tweens; the non-fade case already set the alphas to 1 above.
			if (fadeIn)
			{
				if (newBg)
				{
					CommonAPI.debug ("FADE IN BG");
					TweenAlpha tweenAlpha = sceneBG.gameObject.GetComponent<TweenAlpha>();
					tweenAlpha.enabled = true;
					commonScreenObject.tweenAlpha(tweenAlpha, 0, 1, 0.5f);
				}

				foreach (GameObject sceneElem in sceneElemList)
				{
					CommonAPI.debug ("FADE IN ELEM " + sceneElem.gameObject.name);
					TweenAlpha tweenAlpha = sceneElem.GetComponentInChildren<TweenAlpha>();
					tweenAlpha.enabled = true;
					commonScreenObject.tweenAlpha(tweenAlpha, 0, 1, 0.5f);
				}
			}
		}
	}
	
	private void hideDialogueScene()
	{
		// Fades the background and the elements from their current alpha to 0. The elements stay
		// in sceneElemList and are destroyed only at the next id change.
		TweenAlpha tweenAlpha = sceneBG.gameObject.GetComponent<TweenAlpha>();
		tweenAlpha.enabled = true;
		commonScreenObject.tweenAlpha(tweenAlpha, sceneBG.alpha, 0, 0.5f);
		
		foreach (GameObject sceneElem in sceneElemList)
		{
			UISprite image = sceneElem.GetComponentInChildren<UISprite>();
			TweenAlpha tweenAlpha2 = sceneElem.GetComponentInChildren<TweenAlpha>();
			tweenAlpha2.enabled = true;
			commonScreenObject.tweenAlpha(tweenAlpha2, image.alpha, 0, 0.5f);
		}
	}

	//======================================================================
	// BUTTON
	//======================================================================
	
	private void skipDialogueScene()
	{
		// Emptying the queue makes nextDialogueLine take its closing path at once.
		sceneQueue = new Queue<Dialogue>();
		nextDialogueLine();
	}
	
	/// <summary>
	/// Each tap advances exactly one line; a tap after the queue is empty runs the closing path
	/// again.
	/// </summary>
	public void tapClick()
	{
		CommonAPI.debug("tap click");
		nextDialogueLine();
	}
	
	public void skipClick()
	{
		CommonAPI.debug("skip click " + setID);
		// Skipping jumps straight to endDialogue, so any lines left in the queue are never shown.
		audioController.playButtonAudio();
		endDialogue();
	}
}
