// Stand-in for NGUI's TweenTransform: moves its object in a straight line from one transform's position to another's over duration.
using UnityEngine;

public class TweenTransform : MonoBehaviour
{
	public Transform from;
	public Transform to;
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float factor;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		factor = duration > 0f ? Mathf.Clamp01(factor + delta / duration) : 1f;
		if (from != null && to != null)
		{
			transform.position = Vector3.Lerp(from.position, to.position, factor);
		}
		if (factor >= 1f)
		{
			enabled = false;
		}
	}
}
