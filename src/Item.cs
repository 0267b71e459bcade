using UnityEngine;

public enum ItemType
{
	Normal,
	Special
}

/// <summary>
/// A board item: what an attack flight (AttactCurvetween) lands on.
/// </summary>
public class Item : MonoBehaviour
{
	public ItemType type;

	public ItemObject itemObject;

	/// <summary>
	/// Shows the score as a label on the item's object for a second.
	/// </summary>
	public void ShowScore(ItemObject obj, int score)
	{
		GameObject go = new GameObject("Score");
		go.AddComponent<UILabel>().text = score.ToString();
		go.SetParent(obj.gameObject);
		UnityEngine.Object.Destroy(go, 1f);
	}
}

/// <summary>
/// The item's visible object and its animation.
/// </summary>
public class ItemObject : MonoBehaviour
{
	public Animation anim;
}
