/*
 * Shows a one-time review prompt. Show does nothing once the REVIEW_REWARD preference is 1.
 * Otherwise it instantiates the Review prefab under parent, attaches this component, and wires OK
 * to open the store page and cancel to close.
 */
using System;
using UnityEngine;

public class ReviewPopup : MonoBehaviour
{
	public GameObject go;

	public ShowReviewRewardFunc callback;

	private const string ANDROID_REVIEW_URL = "https://play.google.com/store/apps/details?id=com.example.game";

	private const string IOS_REVIEW_URL = "https://itunes.apple.com/app/idYOUR_APP_ID?l=ko&ls=1&mt=8";

	public delegate void ShowReviewRewardFunc();

	public static void Show(GameObject parent, ShowReviewRewardFunc rewardFunc)
	{
		if (PlayerPrefs.GetInt("REVIEW_REWARD", 0) == 1)
		{
			return;
		}
		GameObject popup = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Popup/Review", typeof(GameObject)));
		popup.SetParent(parent);
		ReviewPopup reviewPopup = popup.AddComponent<ReviewPopup>();
		reviewPopup.go = popup;
		reviewPopup.callback = rewardFunc;
		reviewPopup.SetReviewButton();
		// The prefab must contain these child paths, and the buttons must already carry
		// UIEventTrigger components, or these lookups fail.
		GameObject goCancelButton = popup.transform.Find("Animation/Button/Button (Cancel)").gameObject;
		UIEventTrigger trigger = goCancelButton.GetComponent<UIEventTrigger>();
		trigger.onClick.Add(new EventDelegate(reviewPopup, "OnCloseButtonClick"));
	}

	public void SetReviewButton()
	{
		GameObject goOkButton = go.transform.Find("Animation/Button/Button (OK)").gameObject;
		UIEventTrigger trigger = goOkButton.GetComponent<UIEventTrigger>();
		trigger.onClick.Add(new EventDelegate(this, "OnAndroidReviewButtonClick"));
	}

	private void OnAndroidReviewButtonClick()
	{
		Application.OpenURL(ANDROID_REVIEW_URL);
		// The reward callback runs only on the OK path, before the popup closes.
		if (callback != null)
		{
			callback();
		}
		OnCloseButtonClick();
	}

	private void OnIOSReviewButtonClick()
	{
		Application.OpenURL(IOS_REVIEW_URL);
		if (callback != null)
		{
			callback();
		}
		OnCloseButtonClick();
	}

	private void OnCloseButtonClick()
	{
		// Both buttons end here, so either choice sets the flag that stops Show from appearing
		// again.
		PlayerPrefs.SetInt("REVIEW_REWARD", 1);
		UnityEngine.Object.Destroy(go);
	}
}
