// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite) and UISlider: they only hold their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlider : MonoBehaviour
{
	public float value;
}
