/*
 * Builds, animates and removes the battle-screen pieces for both sides: a suit, a mount and a pet
 * for the player (the pet only if it has a ref id) and for the opponent. It also drives the charge
 * power-ball effect and the five-band damage meter. Most pieces are found again by name
 * ("PlayerSuit", "PlayerMount" or "PlayerPet" plus the ref id), so the later attack, charge and
 * off-screen methods only work on objects whose names the creation methods built from the same
 * ids. For the meter, resetDamageMeter must run first to fill damageBarValueList and zero
 * displayDamage. After that, updateDamageMeter eases displayDamage toward the gauge value for the
 * current battleState, and in the drain state it hands off to finishDamageDrain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleController : MonoBehaviour
{
	/// <summary>
	/// Turns off the vine script without removing it; nothing happens when no object named
	/// "vineBase" is in the scene.
	/// </summary>
	public void pauseVine ()
	{
		GameObject vineBase = GameObject.Find ("vineBase");

		if (vineBase != null) {
			BattleVineController scriptVine = vineBase.GetComponent<BattleVineController> ();

			scriptVine.setScriptActive (false);
		}
	}

	/// <summary>
	/// Returns true only when a "vineBase" object was found and its script switched back on, so
	/// callers can tell whether a vine was there to resume.
	/// </summary>
	public bool unpauseVine ()
	{
		GameObject vineBase = GameObject.Find ("vineBase");
		bool isUnpaused = false;

		if (vineBase != null) {
			BattleVineController scriptVine = vineBase.GetComponent<BattleVineController> ();

			scriptVine.setScriptActive (true);

			isUnpaused = true;
		}

		return isUnpaused;
	}

	/// <summary>
	/// Passing false skips turning clicks on Panel_BattleGem back on. The vine base and the
	/// "playerTouch" object are destroyed either way.
	/// </summary>
	public void destroyVine (bool enableClick = true)
	{
		if (enableClick) {
			commonScreenObject.enableClick (GameObject.Find ("Panel_BattleGem"), true);
		}

		GameObject vineObject = GameObject.Find ("vineBase");
		commonScreenObject.destroyPrefabImmediate (vineObject);

		vineObject = GameObject.Find ("playerTouch");
		commonScreenObject.destroyPrefabImmediate (vineObject);
	}

	/// <summary>
	/// The suit and mount must be non-null, but the pet may be null or have an empty ref id, in
	/// which case no pet is built and null is passed on to the entry tween.
	/// </summary>
	private void createScreenAvatar (Suit aSuit, Mount aMount, Pet aPet)
	{
		// The same root name, path, position and scale are passed here by every method in this
		// file that needs the avatar root.
		GameObject avatarRootObject = commonScreenObject.createPrefab (GameObject.Find ("Anchor_back"),
			"Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3 (0f, 165, 0f), Vector3.one);

		if (avatarRootObject != null) {
			// Only the x of the charge marker is used; every piece sits at y 0 on the root.
			Vector3 centerChargePosition = GameObject.Find ("PlayerChargePosition").transform.localPosition;

			// Replace shader on suits to use alpha tint
			Shader alphaShader = Resources.Load ("Custom Shaders/Alpha Blended 20") as Shader;

			// Suits
			GameObject suitObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerSuit" + aSuit.getSuitRefId (),
				"Animation/Suits/" + aSuit.getSuitRefId () + "/" + aSuit.getSuitRefId (), new Vector3 (centerChargePosition.x, 0f, -101), Vector3.one);
			// Each piece gets the alpha-blended shader on its first bone-animation material, so
			// that material can take an alpha tint.
			SmoothMoves.BoneAnimation suitAnim = suitObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			suitAnim.mMaterials [0].shader = alphaShader;
			// Move plays while the piece slides in and Idle is queued to follow, so the piece
			// settles into its idle loop without another call.
			commonScreenObject.playAnimation (suitAnim, "Move");
			commonScreenObject.queueAnimation (suitAnim, "Idle");

			// Mounts
			GameObject mountObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerMount" + aMount.getMountRefId (),
				"Animation/Mounts/" + aMount.getMountRefId () + "/" + aMount.getMountRefId (), new Vector3 (centerChargePosition.x, 0f, -100), Vector3.one);
			SmoothMoves.BoneAnimation mountAnim = mountObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			mountAnim.mMaterials [0].shader = alphaShader;
			commonScreenObject.playAnimation (mountAnim, "Move");
			commonScreenObject.queueAnimation (mountAnim, "Idle");

			// Pets
			GameObject petObject = null;
			if ((aPet != null) && (aPet.getPetRefId () != string.Empty)) {
				// The pet starts 150 units left of the charge marker, behind the suit and mount.
				petObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerPet" + aPet.getPetRefId (),
					"Animation/Pets/" + aPet.getPetRefId () + "/" + aPet.getPetRefId (), new Vector3 (centerChargePosition.x - 150, 0f, -100), Vector3.one);
				SmoothMoves.BoneAnimation petAnim = petObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
				petAnim.mMaterials [0].shader = alphaShader;
				commonScreenObject.playAnimation (petAnim, "Move");
				commonScreenObject.queueAnimation (petAnim, "Idle");
			}

			// Hands the new pieces to the entry tween, which moves them to fixed targets.
			moveAvatarIntoScreen (suitObject, mountObject, petObject);
		}
	}

	private void setPowerUp ()
	{
		// powerUpHandler runs as a coroutine on this MonoBehaviour, so it stops if this component
		// is disabled or destroyed.
		StartCoroutine(powerUpHandler());
	}

	/// <summary>
	/// Mirror of createScreenAvatar for the opponent: a scale of (-1, 1, 1) flips every piece to
	/// face left, pieces start at fixed x 300 (pet at 450), no alpha shader is set, and the pet is
	/// always built.
	/// </summary>
	private void createScreenAvatarOpponent (Suit aSuit, Mount aMount, Pet aPet)
	{
		GameObject avatarRootObject = commonScreenObject.createPrefab (GameObject.Find ("Anchor_back"),
			"Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3 (0f, 165, 0f), Vector3.one);

		if (avatarRootObject != null) {
			// Suits
			GameObject suitObject = commonScreenObject.createPrefab (avatarRootObject, "OpponentSuit" + aSuit.getSuitRefId (),
				"Animation/Suits/" + aSuit.getSuitRefId () + "/" + aSuit.getSuitRefId (), new Vector3 (300f, 0f, -101), new Vector3 (-1f, 1f, 1f));
			SmoothMoves.BoneAnimation suitAnim = suitObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (suitAnim, "Move");
			commonScreenObject.queueAnimation (suitAnim, "Idle");

			// Mounts
			GameObject mountObject = commonScreenObject.createPrefab (avatarRootObject, "OpponentMount" + aMount.getMountRefId (),
				"Animation/Mounts/" + aMount.getMountRefId () + "/" + aMount.getMountRefId (), new Vector3 (300f, 0f, -100), new Vector3 (-1f, 1f, 1f));
			SmoothMoves.BoneAnimation mountAnim = mountObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (mountAnim, "Move");
			commonScreenObject.queueAnimation (mountAnim, "Idle");

			// Pets
			GameObject petObject = commonScreenObject.createPrefab (avatarRootObject, "OpponentPet" + aPet.getPetRefId (),
				"Animation/Pets/" + aPet.getPetRefId () + "/" + aPet.getPetRefId (), new Vector3 (450f, 0f, -100), new Vector3 (-1f, 1f, 1f));
			SmoothMoves.BoneAnimation petAnim = petObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (petAnim, "Move");
			commonScreenObject.queueAnimation (petAnim, "Idle");

			moveAvatarIntoScreenOpponent (suitObject, mountObject, petObject);
		}
	}

	/// <summary>
	/// Swaps the opponent's pieces for new ones. Each kind is removed first and then rebuilt with
	/// the new ref ids, and the same entry tween is replayed.
	/// </summary>
	public void updateScreenAvatarOpponent (Suit aSuit, Mount aMount, Pet aPet)
	{
		GameObject avatarRootObject = commonScreenObject.createPrefab (GameObject.Find ("Anchor_back"),
			"Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3 (0f, 165, 0f), Vector3.one);

		if (avatarRootObject != null) {
			// Suits
			GameObject suitObject = findOpponentObject (avatarRootObject, "OpponentSuit");
			if (suitObject != null) {
				// Only the first child that matches the prefix is removed, so there is at most one
				// of each kind to clear when the pieces were built by these methods.
				commonScreenObject.destroyPrefabImmediate (suitObject);
			}
			suitObject = commonScreenObject.createPrefab (avatarRootObject, "OpponentSuit" + aSuit.getSuitRefId (),
				"Animation/Suits/" + aSuit.getSuitRefId () + "/" + aSuit.getSuitRefId (), new Vector3 (300f, 0f, -101), new Vector3 (-1f, 1f, 1f));
			SmoothMoves.BoneAnimation suitAnim = suitObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (suitAnim, "Move");
			commonScreenObject.queueAnimation (suitAnim, "Idle");

			// Mounts
			GameObject mountObject = findOpponentObject (avatarRootObject, "OpponentMount");
			if (mountObject != null) {
				commonScreenObject.destroyPrefabImmediate (mountObject);
			}
			mountObject = commonScreenObject.createPrefab (avatarRootObject, "OpponentMount" + aMount.getMountRefId (),
				"Animation/Mounts/" + aMount.getMountRefId () + "/" + aMount.getMountRefId (), new Vector3 (300f, 0f, -100), new Vector3 (-1f, 1f, 1f));
			SmoothMoves.BoneAnimation mountAnim = mountObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (mountAnim, "Move");
			commonScreenObject.queueAnimation (mountAnim, "Idle");

			// Pets
			GameObject petObject = findOpponentObject (avatarRootObject, "OpponentPet");
			if (petObject != null) {
				commonScreenObject.destroyPrefabImmediate (petObject);
			}
			petObject = commonScreenObject.createPrefab (avatarRootObject, "OpponentPet" + aPet.getPetRefId (),
				"Animation/Pets/" + aPet.getPetRefId () + "/" + aPet.getPetRefId (), new Vector3 (450f, 0f, -100), new Vector3 (-1f, 1f, 1f));
			SmoothMoves.BoneAnimation petAnim = petObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (petAnim, "Move");
			commonScreenObject.queueAnimation (petAnim, "Idle");

			moveAvatarIntoScreenOpponent (suitObject, mountObject, petObject);
		}
	}

	// the opponent's suit, mount or pet now on the avatar root, whichever its id
	private GameObject findOpponentObject (GameObject aRoot, string aPrefix)
	{
		// Children are checked in transform order, and the first name starting with the prefix
		// wins; null means no piece of that kind exists yet.
		foreach (Transform child in aRoot.transform) {
			if (child.name.StartsWith (aPrefix)) {
				return child.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Every piece tweens over 2 seconds from 400 units left of its target to the target. For the
	/// suit that is x -700 to -300, and for the pet x -850 to -450.
	/// </summary>
	private void moveAvatarIntoScreen (GameObject aPlayerSuit, GameObject aPlayerMount, GameObject aPlayerPet)
	{
		Vector3 suitPos = new Vector3 (-300f, 0, -101);
		int xDistance = 400;
		TweenPosition suitPosTween = aPlayerSuit.GetComponent<TweenPosition> ();
		commonScreenObject.tweenPosition (suitPosTween, new Vector3 (suitPos.x - xDistance, suitPos.y, suitPos.z), suitPos, 2f, null, string.Empty);

		Vector3 mountPos = new Vector3 (-300f, 0, -100);
		TweenPosition mountPosTween = aPlayerMount.GetComponent<TweenPosition> ();
		// Only the mount tween carries a callback, so "moveAvatarIntoScreenComplete" is sent once
		// for the whole avatar, not once per piece.
		commonScreenObject.tweenPosition (mountPosTween, new Vector3 (mountPos.x - xDistance, mountPos.y, mountPos.z), mountPos, 2f, this.gameObject, "moveAvatarIntoScreenComplete");

		// A null pet, as passed when the player has none, gets no tween.
		if (aPlayerPet != null) {
			Vector3 petPos = new Vector3 (-450f, 0, -100);
			TweenPosition petPosTween = aPlayerPet.GetComponent<TweenPosition> ();
			commonScreenObject.tweenPosition (petPosTween, new Vector3 (petPos.x - xDistance, petPos.y, petPos.z), petPos, 2f, null, string.Empty);
		}
	}

	/// <summary>
	/// Same timing as the player's entry but from the right. Targets are x 300 for the suit and
	/// mount and 450 for the pet, each starting 400 units further right, for example 700 to 300.
	/// </summary>
	private void moveAvatarIntoScreenOpponent (GameObject aPlayerSuit, GameObject aPlayerMount, GameObject aPlayerPet)
	{
		Vector3 suitPos = new Vector3 (300f, 0, -101);
		int xDistance = 400;
		TweenPosition suitPosTween = aPlayerSuit.GetComponent<TweenPosition> ();
		commonScreenObject.tweenPosition (suitPosTween, new Vector3 (suitPos.x + xDistance, suitPos.y, suitPos.z), suitPos, 2f, null, string.Empty);

		Vector3 mountPos = new Vector3 (300f, 0, -100);
		TweenPosition mountPosTween = aPlayerMount.GetComponent<TweenPosition> ();
		// As on the player side, only the mount tween reports completion, through
		// "moveAvatarIntoScreenOpponentComplete".
		commonScreenObject.tweenPosition (mountPosTween, new Vector3 (mountPos.x + xDistance, mountPos.y, mountPos.z), mountPos, 2f, this.gameObject, "moveAvatarIntoScreenOpponentComplete");

		if (aPlayerPet != null) {
			Vector3 petPos = new Vector3 (450f, 0, -100);
			TweenPosition petPosTween = aPlayerPet.GetComponent<TweenPosition> ();
			commonScreenObject.tweenPosition (petPosTween, new Vector3 (petPos.x + xDistance, petPos.y, petPos.z), petPos, 2f, null, string.Empty);
		}
	}

	/// <summary>
	/// Empties the power ball and the action bar first, then throws each player piece from where it
	/// stands now to (-700, 100) over 0.8 seconds while rotating it 90 degrees about z.
	/// </summary>
	private void flyPlayerOffScreen ()
	{
		audioController.playIzecFlyAudio ();
		// With 0 damage the ratio becomes 0, so every power-ball particle shrinks to size and
		// emission 0 and the action bar reads empty.
		updateChargePowerBall(0);

		Suit suit = game.getPlayer ().getSuit ();
		Mount mount = game.getPlayer ().getMount (); 
		Pet pet = game.getPlayer ().getPet ();

		int xDistance = 400;

		GameObject flyingSuitObject = GameObject.Find ("PlayerSuit" + suit.getSuitRefId());

		Vector3 flyingSuitPos = new Vector3 (-300f, 100, -101);
		TweenPosition flyingSuitPosTween = flyingSuitObject.GetComponent<TweenPosition> ();
		commonScreenObject.tweenPosition (flyingSuitPosTween, flyingSuitObject.transform.localPosition,
			new Vector3 (flyingSuitPos.x - xDistance, flyingSuitPos.y, flyingSuitPos.z), 0.8f, null, string.Empty);

		// A new TweenRotation is added on each call rather than reusing one already on the object.
		TweenRotation flyingSuitRotTween = flyingSuitObject.AddComponent<TweenRotation> ();
		commonScreenObject.tweenRotation (flyingSuitRotTween, Vector3.zero, new Vector3 (0, 0, 90), 0.8f, null, string.Empty);

		GameObject flyingMountObject = GameObject.Find ("PlayerMount" + mount.getMountRefId());
		Vector3 flyingMountPos = new Vector3 (-300f, 100, -100);
		TweenPosition flyingMountPosTween = flyingMountObject.GetComponent<TweenPosition> ();
		commonScreenObject.tweenPosition (flyingMountPosTween, flyingMountObject.transform.localPosition,
			new Vector3 (flyingMountPos.x - xDistance, flyingMountPos.y, flyingMountPos.z), 0.8f, null, string.Empty);

		TweenRotation flyingMountRotTween = flyingMountObject.AddComponent<TweenRotation> ();
		commonScreenObject.tweenRotation (flyingMountRotTween, Vector3.zero, new Vector3 (0, 0, 90), 0.8f, null, string.Empty);

		// May not have a pet, so have to check that the pet is valid first.
		GameObject flyingPetObject = GameObject.Find ("PlayerPet" + pet.getPetRefId());
		if (flyingPetObject != null)
		{
			Vector3 flyingPetPos = new Vector3 (-300f, 100, -100);
			TweenPosition flyingPetPosTween = flyingPetObject.GetComponent<TweenPosition> ();
			commonScreenObject.tweenPosition (flyingPetPosTween, flyingPetObject.transform.localPosition,
				new Vector3 (flyingPetPos.x - xDistance, flyingPetPos.y, flyingPetPos.z), 0.8f, null, string.Empty);

			TweenRotation flyingPetRotTween = flyingPetObject.AddComponent<TweenRotation> ();
			commonScreenObject.tweenRotation (flyingPetRotTween, Vector3.zero, new Vector3 (0, 0, 90), 0.8f, null, string.Empty);
		}
	}

	/// <summary>
	/// Moves each player piece 1200 units to the right of its current local position over 2.5
	/// seconds; unlike flyPlayerOffScreen, it adds no rotation and plays no sound.
	/// </summary>
	private void runPlayerOffscreen ()
	{
		Suit suit = game.getPlayer ().getSuit ();
		Mount mount = game.getPlayer ().getMount ();
		Pet pet = game.getPlayer ().getPet ();

		// Suit run off
		GameObject flyingSuitObject = GameObject.Find ("PlayerSuit" + suit.getSuitRefId());
		// The target is taken from the current position, so pieces that have already moved off
		// still shift a further 1200 units.
		Vector3 flyingAvatarPos = flyingSuitObject.transform.localPosition;
		flyingAvatarPos.x += 1200;
		TweenPosition flyingSuitPosTween = flyingSuitObject.GetComponent<TweenPosition> ();
		commonScreenObject.tweenPosition (flyingSuitPosTween, flyingSuitObject.transform.localPosition,
			flyingAvatarPos, 2.5f, null, string.Empty);
		
		// Mount run off
		GameObject flyingMountObject = GameObject.Find ("PlayerMount" + mount.getMountRefId());
		Vector3 flyingMountPos = flyingMountObject.transform.localPosition;
		flyingMountPos.x += 1200;
		TweenPosition flyingMountPosTween = flyingMountObject.GetComponent<TweenPosition> ();
		commonScreenObject.tweenPosition (flyingMountPosTween, flyingMountObject.transform.localPosition,
			flyingMountPos, 2.5f, null, string.Empty);
		
		// Pet run off
		GameObject flyingPetObject = GameObject.Find ("PlayerPet" + pet.getPetRefId());
		if (flyingPetObject != null)
		{
			Vector3 flyingPetPos = flyingPetObject.transform.localPosition;
			flyingPetPos.x += 1200;
			TweenPosition flyingPetPosTween = flyingPetObject.GetComponent<TweenPosition> ();
			commonScreenObject.tweenPosition (flyingPetPosTween, flyingPetObject.transform.localPosition,
				flyingPetPos, 2.5f, null, string.Empty);
		}
	}

	/// <summary>
	/// Plays Attack with Idle queued on the suit and mount only; the pet is not animated.
	/// </summary>
	private void playerAttackOpponent (GemType aType, bool aIsSpiritAttack)
	{
		Player player = game.getPlayer();
		Suit suit = player.getSuit();
		Mount mount = player.getMount();

		// Suit anim
		GameObject suitObject = GameObject.Find ("PlayerSuit" + suit.getSuitRefId());
		SmoothMoves.BoneAnimation suitAnim = suitObject.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		commonScreenObject.playAnimation(suitAnim, "Attack");
		commonScreenObject.queueAnimation(suitAnim, "Idle");

		// Mount anim
		GameObject mountObject = GameObject.Find ("PlayerMount" + mount.getMountRefId());
		SmoothMoves.BoneAnimation mountAnim = mountObject.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		commonScreenObject.playAnimation(mountAnim, "Attack");
		commonScreenObject.queueAnimation(mountAnim, "Idle");
	}

	public void opponentAttackPlayer (GemType aType, bool aIsSpiritAttack)
	{
	}

	/// <summary>
	/// Plays the same attack animation as playerAttackOpponent, then queues one final bullet.
	/// </summary>
	private void finalBlow ()
	{
	Player player = game.getPlayer();
	Suit suit = player.getSuit();
	Mount mount = player.getMount();

		// Suit anim
		GameObject suitObject = GameObject.Find ("PlayerSuit" + suit.getSuitRefId());
		SmoothMoves.BoneAnimation suitAnim = suitObject.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		commonScreenObject.playAnimation(suitAnim, "Attack");
		commonScreenObject.queueAnimation(suitAnim, "Idle");
		
		// Mount anim
		GameObject mountObject = GameObject.Find ("PlayerMount" + mount.getMountRefId());
		SmoothMoves.BoneAnimation mountAnim = mountObject.GetComponentInChildren<SmoothMoves.BoneAnimation>();
		commonScreenObject.playAnimation(mountAnim, "Attack");
		commonScreenObject.queueAnimation(mountAnim, "Idle");

		// Create final blow bullet
		bulletTypeArray.Add (GemType.kGemTypeBlank);
		bulletIsSpiritAttackArray.Add (false);
		// The 0.7 second delay lets the attack animation run before the bullet appears.
		Invoke ("createFinalBullet", 0.7f);
	}

	private void finalBlowOpponent ()
	{
	}

	/// <summary>
	/// Builds the player's pieces on the avatar root at the charge marker's x and starts Move with
	/// no queued Idle, so the pieces keep moving until stopPlayerCharge. Unlike createScreenAvatar,
	/// the pet here sits at the same x as the suit.
	/// </summary>
	private void chargePlayerTowardEnemy ()
	{
		Player player = game.getPlayer();
		Suit suit = player.getSuit();
		Mount mount = player.getMount();
		Pet pet = player.getPet ();

		GameObject avatarRootObject = commonScreenObject.createPrefab (GameObject.Find ("Anchor_back"),
			"Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3 (0f, 165, 0f), Vector3.one);
		
		if (avatarRootObject != null) {
			Vector3 centerChargePosition = GameObject.Find ("PlayerChargePosition").transform.localPosition;

			// Suits
			GameObject suitObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerSuit" + suit.getSuitRefId (),
				"Animation/Suits/" + suit.getSuitRefId () + "/" + suit.getSuitRefId (), new Vector3 (centerChargePosition.x, 0f, -101), Vector3.one);
			SmoothMoves.BoneAnimation suitAnim = suitObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (suitAnim, "Move");
			
			// Mounts
			GameObject mountObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerMount" + mount.getMountRefId (),
				"Animation/Mounts/" + mount.getMountRefId () + "/" + mount.getMountRefId (), new Vector3 (centerChargePosition.x, 0f, -100), Vector3.one);
			SmoothMoves.BoneAnimation mountAnim = mountObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (mountAnim, "Move");
			
			// Pets
			if ((pet != null) && (pet.getPetRefId () != string.Empty)) {
				GameObject petObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerPet" + pet.getPetRefId (),
					"Animation/Pets/" + pet.getPetRefId () + "/" + pet.getPetRefId (), new Vector3 (centerChargePosition.x, 0f, -100), Vector3.one);
				SmoothMoves.BoneAnimation petAnim = petObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
				commonScreenObject.playAnimation (petAnim, "Move");
			}
		}
	}

	/// <summary>
	/// Same construction as chargePlayerTowardEnemy, with the same names and positions, but plays
	/// Idle, so the pieces stop their move animation.
	/// </summary>
	private void stopPlayerCharge ()
	{
		Player player = game.getPlayer();
		Suit suit = player.getSuit();
		Mount mount = player.getMount();
		Pet pet = player.getPet ();
		
		GameObject avatarRootObject = commonScreenObject.createPrefab (GameObject.Find ("Anchor_back"),
			"Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3 (0f, 165, 0f), Vector3.one);
		
		if (avatarRootObject != null) {
			Vector3 centerChargePosition = GameObject.Find ("PlayerChargePosition").transform.localPosition;

			// Suits
			GameObject suitObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerSuit" + suit.getSuitRefId (),
				"Animation/Suits/" + suit.getSuitRefId () + "/" + suit.getSuitRefId (), new Vector3 (centerChargePosition.x, 0f, -101), Vector3.one);
			SmoothMoves.BoneAnimation suitAnim = suitObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (suitAnim, "Idle");
			
			// Mounts
			GameObject mountObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerMount" + mount.getMountRefId (),
				"Animation/Mounts/" + mount.getMountRefId () + "/" + mount.getMountRefId (), new Vector3 (centerChargePosition.x, 0f, -100), Vector3.one);
			SmoothMoves.BoneAnimation mountAnim = mountObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
			commonScreenObject.playAnimation (mountAnim, "Idle");
			
			// Pets
			if ((pet != null) && (pet.getPetRefId () != string.Empty)) {
				GameObject petObject = commonScreenObject.createPrefab (avatarRootObject, "PlayerPet" + pet.getPetRefId (),
					"Animation/Pets/" + pet.getPetRefId () + "/" + pet.getPetRefId (), new Vector3 (centerChargePosition.x, 0f, -100), Vector3.one);
				SmoothMoves.BoneAnimation petAnim = petObject.GetComponentInChildren<SmoothMoves.BoneAnimation> ();
				commonScreenObject.playAnimation (petAnim, "Idle");
			}
		}
	}

	/// <summary>
	/// enemyObjectArray and spawnedQueue are read as parallel lists, with slot i of one matching
	/// slot i of the other, so spawnedQueue must hold at least as many entries as enemyObjectArray.
	/// </summary>
	private void dismissRemainingEnemies ()
	{
		int enemyCount = enemyObjectArray.Count;
		for (int i=0; i < enemyCount; i++)
		{
			GameObject oldEnemyObject = enemyObjectArray[i];
			Creature oldCreature = spawnedQueue[i];

			// Empty slots are skipped but still dropped by the Clear calls below.
			if (oldEnemyObject != null)
			{
				// The true flag is passed to every enemy sent off here.
				flyEnemyOffscreen(oldEnemyObject, oldCreature, true);
			}
		}
		
		enemyObjectArray.Clear ();
		spawnedQueue.Clear ();
	}

	/// <summary>
	/// A start damage below 1 records 0 and builds no effect, which makes every later
	/// updateChargePowerBall call just empty the action bar.
	/// </summary>
	private void createChargePowerBall (int startDmg)
	{
		if (startDmg < 1) {
			actionStartDmg = 0;
			return;
		}

		GameObject avatarRootObject = commonScreenObject.createPrefab (GameObject.Find ("Anchor_back"),
			"Panel_BattleAvatar", "Prefab/Battle/Panel_BattleAvatar", new Vector3 (0f, 165, 0f), Vector3.one);
		
		if (avatarRootObject != null) {
			Vector3 centerChargePosition = GameObject.Find ("PlayerChargePosition").transform.localPosition;

			// The effect is placed 100 units right of the charge marker at z -200;
			// updateChargePowerBall later pulls it back left by the ring-head offset.
			GameObject effectObject = commonScreenObject.createPrefab (avatarRootObject, "PowerBallEffect",
				"Prefab/Effects/Test Impact/Dash energy", new Vector3 (centerChargePosition.x+100, centerChargePosition.y, -200), Vector3.one);

			// actionStartDmg is the denominator for all later updates, so it is set before the
			// first update call.
			actionStartDmg = startDmg;

			// The first update has currDmg equal to startDmg, so the bar starts full and the ball
			// at full size.
			updateChargePowerBall (startDmg);
		}
	}

	/// <summary>
	/// Scales the action bar and the power-ball particles by how much of the starting damage
	/// remains.
	/// </summary>
	private void updateChargePowerBall (int currDmg)
	{
		// Guards the division below; with no recorded start damage, the bar reads 0 and the effect
		// is left untouched.
		if (actionStartDmg < 1) {
			updateActionDamageBar (0f);
			return;
		}

		// For example, currDmg 50 with actionStartDmg 200 gives 0.25.
		float newPercent = (float)currDmg / (float)actionStartDmg;
		updateActionDamageBar (newPercent);

		GameObject effectObject = GameObject.Find ("PowerBallEffect");

		// Sizes and emissions
		powerBallMainSize = 0.036f;
		powerBallMainEmit = 215.3f;

		powerBallSparklesSize = 0.12f;
		powerBallSparklesEmit = 15.8f;
		
		powerBallHeadSize = 0.13f;
		
		powerBallLeftoverSize = 0.021f;
		powerBallLeftoverEmit = 70.5f;

		// The ratio grows with the percentage but is capped at POWER_BALL_SIZE_RATIO, so damage
		// above the starting value does not grow the ball past full size.
		float ratio = Mathf.Min (newPercent*Constants.POWER_BALL_SIZE_RATIO, Constants.POWER_BALL_SIZE_RATIO);

		if (effectObject != null) {
			Vector3 centerChargePosition = GameObject.Find ("PlayerChargePosition").transform.localPosition;
			ParticleSystem[] emissionArray = effectObject.GetComponentsInChildren<ParticleSystem>();
			float ringHeadMove = 0f;
			foreach (ParticleSystem currParticle in emissionArray) {
				// Particle systems are matched by exact child name; a child with any other name
				// keeps its settings.
				if (currParticle.gameObject.name == "dash main energy") {
					currParticle.startSize = powerBallMainSize * ratio;
					currParticle.emissionRate = powerBallMainEmit * ratio;
					currParticle.transform.localScale = new Vector3 (ratio, ratio, ratio);
				} else if (currParticle.gameObject.name == "dash sparkle") {
					currParticle.startSize = powerBallSparklesSize * ratio;
					currParticle.emissionRate = powerBallSparklesEmit * ratio;
					currParticle.transform.localScale = new Vector3 (ratio, ratio, ratio);
				} else if (currParticle.gameObject.name == "ring head") {
					currParticle.startSize = powerBallHeadSize * ratio;
					// The ring head only moves the whole effect: at full ratio it shifts 100 times
					// POWER_BALL_SIZE_RATIO units left.
					ringHeadMove = 100f * ratio;
				} else if (currParticle.gameObject.name == "dash leftover") {
					currParticle.startSize = powerBallLeftoverSize * ratio;
					currParticle.emissionRate = powerBallLeftoverEmit * ratio;
					currParticle.transform.localScale = new Vector3 (ratio, ratio, ratio);
				}
			}
			// When no child is named "ring head", the offset stays 0 and the effect sits at the
			// marker's x plus 100.
			effectObject.transform.localPosition = new Vector3(centerChargePosition.x+100-ringHeadMove, centerChargePosition.y, -200);
		}
	}

	public void sendTake5DamagaData (GemType aType, GemType aAttackType, int aDamage)
	{
		Player player = game.getPlayer ();
		int[] oldDamaged = {
			-1
		};
	}

	/// <summary>
	/// Looks up the "damage_bar" progress bar and builds five band thresholds from the quest's
	/// total creature HP. Each band needs 20% more than the one before it.
	/// </summary>
	public void resetDamageMeter ()
	{
		damageMeter = GameObject.Find ("damage_bar").GetComponent<UIProgressBar> ();
		
		Player player = game.getPlayer ();
		
		damageBarValueList = new List<int> ();
		for (int i=0; i < 5; i++) {
			// For a total HP of 1000, the bands are 1000, 1200, 1400, 1600 and 1800, with each
			// product cast down to an int.
			int currentMaxDmg = (int)(currentAreaQuest.getTotalCreatureHP () * (1d + 0.2f * i));
			
			damageBarValueList.Add (currentMaxDmg);
		}
		
		// displayDamage is the shown gauge value in bands; it is zeroed so the next update
		// animates up from an empty bar.
		displayDamage = 0f;
		updateDamageMeter (0);
	}

	/// <summary>
	/// Ends the meter at once: it sets the drain-complete state, which makes updateDamageMeter
	/// return early, and schedules the same finishDamageDrain that a finished drain animation
	/// schedules.
	/// </summary>
	public void drainDamageMeter ()
	{
		Player player = game.getPlayer ();

		player.setPlayerTempPuzzleDamage ();

		battleState = BattleState.E_DRAIN_COMPLETE;
		Invoke ("finishDamageDrain", 1f);
	}

	public void chargePlayerDamage (Player player, int addDamage)
	{
		player.increasePlayerDamage (addDamage);
	}

	/// <summary>
	/// Returns true only when the filled bands, counted as whole bands plus a fraction, are
	/// strictly more than barsFill.
	/// </summary>
	public bool checkDamageMeterFill (int barsFill)
	{
		Player player = game.getPlayer ();
		int playerDamage = player.getPlayerDamage();
		float damageGaugeFill = 0f;
		
		// Walks the bands in order, using up damage on each full band. With bands 1000, 1200 and
		// 1400 and damage 2500, the first two fill, 300 remains, and the fill is 2 + 300/1400,
		// about 2.21. Damage past all five bands stops at 5.
		foreach (int maxDamage in damageBarValueList) {
			if (playerDamage >= maxDamage) {
				damageGaugeFill++;
				playerDamage -= maxDamage;
			} 
			else {
				damageGaugeFill += (float)playerDamage / (float)maxDamage;
				break;
			}
		}

		if (damageGaugeFill > barsFill) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// dTime is the most displayDamage may move in one call. The method returns early unless the
	/// battle is in one of the six listed states and resetDamageMeter has filled the band list.
	/// </summary>
	public void updateDamageMeter (float dTime)
	{
		if ((battleState != BattleState.D_DRAIN_DAMAGE) && (battleState != BattleState.C_CLEAR_SPECIAL_GEMS) && 
		    (battleState != BattleState.B_PUZZLE_PHASE) && (battleState != BattleState.F_ACTION_STAGE_PHASE) &&
		    (battleState != BattleState.G_ACTION_STAGE_SPAWN_END) && (battleState != BattleState.H_ACTION_BONUS_PHASE)) 
		{
			return;
		}
		
		if ((damageBarValueList == null) || (damageBarValueList.Count < 1)) 
		{
			return;
		}

		Player player = game.getPlayer ();
		int playerDamage = player.getPlayerDamage();
		float damageGaugeFill = 0f;

		// While draining, the target becomes 0 and the step is 1.5 times larger, so the bar
		// empties faster than it fills.
		if(battleState == BattleState.D_DRAIN_DAMAGE)
		{
			playerDamage = 0;
			dTime *= 1.5f;
		}
		
		// Same band walk as checkDamageMeterFill, turning damage into a fill value from 0 to 5.
		foreach (int maxDamage in damageBarValueList) {
			if (playerDamage >= maxDamage) {
				damageGaugeFill++;
				playerDamage -= maxDamage;
			} 
			else {
				damageGaugeFill += (float)playerDamage / (float)maxDamage;
				break;
			}
		}
		
		if (displayDamage != damageGaugeFill) {
			Color damageBar5Orange = new Color (254f / 255, 167f / 255, 73f / 255);
			Color damageBar4Red = new Color (213f / 255, 96f / 255, 45f / 255);
			Color damageBar3Green = new Color (81f / 255, 173f / 255, 70f / 255);
			Color damageBar2LtBlue = new Color (77f / 255, 192f / 255, 151f / 255);
			Color damageBar1Blue = new Color (0f / 255, 115f / 255, 176f / 255);

			// The band before the step is kept so band crossings can be detected after the step.
			int oldFloor = Mathf.FloorToInt(displayDamage);

			// Moves one dTime step toward the target and snaps once the gap is within one step.
			// For example, shown 1.9, target 2.3 and dTime 0.1 give 2.0.
			if (displayDamage < damageGaugeFill - dTime) {
				displayDamage += dTime;
			} else if (displayDamage > damageGaugeFill + dTime) {
				// In the action-stage states a drop jumps straight to the target, while in the
				// puzzle states it falls one step per call.
				if ((battleState == BattleState.F_ACTION_STAGE_PHASE) ||
				    (battleState == BattleState.G_ACTION_STAGE_SPAWN_END) || 
				    (battleState == BattleState.H_ACTION_BONUS_PHASE)) 
				{
					displayDamage = damageGaugeFill;
				} 
				else {
					displayDamage -= dTime;
				}
			} else {
				displayDamage = damageGaugeFill;
			}

			// The whole part of displayDamage picks the band. The foreground takes that band's
			// color and the background the previous band's color, so the bar appears to fill on
			// top of the last band. For example, 2.4 shows green over light blue at 0.4.
			if (displayDamage < 1) {
				damageMeter.foregroundWidget.color = damageBar1Blue;
				damageMeter.backgroundWidget.color = Color.black;
				damageMeter.value = displayDamage;
			} else if (displayDamage < 2) {
				damageMeter.foregroundWidget.color = damageBar2LtBlue;
				damageMeter.backgroundWidget.color = damageBar1Blue;
				damageMeter.value = displayDamage - 1;
			} else if (displayDamage < 3) {
				damageMeter.foregroundWidget.color = damageBar3Green;
				damageMeter.backgroundWidget.color = damageBar2LtBlue;
				damageMeter.value = displayDamage - 2;
			} else if (displayDamage < 4) {
				damageMeter.foregroundWidget.color = damageBar4Red;
				damageMeter.backgroundWidget.color = damageBar3Green;
				damageMeter.value = displayDamage - 3;
			} else {
				damageMeter.foregroundWidget.color = damageBar5Orange;
				damageMeter.backgroundWidget.color = damageBar4Red;
				damageMeter.value = displayDamage - 4;
			}

			int newFloor = Mathf.FloorToInt(displayDamage);
			// A rise into a new band, up to DMG_BAR_MULT_CAP, sets the score multiplier to 1 plus
			// the band number times DMG_BAR_GROWTH. With several bands crossed in one step, only
			// the new band counts.
			if((newFloor <= Constants.DMG_BAR_MULT_CAP) &&
			   (newFloor > oldFloor))
			{
				float scoreMult = 1f + newFloor*Constants.DMG_BAR_GROWTH;
				
				GameObject scoreMultObject = GameObject.Find("damage_scoreMult");
				if(scoreMultObject != null)
				{
					// The multiplier label and white flash are shown only in the puzzle and
					// clear-special-gem states; action-stage rises are not announced.
					if((battleState == BattleState.B_PUZZLE_PHASE) ||
					   (battleState == BattleState.C_CLEAR_SPECIAL_GEMS))
					{
						scoreMultObject.GetComponent<UILabel>().text = "SCORE x" + scoreMult;
						commonScreenObject.tweenScale(scoreMultObject.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 2f, null, string.Empty);
						commonScreenObject.tweenAlpha (GameObject.Find("damage_whiteout").GetComponent<TweenAlpha>(), 0f, 1f, 0.4f, null, string.Empty);

					}
				}
			}
			else if((battleState == BattleState.D_DRAIN_DAMAGE) && (newFloor < oldFloor))
			{
				commonScreenObject.tweenAlpha (GameObject.Find("damage_comboWhiteout").GetComponent<TweenAlpha>(), 0f, 1f, 0.6f, null, string.Empty);
			}
		}

		if(battleState == BattleState.D_DRAIN_DAMAGE)
		{
			// When the drain reaches 0, the state changes to drain-complete, which fails the guard
			// at the top, so finishDamageDrain is scheduled only once for each drain.
			if(displayDamage <= 0)
			{
				commonScreenObject.tweenAlpha (GameObject.Find("damage_comboWhiteout").GetComponent<TweenAlpha>(), 0f, 1f, 0.6f, null, string.Empty);
				commonScreenObject.tweenScale(GameObject.Find("damage_comboWhiteout").GetComponent<TweenScale>(), Vector3.one, new Vector3(20f, 20f, 1f), 0.6f, null, string.Empty);
				
				battleState = BattleState.E_DRAIN_COMPLETE;
				Invoke ("finishDamageDrain", 1f);
			}
		}
		
	}

	/// <summary>
	/// Called after a 1 second Invoke delay from both drain paths. It plays the finish charge
	/// animation, then starts dismissStageBoss with no delay.
	/// </summary>
	public void finishDamageDrain ()
	{
		showFinishChargeAnim();
		StartCoroutine(dismissStageBoss(0f));
	}
}
