/*
 * For any SaveLanguage other than 2, appends _Global to the sprite name once at Start, so Title
 * becomes Title_Global.
 */
using UnityEngine;

public class SpriteLocalization : MonoBehaviour
{
	private UISprite _mSprite;

	private void Start()
	{
		this._mSprite = base.GetComponent<UISprite>();
		if (this._mSprite != null && MyInfo.Instance.SaveLanguage != 2)
		{
			this._mSprite.spriteName = this._mSprite.spriteName + "_Global";
		}
	}

	private void Update()
	{
	}
}
