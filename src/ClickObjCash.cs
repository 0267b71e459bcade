/*
 * Handles a tap on a cash pickup by recording the tap and granting a random jewel count. It then
 * plays a normal or jackpot animation, and after one second fires a shot effect toward the "Sprite
 * (Rubs)" counter and removes itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class ClickObjCash : MonoBehaviour
{
	public void OnClickCash()
	{
		// The object name must hold an integer after the first hyphen, so "Cash-3" gives key 3;
		// otherwise the index or the parse throws.
		int key = int.Parse(base.gameObject.name.Split('-')[1]);
		MyInfo.Instance.SetClickObjCash(key, 1);
		// Disabling the collider stops a second tap from granting jewels again.
		base.gameObject.GetComponent<BoxCollider>().enabled = false;
		base.StartCoroutine(this.StartCashShotAnimation());
	}

	private IEnumerator StartCashShotAnimation()
	{
		// Range with ints excludes 50, so counts run from 10 to 49, and 40 or more selects the
		// jackpot, a quarter of the possible values.
		int jewelRandCount = UnityEngine.Random.Range(10, 50);
		MyInfo.Instance.UpdateJewel(jewelRandCount);
		StageMain.instance.UpdateRubs();
		string cashShotPrefabName = string.Empty;
		Animation anim = base.gameObject.GetComponent<Animation>();
		string animationName = string.Empty;
		UILabel jewelCountLabel = this.transform.Find("ani/Num").GetComponent<UILabel>();
		jewelCountLabel.text = string.Format("x{0}", jewelRandCount);
		bool isJackpot = jewelRandCount >= 40;
		if (isJackpot)
		{
			cashShotPrefabName = "Prefabs/Area/ClickCashShot_jackpot";
			animationName = "ClickCash_click_jackpot";
		}
		else
		{
			cashShotPrefabName = "Prefabs/Area/ClickCashShot";
			animationName = "ClickCash_click";
		}
		anim.Play(animationName);
		yield return new WaitForSeconds(1f);
		GameObject ClickCashShotObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(cashShotPrefabName));
		ClickCashShotObj.SetParent(base.transform.parent);
		UnityEngine.Object.Destroy(ClickCashShotObj, 1f);
		var rubsSprite = GameObject.Find("Sprite (Rubs)");
		var _tweenTrans = ClickCashShotObj.AddComponent<TweenTransform>();
		_tweenTrans.from = this.gameObject.transform;
		_tweenTrans.to = rubsSprite.transform;
		_tweenTrans.duration = 0.5f;
		_tweenTrans.ignoreTimeScale = false;

		base.transform.Find("Rubs").gameObject.SetActive(false);
		base.transform.Find("Fx_default").gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject, 1f);
	}
}
