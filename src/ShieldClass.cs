/*
 * Switches a shield between its default, attack and rotation animation objects. PlayAttackAni
 * shows the attack object, and Update returns to the default after 1.8 seconds.
 */
using UnityEngine;

public class ShieldClass : MonoBehaviour
{
	public UILabel shieldnum;

	[SerializeField]
	private GameObject defaultani;

	[SerializeField]
	private GameObject attackani;

	[SerializeField]
	private GameObject brickRoateAni;

	private float times;

	private bool isani;

	private float attackbackdefault;

	/// <summary>
	/// InitAni hides all three objects, so after each switch only the one the caller enables is
	/// shown.
	/// </summary>
	private void InitAni()
	{
		this.defaultani.SetActive(false);
		this.attackani.SetActive(false);
		this.brickRoateAni.SetActive(false);
	}

	private void Update()
	{
		if (this.isani)
		{
			this.times += Time.deltaTime;
			if (this.times > this.attackbackdefault)
			{
				this.isani = false;
				this.times = 0f;
				this.InitAni();
				this.defaultani.SetActive(true);
			}
		}
	}

	public void PlayAttackAni()
	{
		this.InitAni();
		this.attackani.SetActive(true);
		this.isani = true;
		this.attackbackdefault = 1.8f;
	}

	public void PlayBrickRoate()
	{
		// Clearing isani cancels any pending return to default, so the rotation object stays
		// shown.
		this.isani = false;
		this.times = 0f;
		this.InitAni();
		this.brickRoateAni.SetActive(true);
	}
}
