/*
 * Central app model that owns the storages, the master data, the player's sync repository and
 * every child model, which reach the masters and the repository through their parent. The
 * constructor only builds storages, the repository and the children; masters arrive later through
 * either LoadMastersAsync overload, and each overload signals LoadMasters on success. LoadAll then
 * restores the saved SyncResult into the repository, and SaveAll writes the repository back
 * through SyncResultStorage. Masters should be loaded before LoadAll, because the loaded result is
 * handed Masters as it stands at that moment.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Api;
using GeneratedCommon.Dependency;
using GeneratedCommon.Repository;
using GeneratedCommon.Serialization;
using GeneratedCommon.Tasks;
using WelneLio.Resource;
using WelneLio.Storage;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game
{
	/// <summary>
	/// アプリ全般で使用するModel
	/// </summary>
	public class GameModel
	{
		internal IStorage Storage { get; }
		internal IStorage GameStorage { get; }
		internal IStorage CacheStorage { get; }
		internal string AesKey { get; private set; }

		public MasterRepository Masters { get; private set; }

		public MasterVersion MasterVersion { get; private set; }

		public ISerializerFactory Serializer { get; private set; }

		public GameModel(IStorage rootStorage, IStorage cacheStorage, ISerializerFactory serializer, string aesKey)
		{
			AesKey = aesKey;
			Storage = rootStorage;
			Serializer = serializer;
			// The "Game" subfolder is opened under the root storage, while sync results get their
			// own subfolder under the same root.
			GameStorage = Storage.OpenFolder("Game");
			CacheStorage = cacheStorage;

			SyncResultStorage = new SyncResultStorage(Storage, serializer, aesKey);
			Repository = new SyncRepository();

			// Children are created last, so that Repository already exists when any child reads it
			// through Parent.
			CreateChildren();
		}

		public SyncRepository Repository { get; private set; }
		private SyncResultStorage SyncResultStorage { get; set; }

		public void LoadAll()
		{
			// 全てのModelの設定読み込み
			var result = SyncResultStorage.Load();
			// A null result means there is no save file, or the file is empty, so the repository
			// keeps its current state.
			if (result != null)
			{
				// SyncResult使うやつは全部Masterデータの依存関係があるので注入する
				result.SetRepository(Masters);
				Repository.Reset(result);
			}
		}

		/// <summary>
		/// プレイヤーデータを保存する
		/// </summary>
		public void SaveAll()
		{
			// The full repository state is serialized on every call;
			// CharacterModel.UnlockCharacter triggers this after each unlock.
			SyncResultStorage.Save(Repository.ToSyncResult());
		}

		/// <summary>
		/// プレイヤーデータ全消し
		/// </summary>
		public void Delete()
		{
			// Only the saved file is removed; the in-memory Repository still holds its data until
			// it is reset or reloaded.
			SyncResultStorage.Clear();
		}

		/// <summary>
		/// デバッグ用。本番では絶対に呼ばないこと。
		/// </summary>
		public void DebugDeleteAllStorage()
		{
			// Deletes the whole root storage, including the Game and SyncResult subfolders,
			// together with the cache storage.
			Storage.Delete();
			CacheStorage.Delete();
		}

		#region ゲームマスタデータまわり

		/// <summary>
		/// Emits once after each successful master load, from either overload.
		/// </summary>
		private readonly Subject<Null> _loadMasters = new Subject<Null>();
		public IObservable<Null> LoadMasters => _loadMasters;

		/// <summary>
		/// サーバーからマスタ情報を取得して、キャッシュストレージを使ってロードします。
		/// </summary>
		public Task LoadMastersAsync(ApiClientBase apiClient, ISerializerFactory serializer, CancellationToken ct)
		{
			// マスタレスポンスの受信後に、前後の差分をキャッシュに一時保存して、最後にロードする
			var api = new InitApi(apiClient);
			var masterStorage = CacheStorage.OpenFolder("Masters");
			return api.GetMasterVersionAsync(ct).OnSuccessWithTask(res =>
			{
				// Masters and MasterVersion are assigned before LoadAllAsync completes, so code
				// that reads Masters during that window sees a repository whose data is still
				// loading.
				var cacheRepo = new CacheMasterRepository(api, masterStorage, serializer,
					x => new GetMastersOption(x));
				Masters = cacheRepo;
				MasterVersion = res.MasterVersion;
				// The returned task completes only when every master is cached and loaded, and
				// only then does LoadMasters fire.
				return cacheRepo.LoadAllAsync(res.MasterVersion);
			}).OnSuccess(() => _loadMasters.OnNext(null));
		}

		/// <summary>
		/// リソースからマスタ情報をロードします。
		/// </summary>
		public Task LoadMastersAsync(IResourceProvider rp, ISerializerFactory serializer, CancellationToken ct)
		{
			// This path leaves MasterVersion unchanged.
			return MasterRepository.LoadAsync(rp, serializer, ct).OnSuccess(x =>
			{
				Masters = x;
				_loadMasters.OnNext(null);
			});
		}

		/// <summary>
		/// キャッシュストレージを削除します。
		/// </summary>
		public void ClearCache()
		{
			CacheStorage.Delete();
		}

		#endregion

		#region 子モデル管理

		/// <summary>
		/// アイテム図鑑
		/// </summary>
		public ItemGuideModel ItemGuide { get; private set; }

		/// <summary>
		/// ダンジョン抽選に関わるモデル
		/// </summary>
		public DungeonModel DungeonModel { get; private set; }

		/// <summary>
		/// EXPぴったり採掘に関わるモデル
		/// </summary>
		public ExpeditionModel ExpeditionModel { get; private set; }

		/// <summary>
		/// アイテム所持に関わるモデル
		/// </summary>
		public ItemModel ItemModel { get; private set; }

		/// <summary>
		/// キャラクター所持に関わるモデル
		/// </summary>
		public CharacterModel CharacterModel { get; private set; }

		/// <summary>
		/// ユーザー設定に関わるモデル
		/// </summary>
		public OptionModel OptionModel { get; private set; }

		/// <summary>
		/// ショップ商品に関わるモデル
		/// </summary>
		public ProductModel ProductModel { get; private set; }

		/// <summary>
		/// ドラマCD読破状況に関わるモデル
		/// </summary>
		public ReadDramaModel ReadDramaModel { get; private set; }

		/// <summary>
		/// 豆知識読破状況に関わるモデル
		/// </summary>
		public ReadTipsModel ReadTipsModel { get; private set; }

		/// <summary>
		/// ショップ状況に関わるモデル
		/// </summary>
		public ShopModel ShopModel { get; private set; }

		/// <summary>
		/// ギャラリー解放状況に関わるモデル
		/// </summary>
		public GalleryModel GalleryModel { get; private set; }
		
		/// <summary>
		/// ホームに関わるモデル
		/// </summary>
		public HomeModel HomeModel { get; private set; }
		
		/// <summary>
		/// Holds whatever ChildModelBase.Initialize returns for the instances created below.
		/// </summary>
		private IEnumerable<ChildModelBase> _children;

		/// <summary>
		/// 子モデルを生成して参照を保持する
		/// </summary>
		private void CreateChildren()
		{
			// Each assignment both stores the new instance in its property and passes it to
			// Initialize along with this model as the parent.
			_children = ChildModelBase.Initialize(this,
				ItemGuide = new ItemGuideModel(),
				DungeonModel = new DungeonModel(),
				ExpeditionModel = new ExpeditionModel(),
				ItemModel = new ItemModel(),
				CharacterModel = new CharacterModel(),
				OptionModel = new OptionModel(),
				ProductModel = new ProductModel(),
				ReadDramaModel = new ReadDramaModel(),
				ReadTipsModel = new ReadTipsModel(),
				ShopModel = new ShopModel(),
				GalleryModel = new GalleryModel(),
				HomeModel = new HomeModel()
			);
		}
		#endregion
	}
}
