/*
 * Fills a shop entry for item id with a name and description, a price and a sprite. The text comes
 * from the default item table, replaced by the GetItemMgrKor, GetItemMgrEng or GetItemMgrJP table
 * when SaveLanguage is 0, 1 or 3; any other value keeps the default.
 */
using System;
using UnityEngine;

public class ItemBuy : MonoBehaviour
{
	public int id;

	[SerializeField]
	private UILabel title;

	[SerializeField]
	private UISprite image;

	[SerializeField]
	private UILabel price;

	[SerializeField]
	private UILabel description;

	[SerializeField]
	private UILabel piece1;

	[SerializeField]
	private UILabel piece2;

	[SerializeField]
	private UILabel num1;

	[SerializeField]
	private UILabel num2;

	private void Start()
	{
		string itemName = MyInfo.Instance.GetItemMgr().m_strItemName[this.id];
		if (MyInfo.Instance.SaveLanguage == 0)
		{
			itemName = MyInfo.Instance.GetItemMgrKor().m_strItemName[this.id];
		}
		else if (MyInfo.Instance.SaveLanguage == 1)
		{
			itemName = MyInfo.Instance.GetItemMgrEng().m_strItemName[this.id];
			// Only in language 1 are the count labels shifted 10 units right and the piece labels
			// hidden; Start runs once, so the shift is not repeated.
			this.num1.transform.localPosition = new Vector3(this.num1.transform.localPosition.x + 10f, this.num1.transform.localPosition.y, this.num1.transform.localPosition.z);
			this.num2.transform.localPosition = new Vector3(this.num2.transform.localPosition.x + 10f, this.num2.transform.localPosition.y, this.num2.transform.localPosition.z);
			this.piece1.gameObject.SetActive(false);
			this.piece2.gameObject.SetActive(false);
		}
		else if (MyInfo.Instance.SaveLanguage == 3)
		{
			itemName = MyInfo.Instance.GetItemMgrJP().m_strItemName[this.id];
		}
		this.title.text = itemName;
		// Price is 100 for every id except 6, which shows 50.
		this.price.text = "100";
		if (this.id == 6)
		{
			this.image.spriteName = "Heart";
			this.price.text = "50";
		}
		else if (this.id == 7)
		{
			this.image.spriteName = "Egg";
		}
		else
		{
			// Keeps the sprite name's prefix before the first hyphen and appends the id, so
			// "Item-1" with id 4 becomes "Item-4".
			this.image.spriteName = this.image.spriteName.Split('-')[0] + "-" + this.id;
		}
		string itemDesc = MyInfo.Instance.GetItemMgr().m_strItemDesc[this.id];
		if (MyInfo.Instance.SaveLanguage == 0)
		{
			itemDesc = MyInfo.Instance.GetItemMgrKor().m_strItemDesc[this.id];
		}
		else if (MyInfo.Instance.SaveLanguage == 1)
		{
			itemDesc = MyInfo.Instance.GetItemMgrEng().m_strItemDesc[this.id];
		}
		else if (MyInfo.Instance.SaveLanguage == 3)
		{
			itemDesc = MyInfo.Instance.GetItemMgrJP().m_strItemDesc[this.id];
		}
		this.description.text = itemDesc;
	}
}
