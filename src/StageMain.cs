using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The map scene's controller: the gem counter, cash purchases made on the map, and the
/// click-cash objects already collected.
/// </summary>
public class StageMain : MonoBehaviour
{
	public static StageMain instance;

	public GameObject m_Screen;

	private void Awake()
	{
		StageMain.instance = this;
	}

	private void Start()
	{
		this.UpdateRubs();
		// The scene's sound sources follow the stored mute settings.
		MyInfo.Instance.UpdateSound();
		// ClickObjCash records a collected object by the number after the dash in its name.
		// Without this, a collected object comes back with the scene and pays again.
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			foreach (ClickObjCash cash in root.GetComponentsInChildren<ClickObjCash>())
			{
				if (MyInfo.Instance.GetClickObjCash(int.Parse(cash.name.Split('-')[1])) == 1)
				{
					UnityEngine.Object.Destroy(cash.gameObject);
				}
			}
		}
	}

	public void UpdateRubs()
	{
		GameObject.Find("Label (Rubs)").GetComponent<UILabel>().text = MyInfo.Instance.SaveJewel.ToString();
	}

	/// <summary>
	/// id is the digit of the product id cashitem_1 .. cashitem_4; the gems match GamePlay.OnSuccessCash.
	/// </summary>
	public void OnSuccessCash(int id)
	{
		switch (id)
		{
		case (int)ItemIndex.CASH_BUY_JEWEL1:
			MyInfo.Instance.UpdateJewel(250);
			break;
		case (int)ItemIndex.CASH_BUY_JEWEL2:
			MyInfo.Instance.UpdateJewel(1200);
			break;
		case (int)ItemIndex.CASH_BUY_JEWEL3:
			MyInfo.Instance.UpdateJewel(3000);
			break;
		case (int)ItemIndex.CASH_BUY_JEWEL4:
			MyInfo.Instance.UpdateJewel(10000);
			break;
		}
		this.UpdateRubs();
	}

	/// <summary>
	/// Opens the gem shop, as GamePlay.OnRubs does in the game scene.
	/// </summary>
	public void OnRubs()
	{
		this.m_Screen = GamePlay.OpenGemShop(this);
	}

	private void OnBuyGem(GameObject button)
	{
		IAPManager.instance.Purchase(int.Parse(button.name.Split('-')[1]));
	}

	public void CloseScreen()
	{
		if (this.m_Screen != null)
		{
			UnityEngine.Object.Destroy(this.m_Screen);
		}
	}
}
