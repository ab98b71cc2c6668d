/*
 * Starts the game from its MainScene object on the player loop and checks the title, the way home
 * with its gifts, resuming a save, and the error dialog. StartTheGame points the host data path at
 * the TestGame folder before creating the scene, and StartToHome first marks the tutorial as done.
 * Buttons are clicked by their label, and screen text is read from every active Text.
 */
using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Startup;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;
using TimeServerStandIn;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	/// <summary>The game started as the host starts it: the MainScene object on the player loop.</summary>
	public class StartTests : FrameTests, IDisposable
	{
		readonly TestGame _test = new TestGame();

		void IDisposable.Dispose() => _test.Dispose();

		/// <summary>
		/// SingleOrDefault, so two shown objects of the same type throw.
		/// </summary>
		static T Shown<T>() where T : Component => Object.FindObjectsOfType<T>().SingleOrDefault();

		static string[] Texts() => Object.FindObjectsOfType<Text>().Where(x => x.gameObject.activeInHierarchy).Select(x => x.text).ToArray();

		/// <summary>
		/// Exactly one active CommonButton may carry the label, or Single throws.
		/// </summary>
		static void Click(string label) =>
			Object.FindObjectsOfType<CommonButton>().Single(x => x.Label == label && x.gameObject.activeInHierarchy).UIButton.OnPointerClick(null);

		void StartTheGame()
		{
			HostPaths.Set(TestGame.DataPath, _test.Folder);
			Object.Instantiate(Resources.Load<GameObject>("MainScene"));
			Assert.True(PlayerLoop.RunUntil(() => Shown<StartupTitlePage>() != null));
			PlayerLoop.Run(1);
		}

		HomePage StartToHome()
		{
			_test.PastTheTutorial();
			StartTheGame();
			Click("START");
			// Home is reached only once the title page is gone as well.
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() != null && Shown<StartupTitlePage>() == null));
			return Shown<HomePage>();
		}

		[Fact]
		public void StartLoadsTheGameAndShowsTheTitleWithItsJapaneseTerms()
		{
			StartTheGame();
			Assert.NotEmpty(MainScene.Current.LocalizationManager.LanguageMasters);
			Assert.Equal("START", Shown<StartupTitlePage>().GetComponentInChildren<CommonButton>().Label);
		}

		[Fact]
		public void TheTitleLeadsHomeWithItsGiftsAndASecondStartResumesTheSave()
		{
			using var ntp = new NtpServer();
			TimeService.NtpServers = new[] { ntp.Host };
			TimeService.NtpPort = ntp.Port;
			StartToHome();
			// The first-time gift appears, and gold starts at 0G.
			Assert.True(PlayerLoop.RunUntil(() => Texts().Contains("はじめてのプレゼント")));
			Assert.Contains("ダンジョン", Texts());
			Assert.Contains("0G", Texts());
			PlayerLoop.Run(60);
			Click("受け取る");
			Assert.True(PlayerLoop.RunUntil(() => Texts().Contains("今日のプレゼント")));
			PlayerLoop.Run(60);
			Click("受け取る");
			// Accepting both gifts brings gold to 100G.
			Assert.True(PlayerLoop.RunUntil(() => Texts().Contains("100G")));
			PlayerLoop.Run(60);

			NewPlayer();
			// A second start on the same save must keep the 100G and must not offer today's gift
			// again.
			StartToHome();
			PlayerLoop.Run(60);
			Assert.Contains("100G", Texts());
			Assert.DoesNotContain("今日のプレゼント", Texts());
		}

		[Fact]
		public void AnExceptionInAPageCoroutineShowsTheErrorDialogThatGoesBackToTheTitle()
		{
			// The fault is thrown one frame after the coroutine starts on the home page.
			StartToHome().StartCoroutine(Throwing());
			Assert.True(PlayerLoop.RunUntil(() => Shown<ErrorDialog>() != null));
			PlayerLoop.Run(1);
			Click("タイトルに戻る");
			// The error dialog's button must leave home and show the title again.
			Assert.True(PlayerLoop.RunUntil(() => Shown<StartupTitlePage>() != null && Shown<HomePage>() == null));
		}

		static IEnumerator Throwing()
		{
			yield return null;
			throw new InvalidOperationException("a fault in a page coroutine");
		}
	}
}
