/*
 * Adds float and Vector3 animations: each Update takes the eased Progress from the base class and
 * interpolates linearly from From to To, so Progress 0.5 gives the midpoint.
 */
using UnityEngine;

namespace WelneLio.Timeline.Unity
{
	public class FloatAnimation : AnimationTimeline
	{
		public float From { get; set; }
		public float To { get; set; }
		public float Value { get; private set; }

		public override void Update()
		{
			base.Update();
			Value = From + (To - From) * Progress;
		}
	}

	public class Vector3Animation : AnimationTimeline
	{
		public Vector3 From { get; set; }
		public Vector3 To { get; set; }
		public Vector3 Value { get; private set; }

		public override void Update()
		{
			base.Update();
			Value = From + (To - From) * Progress;
		}
	}
}
