/*
 * Holds one dialogue line with its speaker, image, placement and display order, plus the screen
 * positions it dismisses and the scene items shown with it. Both lists start empty and are filled
 * by the caller through addDismiss and addDialogueScene. Index lookups past the end return a blank
 * value instead of null: either the blank position enum or a new blank scene. DialogueScene holds
 * one scene item's values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Dialogue {
	
	private string dialogueId;
	private string dialogueRefId;
	private string dialogueSetId;
	private string dialogue;
	private string speakerName;
	private string imageName;
	private string effect;
	private float x;
	private float y;
	private float width;
	private float height;
	private int flip;
	private int displayOrder;
	private PositionType positionType;
	private List<PositionType> dismissArray;
	private List<DialogueScene> sceneArray;
	
	public Dialogue(string aDialogueId, string aDialogueRefId, string aDialogueSetId, string aDialogue, string aSpeakerName, string aImageName, 
					string aEffect, float aX, float aY, float aWidth, float aHeight, int aFlip, int aDisplayOrder, PositionType aPositionType ) {
		this.dialogueId = aDialogueId;
		this.dialogueRefId = aDialogueRefId;
		this.dialogueSetId = aDialogueSetId;
		this.dialogue = aDialogue;
		this.speakerName = aSpeakerName;
		this.imageName = aImageName;
		this.effect = aEffect;
		this.x = aX;
		this.y = aY;
		this.width = aWidth;
		this.height = aHeight;
		this.flip = aFlip;
		this.displayOrder = aDisplayOrder;
		this.positionType = aPositionType;
		
		this.dismissArray = new List<PositionType>();
		this.sceneArray = new List<DialogueScene>();
	}
	
	public void clearDismiss() {
		this.dismissArray.Clear();
	}
	
	/// <summary>
	/// Appends without checking for duplicates, so the same position can appear more than once.
	/// </summary>
	public void addDismiss(PositionType aType) {
		this.dismissArray.Add(aType);
	}
	
	/// <summary>
	/// Returns the live list, so changes made through it affect this dialogue.
	/// </summary>
	public List<PositionType> getDismisssArray() {
		return this.dismissArray;
	}
	
	public PositionType getDismiss(int aIndex) {
		// An index past the end returns kPositionTypeBlank, which a caller can test for.
		if(aIndex < this.dismissArray.Count) {
			return this.dismissArray[aIndex];
		}
		return PositionType.kPositionTypeBlank;
	}
	
	public void clearDialogueScene() {
		this.sceneArray.Clear();
	}
	
	/// <summary>
	/// Builds the scene from the given values and appends it, so scene order follows call order.
	/// </summary>
	public void addDialogueScene(string aSceneId, string aSceneRefId, string aItem, string aEffect, int aFramerate, float aX, float aY, float aScale, float aFlip, SceneType aSceneType) {
		this.sceneArray.Add(new DialogueScene(aSceneId, aSceneRefId, aItem, aEffect, aFramerate, aX, aY, aScale, aFlip, aSceneType));
	}
	
	public List<DialogueScene> getDialogueSceneArray() {
		return this.sceneArray;
	}
	
	public DialogueScene getDialogueScene(int aIndex) {
		if(aIndex < this.sceneArray.Count) {
			return this.sceneArray[aIndex];
		}
		// The fallback is a new scene with empty strings and zeros on each call; changes made to
		// it are not kept.
		return new DialogueScene("", "", "", "", 0, 0.0f, 0.0f, 0.0f, 0.0f, SceneType.kSceneTypeBlank);
	}
	
	public string getDialogueId() {
		return this.dialogueId;
	}
	
	public string getDialogueRefId() {
		return this.dialogueRefId;
	}
	
	public string getDialogueSetId() {
		return this.dialogueSetId;
	}
	
	public string getDialogue() {
		return this.dialogue;
	}
	
	public string getSpeakerName() {
		return this.speakerName;
	}
	
	public string getImageName() {
		return this.imageName;
	}
	
	public string getEffect() {
		return this.effect;
	}
	
	public float getX() {
		return this.x;
	}
	
	public float getY() {
		return this.y;
	}
	
	public float getWidth() {
		return this.width;
	}
	
	public float getHeight() {
		return this.height;
	}
	
	public int getFlip() {
		return this.flip;
	}
	
	public int getDisplayOrder() {
		return this.displayOrder;
	}
	
	public PositionType getPositionType() {
		return this.positionType;
	}
	
}

/// <summary>
/// Created by Dialogue.addDialogueScene or as a blank fallback; its values are set once in the
/// constructor and have no setters.
/// </summary>
public class DialogueScene {
	
	private string sceneId;
	private string sceneRefId;
	private string item;
	private string effect;
	private int framerate;
	private float x;
	private float y;
	private float scale;
	private float flip;
	private SceneType sceneType;
	
	public DialogueScene(string aSceneId, string aSceneRefId, string aItem, string aEffect, int aFramerate, float aX, float aY, float aScale, float aFlip, SceneType aSceneType) {
		this.sceneId = aSceneId;
		this.sceneRefId = aSceneRefId;
		this.item = aItem;
		this.effect = aEffect;
		this.framerate = aFramerate;
		this.x = aX;
		this.y = aY;
		this.scale = aScale;
		this.flip = aFlip;
		this.sceneType = aSceneType;
	}
	
	public string getSceneId() {
		return this.sceneId;
	}
	
	public string getSceneRefId() {
		return this.sceneRefId;
	}
	
	public string getItem() {
		return this.item;
	}
	
	public string getEffect() {
		return this.effect;
	}
	
	public int getFramerate() {
		return this.framerate;
	}
	
	public float getX() {
		return this.x;
	}
	
	public float getY() {
		return this.y;
	}
	
	public float getScale() {
		return this.scale;
	}
	
	public float getFlip() {
		return this.flip;
	}
	
	public SceneType getSceneType() {
		return this.sceneType;
	}
	
}
