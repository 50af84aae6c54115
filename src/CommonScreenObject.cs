using UnityEngine;
using SmoothMoves;

/// <summary>
/// Scene object that makes and removes the screens' prefabs, starts their tweens and animations,
/// turns their clicks and images on and off and loads their textures.
/// </summary>
public class CommonScreenObject : MonoBehaviour {

	//PREFABS
	//----------------------------------------------------------------------------------------
	//the object of that name if it is already there (under the parent, or anywhere active), else a new one from the prefab
	public GameObject createPrefab(GameObject aParent, string aName, string aPrefabPath, Vector3 aLocalPosition, Vector3 aLocalScale){
		GameObject obj = null;
		if(aParent != null){
			Transform child = aParent.transform.Find(aName);
			if(child != null){
				obj = child.gameObject;
			}
		}
		if(obj == null){
			obj = GameObject.Find(aName);
		}
		if(obj != null){
			return obj;
		}

		obj = Instantiate(Resources.Load(aPrefabPath)) as GameObject;
		obj.name = aName;
		if(aParent != null){
			obj.transform.parent = aParent.transform;
		}
		obj.transform.localPosition = aLocalPosition;
		obj.transform.localScale = aLocalScale;
		return obj;
	}

	public void destroyPrefab(GameObject aObject){
		if(aObject != null){
			Destroy(aObject);
		}
	}

	public void destroyPrefabImmediate(GameObject aObject){
		if(aObject != null){
			DestroyImmediate(aObject);
		}
	}

	public void destroyPrefabDelay(GameObject aObject, float aDelay){
		if(aObject != null){
			Destroy(aObject, aDelay);
		}
	}

	//CLICK AND IMAGE
	//----------------------------------------------------------------------------------------
	//the colliders of the object and all its children, inactive ones too
	public void enableClick(GameObject aObject, bool aEnable){
		foreach(Collider collider in aObject.GetComponentsInChildren<Collider>(true)){
			collider.enabled = aEnable;
		}
	}

	//the widgets of the object and all its children; the objects stay active
	public void showImage(GameObject aObject, bool aShow){
		foreach(UIWidget widget in aObject.GetComponentsInChildren<UIWidget>(true)){
			widget.enabled = aShow;
		}
	}

	//TEXTURE
	//----------------------------------------------------------------------------------------
	public Texture loadTexture(string aPath){
		return Resources.Load(aPath) as Texture;
	}

	//ANIMATION
	//----------------------------------------------------------------------------------------
	public void playAnimation(BoneAnimation aAnimation, string aClip){
		aAnimation.Play(aClip);
	}

	//played when the current clip ends
	public void queueAnimation(BoneAnimation aAnimation, string aClip){
		aAnimation.PlayQueued(aClip);
	}

	//TWEENS
	//set from, to and duration, the method to call on the receiver when done, and play from the beginning
	//----------------------------------------------------------------------------------------
	public void tweenPosition(TweenPosition aTween, Vector3 aFrom, Vector3 aTo, float aDuration, GameObject aEventReceiver = null, string aCallWhenFinished = ""){
		aTween.from = aFrom;
		aTween.to = aTo;
		playTween(aTween, aDuration, aEventReceiver, aCallWhenFinished);
	}

	public void tweenAlpha(TweenAlpha aTween, float aFrom, float aTo, float aDuration, GameObject aEventReceiver = null, string aCallWhenFinished = ""){
		aTween.from = aFrom;
		aTween.to = aTo;
		playTween(aTween, aDuration, aEventReceiver, aCallWhenFinished);
	}

	public void tweenScale(TweenScale aTween, Vector3 aFrom, Vector3 aTo, float aDuration, GameObject aEventReceiver = null, string aCallWhenFinished = ""){
		aTween.from = aFrom;
		aTween.to = aTo;
		playTween(aTween, aDuration, aEventReceiver, aCallWhenFinished);
	}

	public void tweenRotation(TweenRotation aTween, Vector3 aFrom, Vector3 aTo, float aDuration, GameObject aEventReceiver = null, string aCallWhenFinished = ""){
		aTween.from = aFrom;
		aTween.to = aTo;
		playTween(aTween, aDuration, aEventReceiver, aCallWhenFinished);
	}

	public void tweenColor(TweenColor aTween, Color aFrom, Color aTo, float aDuration, GameObject aEventReceiver = null, string aCallWhenFinished = ""){
		aTween.from = aFrom;
		aTween.to = aTo;
		playTween(aTween, aDuration, aEventReceiver, aCallWhenFinished);
	}

	private void playTween(UITweener aTween, float aDuration, GameObject aEventReceiver, string aCallWhenFinished){
		aTween.duration = aDuration;
		aTween.eventReceiver = aEventReceiver;
		aTween.callWhenFinished = aCallWhenFinished;
		aTween.ResetToBeginning();
		aTween.enabled = true;
	}
}
