// Stand-in for NGUI's (3.x) NGUITools: FindInParents.
using UnityEngine;

public static class NGUITools
{
	// the first T on the object or on one of its parents
	public static T FindInParents<T>(GameObject aObject) where T : Component
	{
		for (Transform look = aObject.transform; look != null; look = look.parent) {
			T found = look.GetComponent<T>();
			if (found != null)
				return found;
		}
		return null;
	}
}
