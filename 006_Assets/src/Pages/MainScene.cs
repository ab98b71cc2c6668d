using System.Collections;
using System.IO;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages.Startup;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon.Serialization.Json;
using GeneratedCommon.Tasks;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Storage;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// ゲームのシーン (ルート)。セーブの置き場所、GameModel、言語 (マスター) を用意し、ページが読むサービスを
	/// データバッグに置いて、タイトルを出します。
	/// </summary>
	public class MainScene : MainSceneBase
	{
		/// <summary>セーブファイルの暗号鍵。</summary>
		const string AesKey = "DotRikeSaveDataEncryptionKey2016";

		/// <summary>画面を作った基準の解像度。</summary>
		static readonly Vector2 ReferenceResolution = new Vector2(1280, 720);

		/// <summary>マスターを置いたリソースのフォルダー。</summary>
		const string MasterResourcePath = "Masters";

		[SerializeField]
		Transform _pageRoot;
		[SerializeField]
		GameObject _dialogRoot;
		[SerializeField]
		GamePadController _gamePadController;
		[SerializeField]
		Transform _spriteStudioCameraView;
		[SerializeField]
		Transform _spriteStudioRenderTextureCameraView;

		GameModel _game;

		/// <summary>動いているシーン (なければ null)。</summary>
		public static MainScene Current { get; private set; }

		public LocalizationManager LocalizationManager { get; private set; }

		public DialogManager DialogManager { get; } = new DialogManager();

		protected override void AwakeInternal()
		{
			base.AwakeInternal();
			Current = this;
			var serializer = new JsonSerializerFactory();
			var data = Application.persistentDataPath;
			_game = new GameModel(new LocalFolderStorage(data), new LocalFolderStorage(Path.Combine(data, "Cache")), serializer, AesKey);
			LocalizationManager = new LocalizationManager(_game, MasterResourcePath, serializer);
			LocalizationManager.Initialize();

			SetDataBagValue(LocalizationManager);
			SetDataBagValue(new DialogGroup(_dialogRoot));
			SetDataBagValue(_gamePadController);
			SetDataBagValue(new AudioPlayer(new AssetManager().Sounds, gameObject));
			SetDataBagValue(new ScreenSetting(ReferenceResolution));
			SetDataBagValue(_spriteStudioCameraView, "SpriteStudioCameraView");
			SetDataBagValue(_spriteStudioRenderTextureCameraView, "SpriteStudioRenderTextureCameraView");

			GroupNavigator = new PageGroupNavigator(_pageRoot);
			GroupNavigator.Register("StartupTitle", _ => new StartupTitleNavigator());
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			TaskHelper.StartCoroutine(StartIterator(), DestroyToken).FireAndForget();
		}

		IEnumerator StartIterator()
		{
			yield return LocalizationManager.SetLanguageAsync(LocalizationManager.LanguageCode, DestroyToken);
			_game.LoadAll();
			GroupNavigator.NavigateAsync("StartupTitle", null).FireAndForget();
		}

		protected override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			if (Current == this)
				Current = null;
		}
	}
}
