using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Beside SplashManager. No device here has permissions to grant, so the check starts the ads
/// and the store, once a run, and goes on to Intro.
/// </summary>
public class PermissionTest : MonoBehaviour
{
	// AdmobManager.Init must run once: a second call would stack AdColony's handlers.
	private static bool servicesStarted;

	public void CheckPermissions()
	{
		if (!PermissionTest.servicesStarted)
		{
			PermissionTest.servicesStarted = true;
			AdmobManager.Instance.Init();
			IAPManager.instance.Init();
		}
		SceneManager.LoadScene("Intro");
	}
}
