using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace BrateVo.DotRike {
    /// <summary>
    /// ゲーム進行履歴の最終結果
    /// </summary>
	[GeneratedCommon.Schema]
	public partial class AdventureResult
	{
        /// <summary>
        /// 順位
        /// </summary>
        public int Rank;

        #region プロテクト化

        /// <summary>
        /// The subject starts at false and replays its latest value to each new subscriber. Only
        /// the IsProtected setter pushes values into it, so assigning IsProtectedInternal directly
        /// changes the flag without notifying anyone.
        /// </summary>
        private BehaviorSubject<bool> _protectedChanged = new BehaviorSubject<bool>(false);

        /// <summary>
        /// プロテクトフラグを提供者側から変更する場合にこちらで。
        /// </summary>
		public bool IsProtected
		{
            // An internal value that was never set reads as false.
            get { return IsProtectedInternal ?? false; }
            set
            {
                // The value is stored before OnNext, so a subscriber that reads IsProtected inside
                // its callback already sees the new value.
                IsProtectedInternal = value;
                _protectedChanged.OnNext(value);
            }
		}

        /// <summary>
        /// 購入完了で監視関係に設定する。
        /// </summary>
		public IObservable<bool> ProtectedChanged { get { return _protectedChanged; } }

        
		/// <summary>
		/// This is nullable so an unset flag stays distinct from an explicit false. Writes made
		/// here skip ProtectedChanged.
		/// </summary>
		internal bool? IsProtectedInternal { get; set; }
        #endregion


        /// <summary>
        /// リザルトを取得したダンジョンのダンジョンマスターID
        /// </summary>
        public int DungeonMasterId { get; set; }

        /// <summary>
        /// リザルトを取得したキャラクターのキャラクターマスターID
        /// </summary>
        public int CharacterMasterId { get; set; }

        /// <summary>
        /// ダンジョンの結果
        /// </summary>
        public DungeonResultType ResultType { get; set; }

        /// <summary>
        /// ダンジョンの結果に対する付帯情報（成功した理由など）。
        /// </summary>
        public string ResultContent { get; set; }


        /// <summary>
        /// 最後のレベル
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 最後のレベルでの累積経験値
        /// </summary>
        public int Exp { get; set; }


        /// <summary>
        /// 最後のレベルでのHPの最大値
        /// </summary>
        public int MaxHp { get; set; }

        /// <summary>
        /// 装備込みの戦闘力
        /// </summary>
        public int Power { get; set; }


        /// <summary>
        /// The result dialog shows this together with Power through the PowerFormat string.
        /// </summary>
        public int MaxPower { get; set; }

        /// <summary>
        /// 最後の所持金
        /// </summary>
        public int Gold { get; set; }
        
        /// <summary>
        /// ダンジョンのクリアと同時に手に入れた武器。
        /// </summary>
        public RewardItem Weapon { get; set; }
        
        /// <summary>
        /// ダンジョンのクリアと同時に手に入れた盾。
        /// </summary>
        public RewardItem Shield { get; set; }
        
        /// <summary>
        /// ダンジョンのクリアと同時に手に入れた装飾品。
        /// </summary>
        public RewardItem Accessory { get; set; }
        
        /// <summary>
        /// 費やしたターン数
        /// </summary>
        public int ElapsedTurns { get; set; }


        /// <summary>
        /// 費やした秒数
        /// </summary>
        public int ElapsedSeconds { get; set; }
        
        /// <summary>
        /// ゲームを元でクリアしたフロアの番号
        /// </summary>
        public int CompletedFloorNumber { get; set; }
        
        /// <summary>
        /// チェックポイントでの通過時間
        /// </summary>
        public int[] LapRecordsSeconds { get; set; }

        /// <summary>
        /// スコア
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// ダイビング用に装備品などを持ち越したか。
        /// </summary>
        public bool IsSkinDiving { get; set; }
        
        /// <summary>
        /// チェックポイントから開始したか
        /// </summary>
        public bool IsStartFromCheckpoint { get; set; }


        /// <summary>
        /// 生成された日時
        /// </summary>
        public DateTimeOffset Date { get; set; }

        #region Associations 
        MasterRepository MasterRepository { get { return _masters; } }


        /// <summary>
        /// Both masters are looked up on every read, so they follow later changes to the id
        /// properties.
        /// </summary>
        public DungeonMaster DungeonMaster { get { return this.MasterRepository.GetDungeon (DungeonMasterId); } }
        public CharacterMaster CharacterMaster { get { return this.MasterRepository.GetCharacter (CharacterMasterId); } }
        #endregion
    }
}
