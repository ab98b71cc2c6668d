using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;
using WelneLio.Inventories;

namespace BrateVo.DotRike {
    /// <summary>
    /// ゲーム進行リソースを所有している元の"ダンジョン"側が所有したい情報を格納。
    /// </summary>
	[GeneratedCommon.Schema]
	public partial class DungeonResultData
	{
        /// <summary>
        /// チュートリアルのダンジョンか
        /// </summary>
		public bool IsTutorial
        {
            // Reads the dungeon master on every access. _masters is null until SetRepository has
            // run, so reading this earlier throws NullReferenceException.
            get { return _masters.Dungeon.GetItem(this.DungeonId.ToIdentity()).IsTutorial;  }
        }

        /// <summary>
        /// クライアントのバージョン情報
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// ダンジョン終了の種類
        /// </summary>
        public DungeonResultType ResultType { get; set; }
		
        /// <summary>
        /// リザルトを取得したダンジョンのID
        /// </summary>
        public int DungeonId { get; set; }			

		/// <summary>
		/// ダンジョンで消費したターン
		/// </summary>
		public int DungeonTurnCount { get; set; }
		
		/// <summary>
		/// フロアで消費したターン
		/// </summary>
		public int FloorTurnCount { get; set; }
		
		/// <summary>
		/// 最後に到達したフロアの番号
		/// </summary>
		public int FloorNumber { get; set; }			

		/// <summary>
		/// ダンジョンでの経過時間
		/// </summary>						
		public int ElapsedTime { get; set; }			
		
		/// <summary>
		/// チェックポイントでの通過時間
		/// </summary>
		public int[] LapRecordsSeconds { get; set; }

		/// <summary>
		/// チェックポイントから開始したか
		/// </summary>
		public bool IsStartFromCheckpoint { get; set; }
		
		/// <summary>
		/// ゲーム画面外に表示するメッセージ
		/// </summary>
        public string ResultOutlineMessage { get; set; }
		
		/// <summary>
		/// ダンジョンの探索中に消費したアイテム　
		/// </summary>
		public Item[] UsedItems { get; set; }

        /// <summary>
        /// 使用したキャラクターのキャラクターマスターID
        /// </summary>
        public int PlayerCharacterMasterId { get; set; }

        /// <summary>
        /// ダンジョン途中終了時のデータ。
        /// </summary>
        public PlayerInterruptionData PlayerInterruptionData { get; set; }

        /// <summary>
        /// ゲーム進行記録から生成したギャラリー達成情報の一覧
        /// </summary>
        public GalleryAchievement[] GalleryAchievements { get; set; }

        /// <summary>
        /// 継続プレイする際の初期値として使用するIDカウンター
        /// </summary>
        public int InitialItemIdCounter { get; set; }

        /// <summary>
        /// Replay record for the run. Null is allowed and is skipped when the repository is
        /// propagated.
        /// </summary>
        public DungeonReplayData DungeonReplayData { get; set; }

        /// <summary>
        /// Private view of the repository set through SetRepository; null before that call.
        /// </summary>
        MasterRepository MasterRepository { get { return _masters; } }
	}
}
