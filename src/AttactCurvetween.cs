/*
 * Moves targetobj along a Catmull-Rom curve from startPosition to finishPosition, then shows the
 * item's score and destroys itself. Start builds six points relative to the start, wraps them in a
 * CRSpline and sets the start flag. Each Update then advances time, reshapes it through the
 * AnimationCurve and writes the spline point to targetobj's localPosition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class CRSpline
{
	public Vector3[] pts;

	public CRSpline(params Vector3[] pts)
	{
		this.pts = new Vector3[pts.Length];
		Array.Copy(pts, this.pts, pts.Length);
	}

	public Vector3 Interp(float t)
	{
		int numSections = this.pts.Length - 3;
		// Maps t in 0..1 over Length-3 segments. Clamping to numSections-1 keeps t = 1 on the last
		// segment instead of reading past the array. With 6 points there are 3 segments, and t = 0.5
		// gives segment 1 at local 0.5.
		int section = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		float u = t * numSections - section;
		Vector3 a = this.pts[section];
		Vector3 b = this.pts[section + 1];
		Vector3 c = this.pts[section + 2];
		Vector3 d = this.pts[section + 3];
		// Catmull-Rom cubic: u = 0 returns b and u = 1 returns c, so the curve reaches only the
		// inner points, which is why Start repeats both end points.
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
}
public class AttactCurvetween : MonoBehaviour
{
	public Transform startPosition;

	public Transform finishPosition;

	public Item item;

	public int _score;

	[SerializeField]
	private GameObject targetobj;

	public AnimationCurve ani = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(1f, 1f, 1f, 1f)
	});

	public float duration = 1f;

	private List<Vector3> list = new List<Vector3>();

	private CRSpline spline;

	private bool start;

	public bool isflowerA;

	private Vector3[] vec;

	private float time;

	private void Start()
	{
		Vector3 origin = Vector3.zero;
		Vector3 target = finishPosition.localPosition - startPosition.localPosition;
		// For target (100,0,0), control1 is (25,50,0) and control2 is (80,25,0), which lifts the
		// path into an arc.
		Vector3 control1 = origin + (origin - target) * -0.25f + new Vector3(0f, 50f, 0f);
		Vector3 control2 = origin + (origin - target) * -0.8f + new Vector3(0f, 25f, 0f);
		this.list.Add(origin);
		this.list.Add(origin);
		this.list.Add(control1);
		this.list.Add(control2);
		this.list.Add(target);
		this.list.Add(target);
		this.vec = new Vector3[this.list.Count];
		for (int i = 0; i < this.list.Count; i++)
		{
			this.vec[i] = this.list[i];
		}
		this.spline = new CRSpline(this.vec);
		this.start = true;
	}

	private void Update()
	{
		if (this.start)
		{
			// duration acts as a speed, so a value of 2 finishes the path in half a second.
			this.time += Time.deltaTime * this.duration;
			if (this.time >= 1f)
			{
				// With isflowerA set, the object lingers until time passes 1.5 and no item
				// callback runs.
				if (!this.isflowerA)
				{
					this.start = false;
					if (this.item != null)
					{
						if (this.item.type != ItemType.Special)
						{
							this.item.itemObject.anim.Play("ItemUnicorn");
						}
						this.item.ShowScore(this.item.itemObject, this._score);
					}
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else if (this.time > 1.5f)
				{
					this.start = false;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			// Destroy is deferred to the end of the frame, so this last position is still written.
			this.targetobj.transform.localPosition = this.spline.Interp(this.ani.Evaluate(this.time));
		}
	}
}
