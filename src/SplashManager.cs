/*
 * Shows the splash for one second, then either shows the terms panel or, if consent was already
 * stored, starts the permission check. The panel closes once both the terms and the privacy
 * agreements have been tapped, in either order; this stores consent and starts the permission
 * check.
 */
using System.Collections;
using UnityEngine;

public class SplashManager : MonoBehaviour
{
	[SerializeField]
	private GameObject masangsplash;

	private PermissionTest permission;

	public GameObject m_termsObj;

	public GameObject m_terms_checkObj;

	public GameObject m_privacy_checkObj;

	private bool m_IsTerms;

	private bool m_IsPrivacy;

	private void Start()
	{
		base.StartCoroutine(this.NextScene());
		// The coroutine runs only up to its one-second wait before this line, so permission is set
		// before StartNext can use it.
		this.permission = base.GetComponent<PermissionTest>();
	}

	private IEnumerator NextScene()
	{
		this.masangsplash.SetActive(true);
		yield return new WaitForSeconds(1f);
		if (MyInfo.Instance.IsOnPrivacy == 0)
		{
			m_termsObj.SetActive(true);
		}
		else
		{
			StartNext();
		}
	}

	public void OnViewTerms()
	{
		Application.OpenURL("https://policies.example/?mid=AR_POLICY02");
	}

	public void OnViewPrivacy()
	{
		Application.OpenURL("https://policies.example/?mid=AR_POLICY01");
	}

	public void OnTermsDefault()
	{
		GameObject.Find("terms_default").SetActive(false);
		m_terms_checkObj.SetActive(true);
		this.m_IsTerms = true;
		if (this.m_IsTerms && this.m_IsPrivacy)
		{
			this.m_termsObj.SetActive(false);
			MyInfo.Instance.IsOnPrivacy = 1;
			StartNext();
		}
	}

	public void OnPrivacyDefault()
	{
		GameObject.Find("privacy_default").SetActive(false);
		m_privacy_checkObj.SetActive(true);
		this.m_IsPrivacy = true;
		if (this.m_IsTerms && this.m_IsPrivacy)
		{
			this.m_termsObj.SetActive(false);
			MyInfo.Instance.IsOnPrivacy = 1;
			StartNext();
		}
	}

	private void StartNext()
	{
		this.permission.CheckPermissions();
	}
}
