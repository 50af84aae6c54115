// Stand-in for SmoothMoves' BoneAnimation (2D bone animation of the creatures, suits, mounts and pets)
// and its AnimationBone. The character art is not here: the bones and materials are what the prefab
// gives, and playing or flashing an animation draws nothing.
using UnityEngine;

namespace SmoothMoves
{
	public class AnimationBone
	{
		public string boneName = "";
	}

	public class BoneAnimation : MonoBehaviour
	{
		public AnimationBone[] mBoneSource = new AnimationBone[0];
		public Material[] mMaterials = new Material[] { new Material("BoneAnimation") };

		// plays the named clip of the art (none here)
		public void Play(string aClip)
		{
		}

		// plays the named clip after the current one (none here)
		public void PlayQueued(string aClip)
		{
		}

		// tints the bone from one colour to another and back over the time, for the number of flashes (no art here)
		public void FlashBoneColor(string aBoneName, Color aFromColor, float aFromWeight, Color aToColor, float aToWeight, float aDuration, int aFlashes, bool aEndWithOriginal)
		{
		}
	}
}
