/*
 * Shows and changes the background music and effect sound settings, and opens a help popup. A
 * stored value of 1 shows the off object and hides the on object. Each handler swaps the two
 * objects, writes the matching value to MyInfo and then calls UpdateSound.
 */
using System;
using UnityEngine;

public class OptionWindow : MonoBehaviour
{
	[SerializeField]
	private GameObject bgmon;

	[SerializeField]
	private GameObject bgmoff;

	[SerializeField]
	private GameObject fxsoundon;

	[SerializeField]
	private GameObject fxsoundoff;

	private GameObject m_HelpPopup;

	private void Awake()
	{
		// Awake applies the same value-to-object mapping that the handlers write, so the window
		// opens matching the stored settings.
		if (MyInfo.Instance.IsBGSound == 1)
		{
			this.bgmon.SetActive(false);
			this.bgmoff.SetActive(true);
		}
		else
		{
			this.bgmon.SetActive(true);
			this.bgmoff.SetActive(false);
		}
		if (MyInfo.Instance.IsEffSound == 1)
		{
			this.fxsoundon.SetActive(false);
			this.fxsoundoff.SetActive(true);
		}
		else
		{
			this.fxsoundon.SetActive(true);
			this.fxsoundoff.SetActive(false);
		}
	}

	public void OnBgmOff()
	{
		this.bgmoff.SetActive(false);
		this.bgmon.SetActive(true);
		MyInfo.Instance.IsBGSound = 0;
		MyInfo.Instance.UpdateSound();
	}

	public void OnBgmOn()
	{
		this.bgmoff.SetActive(true);
		this.bgmon.SetActive(false);
		MyInfo.Instance.IsBGSound = 1;
		MyInfo.Instance.UpdateSound();
	}

	public void OnFxSoundOff()
	{
		this.fxsoundoff.SetActive(false);
		this.fxsoundon.SetActive(true);
		MyInfo.Instance.IsEffSound = 0;
		MyInfo.Instance.UpdateSound();
	}

	public void OnFxSoundOn()
	{
		this.fxsoundoff.SetActive(true);
		this.fxsoundon.SetActive(false);
		MyInfo.Instance.IsEffSound = 1;
		MyInfo.Instance.UpdateSound();
	}

	private void OnHelp()
	{
		GameObject goPopup = GameObject.Find("Popup");
		this.m_HelpPopup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/HelpPopup"));
		this.m_HelpPopup.SetParent(goPopup);
		GameObject goCloseButton = GameObject.Find("CloseButton (Help)");
		UIEventTrigger trigger = null;
		// The close button gets a UIEventTrigger if it has none, and OnCloseHelp is added only
		// when the Exists check finds no equal delegate already listed.
		if (goCloseButton.GetComponent<UIEventTrigger>() == null)
		{
			trigger = goCloseButton.AddComponent<UIEventTrigger>();
		}
		else
		{
			trigger = goCloseButton.GetComponent<UIEventTrigger>();
		}
		if (!trigger.onClick.Exists(value => value == new EventDelegate(this, "OnCloseHelp")))
		{
			trigger.onClick.Add(new EventDelegate(this, "OnCloseHelp"));
		}
		MyInfo.Instance.UpdateSound();
	}

	private void OnCloseHelp()
	{
		// The null check makes a close with no popup, or a repeated close, do nothing.
		if (this.m_HelpPopup != null)
		{
			UnityEngine.Object.Destroy(this.m_HelpPopup);
		}
	}
}
