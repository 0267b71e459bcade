using UnityEngine;

public class Item1Play : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Called by name from an animation event; the method name must match.
	/// </summary>
	void BreakBlock()
	{
		GamePlay.Instance.BreakBlock ();
	}
	/// <summary>
	/// Animation event that ends the item effect via GamePlay.
	/// </summary>
	void EndItem1()
	{
		GamePlay.Instance.EndItem1 ();
	}
}
