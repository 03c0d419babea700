// Stand-in for the NGUI widget kit: list layout and the NGUITools helpers the scripts call.
using UnityEngine;

/// <summary>
/// Lays its active children out in one column, cellHeight apart, in child order.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public void Reposition()
	{
		int nRow = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(0f, -cellHeight * nRow++, 0f);
		}
	}
}

/// <summary>
/// Nothing is dragged here, so the view always stands at its start and there is nothing to reset.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

public static class NGUITools
{
	public static void DestroyImmediate(Object obj)
	{
		Object.DestroyImmediate(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
			Object.DestroyImmediate(t.GetChild(i).gameObject);
	}
}
