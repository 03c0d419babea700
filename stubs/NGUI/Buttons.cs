// Stand-in for the NGUI widget kit: buttons. A disabled button takes no taps (the host's input
// skips it, as NGUI turns its collider off).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>
/// On a click, sends functionName to target with this button's own GameObject.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (target && !string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, gameObject);
	}
}
