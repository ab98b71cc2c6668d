/*
 * Drives the game's dialogs and list views through the player loop frame by frame, clicking their
 * buttons as a pointer would and checking what each ShowAsync task returns. The constructor builds
 * one MainScene object and stores an audio player, the DialogGroup and a GamePadController in its
 * data bag. Each dialog test calls ShowAsync first, then Shown to wait until the dialog's animator
 * reaches its Active state, then clicks, then Closed to run frames until the task completes. Tests
 * that need saved game data open their own TestGame and dispose it when they return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using WelneLio.Audio;
using WelneLio.Resource;
using WelneLio.UI.Controls;
using GeneratedCommon.Dependency;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	/// <summary>Dialogs and lists of the game shown through the framework's DialogGroup and ListView on the player loop.</summary>
	public class DialogTests : FrameTests
	{
		/// <summary>
		/// The scene object built by the constructor; the list views in the tests are parented
		/// under its transform.
		/// </summary>
		readonly MainScene _scene;
		/// <summary>
		/// The same DialogGroup that is stored in the scene's data bag; every ShowAsync in the
		/// tests goes through it.
		/// </summary>
		readonly DialogGroup _dialogs;

		public DialogTests()
		{
			// Application.dataPath points at the test game's data, where Prefabs reads its
			// component table, and Application.persistentDataPath at the system temp folder.
			HostPaths.Set(TestGame.DataPath, System.IO.Path.GetTempPath());
			var scene = _scene = new GameObject("MainScene").AddComponent<MainScene>();
			scene.SetDataBagValue(new AudioPlayer(new AssetBundleResourceProvider { RootPath = "Sounds" }, scene.gameObject));
			_dialogs = new DialogGroup(scene.gameObject);
			scene.SetDataBagValue(_dialogs);
			scene.SetDataBagValue(scene.gameObject.AddComponent<GamePadController>());
		}

		static T Shown<T>() where T : DialogBase
		{
			// RunUntil's result is ignored: if no dialog reaches Active within its 3000 frames,
			// Single below throws instead. Only animator layer 0 is checked.
			PlayerLoop.RunUntil(() => Object.FindObjectsOfType<T>().Any(x => x.Animator.GetCurrentAnimatorStateInfo(0).IsName("Active")));
			// Single also throws when two dialogs of the type are still in the scene, so an
			// earlier one must already be destroyed.
			return Object.FindObjectsOfType<T>().Single();
		}

		/// <summary>
		/// Clicks the one CommonButton under the view whose Label matches; Single throws when no
		/// button or several carry that label. The event data passed to OnPointerClick is null.
		/// </summary>
		static void Click(Component view, string label) =>
			view.GetComponentsInChildren<CommonButton>().Single(x => x.Label == label).UIButton.OnPointerClick(null);

		static T Closed<T>(Task<T> shown)
		{
			PlayerLoop.RunUntil(() => shown.IsCompleted);
			// One frame more after completion: Frame ends by destroying what was scheduled, so the
			// closed dialog is gone when the caller looks at the scene.
			PlayerLoop.Frame();
			// Result rethrows a faulted task's exception wrapped in an AggregateException.
			return shown.Result;
		}

		[Fact]
		public void InputDialogClosesWithTheTypedTextOrNull()
		{
			var typed = _dialogs.ShowAsync<string>(new CommonInputDialogModel("名前", "ななし"));
			var dialog = Shown<CommonInputDialog>();
			var field = dialog.GetComponentInChildren<InputField>();
			// The model's second argument appears as the field's placeholder, not as its text.
			Assert.Equal("ななし", ((Text)field.placeholder).text);
			field.text = "アリス";
			Click(dialog, "決定");
			Assert.Equal("アリス", Closed(typed));
			// The extra frame in Closed has run the queued destroys, so no input dialog remains.
			Assert.Empty(Object.FindObjectsOfType<CommonInputDialog>());

			// An empty placeholder is accepted, and the cancelled dialog's task still completes,
			// with null.
			var cancelled = _dialogs.ShowAsync<string>(new CommonInputDialogModel("名前", ""));
			Click(Shown<CommonInputDialog>(), "閉じる");
			Assert.Null(Closed(cancelled));
		}

		[Fact]
		public void SellingDialogAsksAgainBeforeSellingEquippedItems()
		{
			// The using declaration disposes this test's own saved game when the test returns.
			using var test = new TestGame();
			var game = test.Open();
			// Two baggage items, with master ids 101 and 601; the first one is then equipped.
			game.ItemModel.AddBaggageItem(new[] { new Item(1, 101, 0), new Item(2, 601, 0) });
			var items = game.ItemModel.BaggageItems.Items.ToArray();
			game.ItemModel.Equip(items[0]);

			// Only the unequipped item: いいえ completes the task with false, with no further
			// question.
			var kept = _dialogs.ShowAsync<bool>(new HomeItemSellingDialogModel(game.ItemModel, items.Skip(1).ToArray()));
			Click(Shown<HomeItemSellingDialog>(), "いいえ");
			Assert.False(Closed(kept));

			// Both items, the equipped one included: after はい a MessageDialog appears and must be
			// answered OK before the task completes with true.
			var sold = _dialogs.ShowAsync<bool>(new HomeItemSellingDialogModel(game.ItemModel, items));
			var dialog = Shown<HomeItemSellingDialog>();
			// The expected text is the sum of each item's selling price for its own value,
			// followed by G.
			var price = items.Sum(x => x.ItemMaster.GetSellingPrice(x.Value));
			Assert.Contains(dialog.GetComponentsInChildren<Text>(), x => x.text == $"{price}G");
			Click(dialog, "はい");
			// The OK button is found by the text of its child Text, not by a CommonButton label.
			Shown<MessageDialog>().GetComponentsInChildren<Button>().Single(x => x.GetComponentInChildren<Text>().text == "OK").OnPointerClick(null);
			Assert.True(Closed(sold));
		}

		[Fact]
		public void MessageDialogAnswersByItsButtons()
		{
			var yesNo = _dialogs.ShowAsync("売りますか？", CommonDialogMode.YesNo);
			var dialog = Shown<MessageDialog>();
			// Only buttons active in the hierarchy count; in the notice case below a single one of
			// the dialog's buttons is active.
			var buttons = dialog.GetComponentsInChildren<Button>().Where(x => x.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(new[] { "いいえ", "はい" }, buttons.Select(x => x.GetComponentInChildren<Text>().text));
			buttons[1].OnPointerClick(null);
			Assert.True(Closed(yesNo));

			// With custom labels, clicking the first one, 閉じる, completes the task with false.
			var labelled = _dialogs.ShowAsync("倉庫がいっぱいです", buttonLabels: new[] { "閉じる", "整理する" });
			Shown<MessageDialog>().GetComponentsInChildren<Button>().First(x => x.GetComponentInChildren<Text>().text == "閉じる").OnPointerClick(null);
			Assert.False(Closed(labelled));

			// A title and message with no mode: only one button is active. This task is never
			// closed.
			var notice = _dialogs.ShowAsync("お知らせ", "メンテナンスです");
			Assert.Single(Shown<MessageDialog>().GetComponentsInChildren<Button>(), x => x.gameObject.activeInHierarchy);
		}

		[Fact]
		public void ListViewBuildsItemViewsAndReportsClicks()
		{
			// The list is made by hand under the scene; one Frame builds its item views from the
			// models set as DataContext.
			var list = new GameObject("List").AddComponent<ListView>();
			list.transform.SetParent(_scene.transform);
			var floors = new[] { new PuzzleFloorSelectionContentModel(1, false), new PuzzleFloorSelectionContentModel(2, true) };
			list.DataContext = floors;
			var results = new List<int>();
			var clicked = new List<PuzzleFloorSelectionContentModel>();
			// Results arrive as int through SubscribeResult; ItemClicked has two subscribers,
			// typed and untyped, so one click adds the model to clicked twice.
			list.SubscribeResult<int>(results.Add);
			list.ItemClicked.Subscribe<PuzzleFloorSelectionContentModel>(clicked.Add);
			list.ItemClicked.Subscribe(x => clicked.Add(x));
			PlayerLoop.Frame();

			var second = list.Items.ElementAt(1);
			Assert.Equal("フロア2", second.GetComponentInChildren<CommonButton>().Label);
			// A locked floor shows its CanvasGroup at alpha 1; clearing IsLocked sets it to 0 with
			// no frame in between, so the view follows the model directly.
			Assert.Equal(1, second.GetComponentInChildren<CanvasGroup>().alpha);
			floors[1].IsLocked = false;
			Assert.Equal(0, second.GetComponentInChildren<CanvasGroup>().alpha);

			second.GetComponentInChildren<CommonButton>().UIButton.OnPointerClick(null);
			// The int result is the 2 that the second model was built with.
			Assert.Equal(new[] { 2 }, results);
			Assert.Equal(new[] { floors[1], floors[1] }, clicked);

			// A new DataContext replaces the views: after a frame one item and one content view
			// remain, so the two old ones were destroyed.
			list.DataContext = new[] { new PuzzleFloorSelectionContentModel(3, false) };
			PlayerLoop.Frame();
			Assert.Single(list.Items);
			Assert.Single(list.GetComponentsInChildren<PuzzleFloorSelectionContent>());
		}

		[Fact]
		public void ViewModelFollowsItsRecordOnlyWhileItsViewIsShown()
		{
			using var test = new TestGame();
			var game = test.Open();
			var result = new AdventureResult(dungeonMasterId: game.Masters.Dungeon.Items.First().Id, characterMasterId: game.Masters.Character.Items.First().Id, score: 1200);
			result.SetRepository(game.Masters);
			var model = new AdventureResultSelectionContentModel(4, result, false);
			var list = new GameObject("Results").AddComponent<ListView>();
			list.transform.SetParent(_scene.transform);

			list.DataContext = new[] { model };
			PlayerLoop.Frame();
			// The true argument includes inactive objects, so the icon is found whether shown or
			// not.
			var protectedIcon = list.GetComponentsInChildren<Image>(true).Single(x => x.name == "protectedIconImage");
			// While the view is shown, changing the record updates both the model and the icon's
			// active state, with no frame between.
			result.IsProtected = true;
			Assert.True(model.IsProtected);
			Assert.True(protectedIcon.gameObject.activeSelf);

			// Clearing DataContext and running a frame removes the view; from then on the model
			// keeps its last value, true, when the record changes back.
			list.DataContext = null;
			PlayerLoop.Frame();
			result.IsProtected = false;
			Assert.True(model.IsProtected);
			Assert.Empty(list.GetComponentsInChildren<AdventureResultSelectionContent>(true));
		}
	}
}
