// Stand-in for NGUI's (3.x) scrolling: UIScrollView, UIDragScrollView, UICenterOnChild, SpringPanel and UIGrid.
// A drag is the start's `drag` command, which centres an item and ends the drag; layout is drawing only.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragFinished();

	// called when a drag of the view ends
	public OnDragFinished onDragFinished;
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
	// the child that the view last centred on
	public GameObject centeredObject;
}

public class SpringPanel : MonoBehaviour
{
	// moves the panel to the position (NGUI springs it there over a few frames)
	public static void Begin(GameObject aPanel, Vector3 aPosition, float aStrength)
	{
		aPanel.transform.localPosition = aPosition;
	}
}

public class UIGrid : MonoBehaviour
{
	// set to lay the grid out on its next frame
	public bool repositionNow;

	private void Update()
	{
		if (repositionNow)
			Reposition();
	}

	// lays the children out in cells; the cells are drawing only, so the children keep their places
	public void Reposition()
	{
		repositionNow = false;
	}
}
