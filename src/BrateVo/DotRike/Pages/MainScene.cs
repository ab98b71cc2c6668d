/*
 * Sets up the root scene. On awake it creates the GameModel over the persistent data folder and
 * its Cache subfolder, then the error handler, the localization manager and the shared services.
 * It puts these in the data bag for pages and dialogs to read, and registers the three page
 * groups. On start, a coroutine applies the stored language, loads saved data, connects the saved
 * volumes to the audio player, and adds the loading indicator and the purchase manager. Only after
 * all that does it navigate to the title group. Current points at this instance from awake until
 * it is destroyed.
 */
using System;
using System.Collections;
using System.IO;
using BrateVo.DotRike.Development;
using BrateVo.DotRike.Game;
using System.Collections.Generic;
using System.Threading;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Home;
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
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// ゲームのシーン (ルート)。セーブの置き場所、GameModel、言語 (マスター) を用意し、ページが読むサービスを
	/// データバッグに置いて、タイトルを出します。
	/// </summary>
	public class MainScene : MainSceneBase
	{
		/// <summary>セーブファイルの暗号鍵。</summary>
		internal const string AesKey = "DotRikeSaveDataEncryptionKey2016";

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
		RectTransform _upperPanel;
		/// <summary>ページとダイアログの上に出すドラマを置く、画面いっぱいのレイヤー。</summary>
		[SerializeField]
		RectTransform _dramaLayer;
		[SerializeField]
		Animator _pageLoading;
		[SerializeField]
		Animator _syncLoading;
		[SerializeField]
		ApplicationSuspend _applicationSuspend;
		/// <summary>SpriteStudio のカメラの絵を映す板 (キャラクタはこの下に置きます)。</summary>
		[SerializeField]
		MeshRenderer _spriteStudioCameraView;
		[SerializeField]
		Transform _spriteStudioRenderTextureCameraView;

		/// <summary>
		/// Created once in AwakeInternal. Services get it either directly or through lambdas that
		/// read this field each time they are called.
		/// </summary>
		GameModel _game;
		ExceptionHandler _exceptionHandler;

		/// <summary>動いているシーン (なければ null)。</summary>
		public static MainScene Current { get; private set; }

		public LocalizationManager LocalizationManager { get; private set; }

		/// <summary>ページの上に重ねるパネル (スキップボタンなど)。</summary>
		public RectTransform UpperPanel => _upperPanel;

		public DialogManager DialogManager { get; } = new DialogManager();

		protected override void AwakeInternal()
		{
			base.AwakeInternal();
			Current = this;
			var serializer = new JsonSerializerFactory();
			var data = Application.persistentDataPath;
			// Saves go under persistentDataPath and cache files under its Cache folder. The same
			// serializer is later given to LocalizationManager, and AesKey is passed to GameModel.
			_game = new GameModel(new LocalFolderStorage(data), new LocalFolderStorage(Path.Combine(data, "Cache")), serializer, AesKey);
			var dialogGroup = new DialogGroup(_dialogRoot);
			GroupNavigator = new PageGroupNavigator(_pageRoot);
			// 起動中の例外 (保存した設定が読めない …) もエラーダイアログで知らせるので、ほかのものより先に作り、
			// 設定を読むのはダイアログの使うものをデータバッグに置いてからにします
			_exceptionHandler = new ExceptionHandler(GroupNavigator, () => _game, dialogGroup, _dialogRoot);
			LocalizationManager = new LocalizationManager(_game, MasterResourcePath, serializer);

			// Sounds and dramas each come from a new AssetManager. DramaManager reads masters
			// through a lambda, so it sees _game.Masters as it is at each use.
			var audioPlayer = new AudioPlayer(new AssetManager().Sounds, gameObject);
			var dramaManager = new DramaManager(() => _game.Masters, new AssetManager().Dramas, audioPlayer, _gamePadController, _dramaLayer.gameObject);
			var clipboard = new ClipboardController();
			SetDataBagValue(LocalizationManager);
			SetDataBagValue(dialogGroup);
			SetDataBagValue(_gamePadController);
			SetDataBagValue(audioPlayer);
			SetDataBagValue(new ScreenSetting(ReferenceResolution));
			// Both values are Transforms, so each one is stored under its own key.
			SetDataBagValue(_spriteStudioCameraView.transform, "SpriteStudioCameraView");
			SetDataBagValue(_spriteStudioRenderTextureCameraView, "SpriteStudioRenderTextureCameraView");
			SetDataBagValue(new DialogModelFactory(_game));
			SetDataBagValue(dramaManager);
			SetDataBagValue(new HelpManager(dramaManager, dialogGroup, () => _game.Masters, _game.ReadDramaModel, _game.ReadTipsModel));
			SetDataBagValue(new AdManager());
			SetDataBagValue<ISuspend>(_applicationSuspend);
			SetDataBagValue(new LocalNotificationController(_game.OptionModel, _game.ExpeditionModel, _applicationSuspend));
			SetDataBagValue(new SocialController(_game, dialogGroup));
			// The clipboard is stored under its own type and under IClipboardController, so a
			// lookup by either type returns the same instance.
			SetDataBagValue(clipboard);
			SetDataBagValue<IClipboardController>(clipboard);

			// Groups are built by name when navigated to. "Dungeon" casts the model carried by the
			// TransitionKey to DungeonGroupModel, and "Home" builds its own model from _game.
			GroupNavigator.Register("StartupTitle", _ => new StartupTitleNavigator());
			GroupNavigator.Register("Home", _ => new HomeNavigator(new HomeGroupModel(_game)));
			GroupNavigator.Register("Dungeon", model => new DungeonNavigator((DungeonGroupModel)model));
			// Runs last, after the dialog group and the other services are in the data bag, as the
			// comment above requires.
			LocalizationManager.Initialize();
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			// 開発ビルドでは、デバッグ設定を開くボタン (デバッグ情報) をページの上に重ねます
			if (Debug.isDebugBuild)
				DataContextViews.Create<DebugInfoView>(new DebugInfoViewModel(_game), _upperPanel);
			// The coroutine is bound to DestroyToken, and FireAndForget lets StartInternal return
			// without waiting for it.
			TaskHelper.StartCoroutine(StartIterator(), DestroyToken).FireAndForget();
		}

		IEnumerator StartIterator()
		{
			// The language is applied and awaited first. LoadAll then reads the saved data that
			// the volume, purchase and title steps below depend on.
			yield return LocalizationManager.SetLanguageAsync(LocalizationManager.LanguageCode, DestroyToken);
			_game.LoadAll();
			// 保存した音量を鳴らすものに効かせ、変わったら追います
			var audioPlayer = GetDataBagValue<AudioPlayer>();
			var options = _game.OptionModel;
			audioPlayer.SetVolume(AudioCategories.Bgm, options.BgmVolume);
			audioPlayer.SetVolume(AudioCategories.SoundEffect, options.SeVolume);
			Disposables.Add(options.VolumeChanged.Subscribe(x =>
			{
				// Later volume changes are pushed to both categories. The subscription is kept in
				// Disposables.
				audioPlayer.SetVolume(AudioCategories.Bgm, (float)x.BgmVolume);
				audioPlayer.SetVolume(AudioCategories.SoundEffect, (float)x.SeVolume);
			}));
			// 課金はマスターの商品を読むので、読み込んだ後に作ります
			var loading = new LoadingIndicator(new List<Animator> { _pageLoading, _syncLoading }, SynchronizationContext.Current);
			SetDataBagValue<ILoading>(loading);
			SetDataBagValue(new IAPManager(_game, loading));
			// Navigation starts only after loading and every data bag entry are in place.
			GroupNavigator.NavigateAsync("StartupTitle", null).FireAndForget();
		}

		protected override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			// Clears Current only while it still refers to this instance, so a newer scene's value
			// is left alone.
			if (Current == this)
				Current = null;
		}
	}
}
