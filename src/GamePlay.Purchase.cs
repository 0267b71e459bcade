using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#if UNITY_ANDROID
using AndroidOnestoreStore = AndroidOnestorePlugin.AndroidOnestoreStore;
#endif

public partial class GamePlay : MonoBehaviour
{
	public static GamePlay Instance = null;

	IEnumerator boxani(GameObject obj) {
		
		yield return new WaitForSeconds (0.5f);

		if( obj != null )
		{
			UISprite[] objItem = obj.GetComponentsInChildren<UISprite > ();

			for( int i = 0; i < objItem.Length; ++i )
			{

				if( objItem[i].name == "brick_stone(Clone)" ||
					objItem[i].name == "Sprite(Box)" )
				{
					objItem [i].enabled = true;
				}
			}
		}
	}

	public void CloseScreen()
	{
		if( m_Screen != null )
		{
			Destroy( m_Screen );
		}
	}

	#region -- IAP Code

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
		UpdateCash();
		ShowItemBuyResultPopup();
	}

	#endregion
}
