/*
 * Runs one visit to the dungeon page as a coroutine and reports which page comes next. Once the
 * page has started and a DungeonPageModel is bound, ExecuteIterator branches on the model's mode.
 * A player dungeon run is resumed from a stored result, continued from interruption data or
 * started fresh. It then ends with processing that can offer item salvage, shows result and replay
 * dialogs and saves the outcome. The other modes hand off to MainSystem for replays, expeditions,
 * the opening or the ending. The chosen NavigationType goes into a subject that AwaitReturn
 * exposes as a task, and the order of reads, writes and deletes on the result, interruption and
 * replay storages matters.
 */
using InGame;
using static System.ObservableExtensions;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using WelneLio;
using WelneLio.Audio;
using WelneLio.UI.Controls;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonPageModel))]
    public class DungeonPage : PageViewBase<MainScene>, IDataContextType,
        IDialogUser, IAudioConsumer, IDramaConsumer, INonrecyclablePage, IComposite
    {
        /// <summary>
        /// Scene-level driver that plays the dungeon runs, replays, expedition, opening and ending;
        /// it is assigned in the Unity inspector.
        /// </summary>
        [SerializeField] private MainSystem _mainSystem;

        /// <summary>
        /// Carries the navigation target out of the fire-and-forget coroutine. ExecuteIterator
        /// emits one value for each run, whatever the mode, and AwaitReturn reads it.
        /// </summary>
        private Subject<NavigationType> _return = new Subject<NavigationType>();

        public DungeonPage()
        {
        }

        System.Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonPageModel); }
        }

        public DungeonPageModel ViewModel
        {
            get { return (DungeonPageModel)DataContext; }
        }

        private void OnStart()
        {
            // Starts a run whenever the data context changes; a null context is ignored.
            DataContextChanged.Subscribe(dc =>
            {
                if(ViewModel == null)
                    return;

                SetBindingThis(ViewModel);
            });

            // Also starts a run for a context that is already set when the page starts.
            if(ViewModel != null)
                SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        private void SetBindingThis(DungeonPageModel value)
        {
            // Each call starts a separate coroutine. Its outcome is seen only through _return,
            // because the returned task is dropped.
            TaskHelper.StartCoroutine(ExecuteIterator(value)).FireAndForget();
        }

        private IEnumerator ExecuteIterator(DungeonPageModel model)
        {
            // Built for every mode, because each MainSystem entry point takes it. It wraps both
            // the normal interruption storage and the replay interruption storage.
            var interruptionManager = new InterruptionManager(model.DungeonModel.DungeonInterruptionStorage, model.DungeonModel.DungeonReplayInterruptionStorage);

            if(model.Mode == DungeonGroupModel.ExecMode.Dungeon)
            {
                // The stored result decides whether this visit resumes a finished run. It is read
                // again during end processing and deleted at the end.
                var dungeonResultManager = new DungeonResultManager(model.DungeonModel.DungeonResultStorage, model.Masters);

                ReplayManager replayManager = null;

                // 結果から開始
                if(dungeonResultManager.Exists())
                {
                    // A stored result means a run finished but was never processed. The result is
                    // resumed and a replay manager is rebuilt from it with the FloorReplayTurns
                    // setting. The BGM then fades and the victory sound plays, and end processing
                    // follows without entering MainSystem.
                    dungeonResultManager.Resume();

                    int replayTurns = model.Masters.DungeonSettingMaster.FloorReplayTurns;
                    replayManager = dungeonResultManager.CreateReplayManager(replayTurns);

                    yield return this.FadeOut(AudioCategories.Bgm);
                    this.PlayExclusive(SoundEffects.SystemVictory);
                }
                else
                {
                    this.Play(SoundEffects.SystemFloorTransition);

                    if(interruptionManager.Exists())
                    {
                        var data = interruptionManager.Read();
                        // The saved run's dungeon and character replace the current selection, so
                        // MainSystem continues the run that was interrupted.
                        model.SetSelectedIds(data.DungeonId, data.PlayerCharacterMasterId);

                        replayManager = interruptionManager.CreateReplayManager();

                        yield return _mainSystem.ContinueDungeonAsync(model, interruptionManager, replayManager, dungeonResultManager, NavigationToken);
                    }
                    else
                    {
                        // A fresh run gets a new ReplayManager to record into.
                        replayManager = new ReplayManager();

                        yield return _mainSystem.StartDungeonAsync(model, interruptionManager, replayManager, dungeonResultManager, NavigationToken);
                    }
                }

                // An interrupted run skips every result dialog and returns to the title.
                if(dungeonResultManager.IsInterrupted)
                {
                    _return.OnNext(NavigationType.Title);
                }
                else
                {
                    // End processing runs as its own coroutine so it can hand back a
                    // NavigationType through the callback, which becomes t.Result.
                    var t = TaskHelper.StartCoroutine<NavigationType>(c => DungeonEndProcessingIterator(c, model, interruptionManager, dungeonResultManager, replayManager));
                    yield return t;
                    _return.OnNext(t.Result);
                }
                // Runs after the target has been emitted, on both the interrupted and the finished
                // path.
                dungeonResultManager.Delete();
            }
            else if(model.Mode == DungeonGroupModel.ExecMode.DungeonReplay)
            {
                yield return ExecuteReplayIterator(model.AdventureResult, interruptionManager, model);
                _return.OnNext(NavigationType.Home);
            }
            else if(model.Mode == DungeonGroupModel.ExecMode.DungeonReplayFromJson)
            {
                // Replays straight from the deserialized JSON data, with no stored result or
                // replay file involved, then returns home.
                var replayManager = new ReplayManager(model.Masters.DungeonSettingMaster.FloorReplayTurns, ReplayBuffer.From(model.DungeonReplayData));
                yield return _mainSystem.ReplayDungeonAsync(model, interruptionManager, replayManager, NavigationToken);
                _return.OnNext(NavigationType.Home);
            }
            else if(model.Mode == DungeonGroupModel.ExecMode.Expedition)
            {
                // The task is awaited but its result is not used; the page always returns home
                // afterwards.
                var t = _mainSystem.StartExpeditionAsync(model, model.ExpeditionResult, interruptionManager, model.OffsetItemId, NavigationToken);
                yield return t;
                _return.OnNext(NavigationType.Home);
            }
            else if(model.Mode == DungeonGroupModel.ExecMode.Opening)
            {
                yield return ExecuteOpeningIterator(model, interruptionManager);
                // After the opening, the next page is the tutorial.
                _return.OnNext(NavigationType.Tutorial);
            }
            else if(model.Mode == DungeonGroupModel.ExecMode.Ending)
            {
                yield return ExecuteEndingIterator(model, interruptionManager);
                _return.OnNext(NavigationType.Home);
            }

            // Runs for every mode after the target has been emitted: the GameObject of each
            // Transform stored under this data-bag key is destroyed.
            foreach(Transform spriteStudio in this.GetDataBagValue<Transform>("SpriteStudioCameraView"))
                Object.Destroy(spriteStudio.gameObject);
        }

        private IEnumerator DungeonEndProcessingIterator(System.Action<NavigationType> setResult, DungeonPageModel model, InterruptionManager interruptionManager, DungeonResultManager dungeonResultManager,
            ReplayManager replayManager)
        {
            // Both the result type and the dungeon master come from the stored result, so a
            // resumed run is handled the same way as one that just ended.
            var resultType = dungeonResultManager.ResultData.ResultType;
            var master = model.Masters.GetDungeon(dungeonResultManager.ResultData.DungeonId);

            // Only game overs in normal or time-attack dungeons can be salvaged. The DungeonModel
            // flag is checked first, and only when it is off is the player asked through the movie
            // reward dialog. A yes from either one turns the result into MovieRetry.
            if(resultType == DungeonResultType.GameOver && (master.IsNormal || master.IsTimeAttack))
            {
                var isSalvage = model.DungeonModel.IsDungeonSalvation;
                if(!isSalvage)
                {
                    var t = ShowMovieRewardConfirmAsync(dungeonResultManager.ResultData.PlayerInterruptionData);
                    yield return t;
                    isSalvage = t.Result;
                }

                if(isSalvage)
                {
                    // 動画で建て直された時は結果の種類を建て直しに変更
                    resultType = DungeonResultType.MovieRetry;
                    // Also writes the new type into the stored result, so later reads through
                    // dungeonResultManager agree with the value passed to GetDungeonResult.
                    dungeonResultManager.OverwriteResultType(resultType);
                }
            }

            // OACM-8458: 通常ダンジョンの場合は報酬獲得リザルトを挟む（パズルを除く）
            var result = MainSystem.GetDungeonResult(model.Masters, resultType, dungeonResultManager, master);
            // IsNormalResult decides whether the replay save and the salvage and result dialogs
            // run at all; puzzle dungeons skip them even then.
            if(resultType.IsNormalResult() && !master.IsPuzzle)
            {
                // The replay is saved before the result dialogs, so the replay loop below can
                // validate and load it from storage.
                if(replayManager != null)
                    model.SaveReplayData(result, replayManager);

                // 獲得リザルト
                yield return ShowDungeonSalvagedItems(result, NavigationToken);

                // 攻略リザルト関連
                yield return ExecuteAdventureResultReplayLoop(result, master, model, interruptionManager);
            }

            // The stored result is cleared before the item and dungeon models are updated.
            dungeonResultManager.Delete();

            // OACM-8412 ボイド回避:リザルトダイアログをプレイヤーが閉じる前にアイテムを読み込むとおかしくなるので先にセーブする
            var socialController = this.GetDataBagValue<SocialController>();
            // The return value comes from DungeonModel.AddAdventureResult and decides whether the
            // ranking dialog is shown.
            var isRankingSaved = model.SaveAdventureResult(result, socialController);

            // ランキングにのるならリザルトダイアログ表示のタスク追加
            if(isRankingSaved)
            {
                var adventureResult = result.AdventureResult;
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultSelection(adventureResult.DungeonMasterId, adventureResult);
                yield return this.GetDialogGroup()
                    .ShowAsync<AdventureResult>(dm);

                // 初回クリアしたクリア報酬に内側タイムのものがあれば報酬獲得ダイアログを表示
                if(master.IsTimeAttack && resultType == DungeonResultType.Clear)
                {
                    // Runs only for a time-attack clear that made the ranking;
                    // TimeAttackResultIterator applies its own further checks.
                    yield return TimeAttackResultIterator(model, master, adventureResult, NavigationToken);
                }
            }

            // Every run that gets this far is expected to have left the tutorial cleared.
            Assert.IsTrue(model.DungeonModel.IsTutorialCleared);

            // ダンジョンクリアでエンディングの時
            if(result.ResultType == DungeonResultType.Clear && model.DungeonModel.IsPlayEnding(result.AdventureResult.DungeonMasterId))
            {
                // A clear that DungeonModel marks for the ending leads to the ending page; every
                // other outcome goes home.
                setResult(NavigationType.Ending);
            }
            else
                setResult(NavigationType.Home);
        }

        private IEnumerator ExecuteOpeningIterator(DungeonPageModel model, InterruptionManager interruptionManager)
        {
            yield return _mainSystem.StartOpeningAsync(model, interruptionManager, model.OffsetItemId, NavigationToken);
        }

        private IEnumerator ExecuteEndingIterator(DungeonPageModel model, InterruptionManager interruptionManager)
        {
            // The ending receives the equipment and baggage copies taken when the page model was
            // built, not the live item model.
            yield return _mainSystem.StartEndingAsync(model, interruptionManager, model.OffsetItemId, model.SelectedCharacterMasterId, model.EquippedItemIds, model.BaggageItems, NavigationToken);
        }

        private CommonButton CreateSkipButton()
        {
            var btn = DramaView.CreateSkipButton(MainScene.Current.UpperPanel.gameObject);
            var grp = btn.GetComponent<ImageGroup>();
            // Snaps the group to transparent with zero duration, then fades it to opaque over a
            // duration of 1, so the button fades in.
            grp.CrossFadeAlpha(0, 0, true);
            grp.CrossFadeAlpha(1, 1, false);

            return btn;
        }

        private Task<bool> ShowMovieRewardConfirmAsync(PlayerInterruptionData player)
        {
            // Only equipped weapons and shields count. With none equipped the offer is skipped,
            // and the result is false without any dialog.
            var items = player.EquippedItems
                .Where(x => x.ItemMaster.Type == ItemCategoryType.Weapon || x.ItemMaster.Type == ItemCategoryType.Shield)
                .ToArray();

            if(!items.Any())
                return Task.FromResult(false);

            var dm = this.GetDataBagValue<DialogModelFactory>()
                .CreateDungeonItemRetrieval(items);

            var t = this.GetDialogGroup()
                .ShowAsync<bool>(dm);

            return t;
        }

        private ReplayManager CreateReplayManager(int replayTurns, AdventureResult adventureResult, DungeonModel dungeonModel, bool isEveryplayStartRecording)
        {
            // The file name prefix comes from the result date, the same key that SaveReplayData
            // writes under, so a result's replay is found by its date.
            var fileName = DungeonReplayStorage.GetReplayDataFileNamePrefix(adventureResult.Date);
            var replayData = ReplayBuffer.From(dungeonModel.DungeonReplayStorage.Read(fileName));
            return new ReplayManager(replayTurns, replayData, isEveryplayStartRecording: isEveryplayStartRecording);
        }

        private IEnumerator ExecuteAdventureResultReplayLoop(DungeonResult dungeonResult, DungeonMaster master, DungeonPageModel model, InterruptionManager interruptionManager)
        {
            var adventureResult = dungeonResult.AdventureResult;
            // Checked once before the loop. A failed check makes every Replay choice end the loop
            // as if the dialog had been closed.
            var validationResult = ReplayDataFileValidationChecker.Validate(adventureResult, model.DungeonModel);
            // The lap record dialog appears only for time-attack clears and game overs.
            bool shouldLapRecord = master.IsTimeAttack
                && (dungeonResult.ResultType == DungeonResultType.Clear || dungeonResult.ResultType == DungeonResultType.GameOver);

            // The protect button is disabled for one-time dungeons.
            bool protectButtonEnabled = !master.IsOneTime;
            while (true)
            {
                if (shouldLapRecord)
                {
                    // 内側ルールの攻略時間ダイアログ
                    var dm0 = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultLapRecord(adventureResult);
                    yield return this.GetDialogGroup()
                        .ShowAsync(dm0);
                }

                // 通常攻略ダイアログ
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultDetail(adventureResult, protectButtonEnabled);
                var t = this.GetDialogGroup()
                    .ShowAsync<AdventureResultDetailDialogResult>(dm);
                yield return t;

                // For a time-attack clear where the player picks Replay twice and then closes, the
                // lap record shows once, the detail dialog three times and the replay twice.
                var shouldReplay = t.Result == AdventureResultDetailDialogResult.Replay && validationResult.Ok;
                if (shouldReplay)
                {
                    // リプレイ
                    yield return ExecuteReplayIterator(adventureResult, interruptionManager, model);

                    // 2周目は内側スキップ
                    shouldLapRecord = false;
                }
                else
                    break;
            }
        }

        private IEnumerator ExecuteReplayIterator(AdventureResult adventureResult, InterruptionManager interruptionManager, DungeonPageModel model)
        {
            // リプレイ開始
            int replayTurns = model.Masters.DungeonSettingMaster.FloorReplayTurns;
            // Recording starts only when Everyplay reports both general support and recording
            // support.
            var replayManager = CreateReplayManager(replayTurns, adventureResult, model.DungeonModel, model.IsRecordingSupported);

            // リプレイを開始する。
            yield return _mainSystem.ReplayDungeonAsync(model, interruptionManager, replayManager, NavigationToken);

            // 内側タイム：初見用のリザルト表示
            if(adventureResult.DungeonMaster.IsTimeAttack)
            {
                var dm0 = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultLapRecordReplay(adventureResult);
                yield return this.GetDialogGroup().ShowAsync(dm0);
            }

            // 2回目からのリザルト
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultDetailReplay(adventureResult);
            // The choice made in this dialog is not read here.
            yield return this.GetDialogGroup()
                .ShowAsync<AdventureResultDetailDialogResult>(dm);

            // Everyplay: ループ記録停止
            Everyplay.SetMetadata("dungeon_name", adventureResult.DungeonMaster.DungeonName);
            // Recording is stopped whether or not it is supported; sharing is offered only when it
            // is.
            Everyplay.StopRecording();

            // EveryPlayが有効だったらシェアしてもらう・・
            if(model.IsRecordingSupported)
            {
                Task<bool> t;
                yield return t = this.GetDialogGroup()
                    .ShowAsync(TermDefinition.DungeonPage.ConfirmationEveryplayShare, CommonDialogMode.YesNo);
                
                if(t.Result)
                    Everyplay.ShowSharingModal();
            }
        }

        /// <summary>
        /// 獲得リザルト
        /// </summary>
        private Task ShowDungeonSalvagedItems(DungeonResult result, CancellationToken ct)
        {
            // With empty baggage, no dialog is shown.
            if(result.BaggageItems.Length == 0)
                return Task.CompletedTask;

            bool hasCurse = result.CursedEquippedItemIds.Length > 0;

            // Items whose ID appears in the result's equipped IDs are marked as equipped. The
            // curse flag is on when any equipped item is cursed.
            var dm = this.GetDataBagValue<DialogModelFactory>()
                .CreateDungeonSalvagedItem(result.BaggageItems, x => result.EquippedItemIds.Contains(x.Id), hasCurse);
            return this.GetDialogGroup()
                .ShowAsync(dm, ct);
        }

        public IEnumerator TimeAttackResultIterator(DungeonPageModel model, DungeonMaster master, AdventureResult result, CancellationToken ct)
        {
            // 今回のプレイで達成していない場合は出さない。
            if(model.DungeonModel.IsAchievedTimeAttack) yield break;

            var info = master.TimeAttackInfo;
            // A dungeon without time-attack info has no gift to show.
            if(info == null) yield break;

            // 経過時間より目標時間が長い場合は出さない
            if(result.ElapsedSeconds > master.TimeAttackInfo.TargetSeconds) yield break;

            var dm = this.GetDataBagValue<DialogModelFactory>().CreateOneTimeGiftItem(info.GiftMaster);
            yield return this.GetDialogGroup()
                .ShowAsync(dm, ct);

            // 格納
            model.DungeonModel.OpenTimeAttackReward(info.GiftMaster.Id);
        }

        internal Task<NavigationType> AwaitReturn(CancellationToken ct)
        {
            // Turns the navigation target emitted by ExecuteIterator into a task that can be
            // cancelled through ct.
            return _return.ToFirstTask(ct);
        }
    }
}
