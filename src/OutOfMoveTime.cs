/*
 * Sets up an out-of-moves or out-of-time prompt: moves mode offers +10 and any other mode +20,
 * each with its own localization key and icon.
 */
using UnityEngine;

public class OutOfMoveTime : MonoBehaviour
{
	[SerializeField]
	private UILabel movetime;

	[SerializeField]
	private UILabel label1;

	[SerializeField]
	private UILabel label2;

	[SerializeField]
	private UISprite MoveSpr;

	[SerializeField]
	private UISprite TimeSpr;

	private void Start()
	{
		UILocalize localize1 = this.label1.gameObject.GetComponent<UILocalize>();
		UILocalize localize2 = this.label2.gameObject.GetComponent<UILocalize>();
		localize1.key = "Retry2";
		if (LevelData.mode == Mode.moves)
		{
			this.movetime.text = string.Format("+{0}", 10);
			localize2.key = "NotenoughMoves";
			// Toggling the label off and on makes its UILocalize reapply text on enable, so the
			// new key is in place before label2's text is used as a format string with {0} set to
			// 10.
			this.label1.gameObject.SetActive(false);
			this.label1.gameObject.SetActive(true);
			this.label2.gameObject.SetActive(false);
			this.label2.gameObject.SetActive(true);
			this.label2.text = string.Format(this.label2.text, 10);
			this.MoveSpr.gameObject.SetActive(true);
		}
		else
		{
			// Time mode uses 20 in both the bonus label and the message.
			this.movetime.text = string.Format("+{0}", 20);
			localize2.key = "NotenoughTimes";
			this.label1.gameObject.SetActive(false);
			this.label1.gameObject.SetActive(true);
			this.label2.gameObject.SetActive(false);
			this.label2.gameObject.SetActive(true);
			this.label2.text = string.Format(this.label2.text, 20);
			this.TimeSpr.gameObject.SetActive(true);
		}
	}
}
