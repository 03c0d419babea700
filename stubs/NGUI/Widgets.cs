// Stand-in for the NGUI widget kit: the widgets that the game's scripts use. They hold what the
// scripts set (text, sprite, alpha, colour, value, enabled) and draw nothing; a widget is shown
// while it is enabled on an active object.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public float alpha = 1f;
	public Color color = new Color(1f, 1f, 1f);
}

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISlider : MonoBehaviour
{
	public float value;
}
