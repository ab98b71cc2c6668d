using System.Linq;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Startup;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	/// <summary>The game started as the host starts it: the MainScene object on the player loop.</summary>
	public class StartTests : FrameTests
	{
		[Fact]
		public void StartLoadsTheGameAndShowsTheTitleWithItsJapaneseTerms()
		{
			using var test = new TestGame();
			HostPaths.Set(TestGame.DataPath, test.Folder);
			Object.Instantiate(Resources.Load<GameObject>("MainScene"));

			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectsOfType<StartupTitlePage>().Any()));
			PlayerLoop.Run(1);
			Assert.NotEmpty(MainScene.Current.LocalizationManager.LanguageMasters);
			Assert.Equal("START", Object.FindObjectsOfType<StartupTitlePage>().Single().GetComponentInChildren<CommonButton>().Label);
		}
	}
}
