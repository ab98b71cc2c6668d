/*
 * View model for the debug settings dialog. It builds a status text from the screen size and the
 * expedition instant-completion log, and it exposes four display flags that read from and write to
 * a shared DebugInfoViewModel. Each setter notifies its own listeners and then makes the shared
 * model refresh. The button commands each pass straight to one call on GameModel's sub-models. A
 * few of them, such as deleting save data or resetting everything, also quit the application.
 */
using GeneratedCommon.Data;
using BrateVo.DotRike.Game;
using System;
using System.ComponentModel;
using UnityEngine;

namespace BrateVo.DotRike.Development
{
    public class DebugInfoDialogModel : BindableBase
    {
        #region member

        /// <summary>
        /// A struct, so SetProperty can take a ref to its InfoText field.
        /// </summary>
        NotifyRecord _value;

        /// <summary>
        /// GameModel
        /// </summary>
        GameModel _game;

        /// <summary>
        /// デバッグ情報モデル
        /// </summary>
        DebugInfoViewModel _debugInfo;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DebugInfoDialogModel(GameModel game, DebugInfoViewModel debugInfo)
        {
            _game = game;
            _debugInfo = debugInfo;

            // Fills InfoText in the constructor so it is already set when the dialog first reads
            // it.
            Invalidate();
        }

        /// <summary>
        /// デバッグ情報(文章)
        /// </summary>
        public string InfoText
        {
            get { return _value.InfoText; }
            set { SetProperty(ref _value.InfoText, value, InfoTextProperty); }
        }

        /// <summary>
        /// One cached event-args object is reused for every InfoText change instead of allocating a
        /// new one each time.
        /// </summary>
        static readonly PropertyChangedEventArgs InfoTextProperty = new PropertyChangedEventArgs(nameof(InfoText));

        /// <summary>
        /// デバッグボタン表示の有無
        /// </summary>
        public bool IsDebug
        {
            get { return _debugInfo.IsDebug; }
            set
            {
                // Order matters: the shared model is updated first, so listeners reacting to the
                // change notification read the new value, and the shared model is invalidated last
                // so it can rebuild its own display.
                _debugInfo.IsDebug = value;
                OnPropertyChanged(nameof(IsDebug));
                _debugInfo.Invalidate();
            }
        }

        /// <summary>
        /// FPS表示の有無
        /// </summary>
        public bool IsFps
        {
            get { return _debugInfo.IsFps; }
            set
            {
                _debugInfo.IsFps = value;
                OnPropertyChanged(nameof(IsFps));
                _debugInfo.Invalidate();
            }
        }

        /// <summary>
        /// 使用メモリ表示の有無
        /// </summary>
        public bool IsMemoryUsage
        {
            get { return _debugInfo.IsMemoryUsage; }
            set
            {
                _debugInfo.IsMemoryUsage = value;
                OnPropertyChanged(nameof(IsMemoryUsage));
                _debugInfo.Invalidate();
            }
        }

        /// <summary>
        /// ビルド番号表示の有無
        /// </summary>
        public bool IsBuildNumber
        {
            get { return _debugInfo.IsBuildNumber; }
            set
            {
                _debugInfo.IsBuildNumber = value;
                OnPropertyChanged(nameof(IsBuildNumber));
                _debugInfo.Invalidate();
            }
        }

        /// <summary>
        /// テキスト再更新
        /// </summary>
        public void Invalidate()
        {
            // Concatenates the screen size and the log line. For a 1920x1080 screen with no log
            // entry and a limit of 5, the text ends in "Screen : 1920x1080" followed by a new line
            // ending in "null/5".
            var builder = string.Empty;
            builder += "Screen : " + Screen.width + "x" + Screen.height;
            builder += GetExpeditionCompleteInstantlyLog();

            InfoText = builder;
        }

