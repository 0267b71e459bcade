// Stand-in for NGUI's NGUITools: the UI sound volume and SetParent (child under parent, local position zero, scale one).
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static void SetParent(this GameObject child, GameObject parent)
	{
		child.SetParent(parent != null ? parent.transform : null);
	}

	public static void SetParent(this GameObject child, Transform parent)
	{
		Transform t = child.transform;
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}
}
