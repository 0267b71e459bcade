/*
 * Switches a flower between two visual stages and plays a type-specific animation on the second
 * stage. It can also play a downgrade animation that hides the first stage after one second.
 */
using UnityEngine;

public class Flower : MonoBehaviour
{
    [SerializeField]
    private GameObject OneStep;

    [SerializeField]
    private GameObject TwoStep;

    [SerializeField]
    private string type = string.Empty;
    
    private bool isbackstep;

    private float backtime;

	private void Update()
	{
		if (this.isbackstep)
		{
			this.backtime += Time.deltaTime;
			// Once one second has passed since InitBackStep, OneStep is hidden and the timer
			// stops.
			if (this.backtime >= 1f)
			{
				this.isbackstep = false;
				this.OneStep.SetActive(false);
			}
		}
	}

	public void OneStepFunc()
	{
		this.OneStep.SetActive(true);
		this.TwoStep.SetActive(false);
	}

	public void TwoStepFunc()
	{
		this.OneStep.SetActive(false);
		this.TwoStep.SetActive(true);
	}

	public void ThreeStepFunc()
	{
		Animation anim = this.TwoStep.GetComponent<Animation>();
		// Types other than FlowerA and FlowerH play nothing.
		if (this.type == "FlowerA")
		{
			anim.Play("FlowerA");
		}
		else if (this.type == "FlowerH")
		{
			anim.Play("FlowerH");
		}
	}

	public void InitFlowerFunc()
	{
        OneStep.SetActive(false);
		TwoStep.SetActive(false);
	}

	public void InitBackStep()
	{
		Animation anim = this.OneStep.GetComponent<Animation>();
		this.isbackstep = true;
		this.backtime = 0f;
		anim.Play("Flower_downgrade");
	}
}
