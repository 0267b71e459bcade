/*
 * Component that attaches a single settable integer to a GameObject.
 */
using UnityEngine;

public class SimpleValueContainer : MonoBehaviour
{
	public int m_nValue { get; set; }
}
