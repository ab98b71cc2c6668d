using System;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DotRike.Tests
{
	/// <summary>Base of tests that run the game on the Unity stand-in's player loop: a clean scene for each test.</summary>
	public abstract class FrameTests : IDisposable
	{
		protected FrameTests() => NewPlayer();

		/// <summary>As a new start of the game: no objects, no frames run, nobody listening to the log.</summary>
		protected static void NewPlayer()
		{
			// Reset first so nothing an earlier test left behind is still there when the loop is
			// installed again.
			PlayerLoop.Reset();
			GeneratedCommon.ApplicationModel.Application.Reset();
			PlayerLoop.Install();
		}

		public void Dispose() => PlayerLoop.Reset();
	}
}
