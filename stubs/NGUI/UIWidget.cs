// Stand-in for NGUI's (3.x) UIWidget and the widgets the game uses: UILabel, UISprite, UITexture, with UIAtlas.
// They keep the values the game gives them; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color tint = color; tint.a = value; color = tint; }
	}

	// the widget on whole pixels; a widget that knows its art's size takes it (UITexture)
	public virtual void MakePixelPerfect()
	{
		Vector3 position = transform.localPosition;
		position.x = Mathf.Round(position.x);
		position.y = Mathf.Round(position.y);
		transform.localPosition = position;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth;
	public int fontSize = 16;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
	private float fill = 1f;

	public float fillAmount
	{
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;

	// the texture's own size
	public override void MakePixelPerfect()
	{
		if (mainTexture != null) {
			width = mainTexture.width;
			height = mainTexture.height;
		}
		base.MakePixelPerfect();
	}
}