        /// <summary>
        /// 「遠征残り即時完了回数」ログ情報を取得します
        /// </summary>
        private string GetExpeditionCompleteInstantlyLog()
        {
            string result = "\n遠征即完了回数 : ";
            // A null item means no instant completion has been recorded, and the literal "null" is
            // printed. Otherwise the UTC year, month and day are printed without zero padding,
            // followed by the count.
            var expedition = _game.Repository.ExpeditionCompleteInstantlyLog.Item;
            if (expedition != null)
            {
                var compInstDate = expedition.DateTime.UtcDateTime;
                result += "(" + compInstDate.Year + "/" + compInstDate.Month + "/" + compInstDate.Day + ") " + expedition.Count;
            }
            else
            {
                result += "null";
            }
            // The master limit is appended in both branches, so the line always reads as count
            // over limit.
            result += "/" + _game.Masters.ExpeditionSettingMaster.CompleteInstantlyLimit;

            return result;
        }

        #region button command

        /// <summary>
        /// ゴールドを加減算
        /// </summary>
        public void AddGold(int value)
        {
            _game.ItemModel.AddGold(value);
        }

        /// <summary>
        /// 遠征チケットを加減算
        /// </summary>
        public void AddExpeditionTicket(int value)
        {
            _game.ExpeditionModel.AddExpeditionTicket(value);
        }

        /// <summary>
        /// セーブデータを削除し終了
        /// </summary>
        public void DeleteSavedata()
        {
            // The storage is deleted before quitting; quitting first would leave the data in
            // place.
            _game.Delete();
            Application.Quit();
        }

        /// <summary>
        /// 遠征のインスタント完了回数のクリア
        /// </summary>
        public void ClearCompleteInstantlyLog()
        {
            _game.ExpeditionModel.DebugClearCompleteInstantlyLog();
        }

        /// <summary>
        /// 読了ドラマ状況のクリア
        /// </summary>
        public void ResetReadDramas()
        {
            _game.ReadDramaModel.ClearReadDramas();
        }

        /// <summary>
        /// 読了Tips状況のクリア
        /// </summary>
        public void ResetReadTips()
        {
            _game.ReadTipsModel.ClearReadTips();
        }

        /// <summary>
        /// ランキングのクリア
        /// </summary>
        public void ResetRanking()
        {
            _game.DungeonModel.ClearScoreRankings();
        }

        /// <summary>
        /// クライアント設定を削除
        /// </summary>
        public void ResetClientConfig()
        {
            _game.OptionModel.Delete();
        }

        /// <summary>
        /// オープニング再表示を可能とする
        /// </summary>
        public void ResetOpening()
        {
            _game.DungeonModel.DebugOpeningRedisplay();
        }

        /// <summary>
        /// エンディング未読化へ戻す
        /// </summary>
        public void ResetEndingUnread()
        {
            _game.DungeonModel.DebugEndingUnread();
        }

        /// <summary>
        /// 全てのデータを初期状態に戻し終了
        /// </summary>
        public void ResetAll()
        {
            _game.DebugDeleteAllStorage();
            Application.Quit();
        }

        /// <summary>
        /// タイムアタックデータを削除
        /// </summary>
        public void ResetTimeAttack()
        {
            _game.DungeonModel.DebugResetAchievedTimeAttack();
        }

        /// <summary>
        /// The flag is passed through unchanged; the dialog sends true only from the variant that
        /// includes crystals.
        /// </summary>
        public void UnlockAllEnemyAchievements(bool isUnlockCrystal)
        {
            _game.GalleryModel.DebugUnlockAllEnemyAchievements(isUnlockCrystal);
        }

        public void LockAllEnemyAchievements()
        {
            _game.GalleryModel.DebugLockAllEnemyAchievements();
        }

        /// <summary>
        /// The id goes to the character model without checks here; the dialog only ever sends 2 or
        /// 3.
        /// </summary>
        public void UnlockCharacter(int characterId)
        {
            _game.CharacterModel.UnlockCharacter(characterId);
        }

        public void UnopenedAllGifts()
        {
            _game.HomeModel.DebugUnopenedAllGifts();
        }
        public void UnopenedDungeonRewards()
        {
            _game.DungeonModel.DebugUnopenedDungeonRewards();
        }
        public void HideAdBanner()
        {
            _game.HomeModel.UnlockHideAdBanner();
        }

        public void ResetTrophy()
        {
            _game.HomeModel.DebugResetIsAcquiredTrophy();
        }
        #endregion

        #region private

        /// <summary>
        /// Holds the backing field that the InfoText property reads and writes through SetProperty.
        /// </summary>
        private struct NotifyRecord
        {
            public string InfoText;
        }

        #endregion
    }
}
