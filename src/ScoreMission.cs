/*
 * Holds a reference to a score label; Start and Update do nothing.
 */
using UnityEngine;

public class ScoreMission : MonoBehaviour
{
	public UILabel scoretext;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
