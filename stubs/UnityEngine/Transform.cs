// Stand-in for UnityEngine.Transform: the scene's hierarchy (parent, children, Find) and a
// position, scale and rotation for each object. World positions follow the parents' positions and
// scales; rotation is kept but not applied to the children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private List<Transform> childList = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set { setParent(value, true); }
		}

		public void SetParent(Transform aParent) { setParent(aParent, true); }

		public void SetParent(Transform aParent, bool aWorldPositionStays) { setParent(aParent, aWorldPositionStays); }

		private void setParent(Transform aParent, bool aWorldPositionStays)
		{
			GameObject self = gameObject;
			bool wasActive = self.activeInHierarchy;
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.childList.Remove(this);
			else
				Engine.roots.Remove(self);
			parentTransform = aParent;
			if (aParent != null)
				aParent.childList.Add(this);
			else if (!self.isTemplate)
				Engine.roots.Add(self);
			if (aWorldPositionStays)
				position = world;
			if (!wasActive && self.activeInHierarchy)
				Engine.activate(self);
			else if (wasActive && !self.activeInHierarchy)
				Engine.deactivate(self);
		}

		// parents an object that is being built, with no messages and no change of its local values
		internal void setParentQuiet(Transform aParent)
		{
			detach();
			parentTransform = aParent;
			aParent.childList.Add(this);
		}

		internal void detach()
		{
			if (parentTransform != null)
				parentTransform.childList.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			parentTransform = null;
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 parentScale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(parentScale.x * localScale.x, parentScale.y * localScale.y, parentScale.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPosition;
				Vector3 scale = parentTransform.lossyScale;
				return parentTransform.position + new Vector3(localPosition.x * scale.x, localPosition.y * scale.y, localPosition.z * scale.z);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 scale = parentTransform.lossyScale;
				Vector3 offset = value - parentTransform.position;
				localPosition = new Vector3(divide(offset.x, scale.x), divide(offset.y, scale.y), divide(offset.z, scale.z));
			}
		}

		private static float divide(float aValue, float aBy) { return aBy == 0f ? 0f : aValue / aBy; }

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Like rotation below, this reads and writes the local value even under a rotated parent.
		/// Unity's eulerAngles and rotation are world-space.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return localEulerAngles; }
			set { localEulerAngles = value; }
		}

		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		/// <summary>
		/// Adds to the stored Euler angles. Unity rotates in local space by composing rotations, so
		/// results can differ when more than one axis turns.
		/// </summary>
		public void Rotate(float aX, float aY, float aZ) { localEulerAngles = localEulerAngles + new Vector3(aX, aY, aZ); }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Transform GetChild(int aIndex) { return childList[aIndex]; }

		internal List<Transform> children() { return new List<Transform>(childList); }

		public IEnumerator GetEnumerator() { return children().GetEnumerator(); }

		// a child by name, or a path of names ("a/b"), active or not
		public Transform Find(string aName)
		{
			Transform current = this;
			foreach (string part in aName.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.childList)
					if (!child.gameObject.destroyed && child.gameObject.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string aName) { return Find(aName); }
	}
}
