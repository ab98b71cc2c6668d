using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace DotRike.Tests
{
	/// <summary>
	/// Checks that an ImageGroup passes its fade and its colour on to child graphics over frames.
	/// </summary>
	public class UnityViewTests : FrameTests
	{
		[Fact]
		public void ImageGroupFadesItsChildrenOverFrames()
		{
			var group = new GameObject("group").AddComponent<ImageGroup>();
			var child = new GameObject("child").AddComponent<Image>();
			child.transform.SetParent(group.transform);
			// One frame before the fade, so the child is already part of the group.
			PlayerLoop.Frame();

			group.CrossFadeAlpha(0, 1, false);
			PlayerLoop.Run(0.5f);
			var midway = child.canvasRenderer.GetAlpha();
			PlayerLoop.Run(0.6f);

			// Halfway through the one-second fade, the child's alpha must be between 0.3 and 0.7.
			// After 1.1 seconds, the child and the group must both be at 0.
			Assert.InRange(midway, 0.3f, 0.7f);
			Assert.Equal(0, child.canvasRenderer.GetAlpha());
			Assert.Equal(0, group.canvasRenderer.GetAlpha());
		}

		[Fact]
		public void ImageGroupGivesItsColourToChildrenAddedBeforeStart()
		{
			var group = new GameObject("group").AddComponent<ImageGroup>();
			group.canvasRenderer.SetColor(new Color(1, 0, 0, 0.5f));
			var child = new GameObject("child").AddComponent<Text>();
			child.transform.SetParent(group.transform);

			// The colour set on the group before the child was added must reach the child by the
			// first frame.
			PlayerLoop.Frame();

			Assert.Equal(new Color(1, 0, 0, 0.5f), child.canvasRenderer.GetColor());
		}
	}
}
