/*
 * Runs the home page's dialog flows as coroutines, each wrapped in a Task: every protected
 * Show...Async method starts an iterator through TaskHelper.StartCoroutine. That iterator yields
 * dialog tasks from the dialog group and branches on each dialog's result. Outcomes that lead away
 * from the page are not returned. Dungeon starts, replays, and the opening and ending scenes go to
 * the dungeon subject, finished expeditions go to the expedition subject, and a return to startup
 * completes the startup task. Callers wait for these through the Await... methods, so an Await
 * call and the flow that feeds it run side by side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using WelneLio;
using WelneLio.Audio;
using WelneLio.UI;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using BrateVo.Drama.Views.Unity;
using BrateVo.Drama.ViewModels;
using TaskNavigation.Navigatables.Dialogs;
using DialogCreationOptions = TaskNavigation.Navigatables.Dialogs.DialogCreationOptions;


namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// Base view for the home page, with access to dialogs, dramas and audio. Derived views supply
    /// the visual bindings by overriding the virtual setters, which are empty here.
    /// </summary>
    public class HomeViewBase : CommonView, IDialogUser, IDramaConsumer, IAudioConsumer, IComposite
    {
        /// <summary>
        /// Tells the caller where navigation goes after a selection, shop or item dialog. Each
        /// iterator switches on this value, and a value with no case in that switch falls through
        /// to the iterator's next step.
        /// </summary>
        public enum SelectDungeonNavigationType
        {
            Back,
            GoForward,
            StoreHouse,
            MyBag,
            CharacterSelection,
        }

        /// <summary>
        /// Result of the puzzle-floor and dungeon-confirmation dialogs. FloorNumber and PlayerLevel
        /// default to 1, so a result built only as Back carries floor 1 and level 1.
        /// </summary>
        public struct DungeonSelectionResult
        {
            public DungeonSelectionResult(SelectDungeonNavigationType navigationType, int floorNumber = 1, int playerLevel = 1)
            {
                NavigationType = navigationType;
                FloorNumber = floorNumber;
                PlayerLevel = playerLevel;
            }

            public SelectDungeonNavigationType NavigationType { get; }

            public int FloorNumber { get; }

            public int PlayerLevel { get; }
        }

        /// <summary>
        /// Rx subject that keeps no past values. Dungeon starts, replays, and the opening or ending
        /// scene are all pushed through it, and AwaitClickDungeonButton turns the next one into a
        /// task.
        /// </summary>
        Subject<DungeonGroupModelParameter> _dungeonButtonClicked = new Subject<DungeonGroupModelParameter>();
        /// <summary>
        /// Completed by the option menu's two startup choices. TrySetResult makes a second
        /// completion a no-op rather than an exception.
        /// </summary>
        TaskCompletionSource<Null> _startUpTcs = new TaskCompletionSource<Null>();
        TaskCompletionSource<AdventureResult> _dungeonReplayButtonClicked = new TaskCompletionSource<AdventureResult>();
        /// <summary>
        /// Emits a result each time an expedition finishes, whether its time ran out or it was
        /// completed instantly after a reward ad.
        /// </summary>
        Subject<ExpeditionResult> _expeditionButtonClicked = new Subject<ExpeditionResult>();

        /// <summary>
        /// Empty here, like the other setters below; derived views override them to show model
        /// values.
        /// </summary>
        public virtual void SetBinding(HomePageModel value, CancellationToken ct)
        {
        }

        public virtual void SetIsNewSellingItem(bool value)
        {
        }

        public virtual void SetIsNewDungeonItem(bool value)
        {
        }

        public virtual void SetGold(int value)
        {
        }

        public virtual void SetRemainingTime(TimeSpan? value)
        {
        }

        public virtual void SetCanAcquisitionBread(bool value)
        {
        }

        /// <summary>
        /// Resolves with the next parameter pushed to the dungeon subject by any flow in this
        /// class, so the caller learns which dungeon, replay or scene was chosen.
        /// </summary>
        public Task<DungeonGroupModelParameter> AwaitClickDungeonButton(CancellationToken ct)
        {
            return _dungeonButtonClicked.ToFirstTask(ct);
        }

        /// <summary>
        /// Hands back the shared startup task; the token is not passed on, so cancelling it does
        /// not end this wait.
        /// </summary>
        public Task AwaitStartUp(CancellationToken ct)
        {
            return _startUpTcs.Task;
        }

        public Task<AdventureResult> AwaitDungeonReplay(CancellationToken ct)
        {
            return _dungeonReplayButtonClicked.Task;
        }

        /// <summary>
        /// The returned task ends when the dungeon list is dismissed, when a dungeon is started, or
        /// when ct is seen cancelled between steps.
        /// </summary>
        protected Task ShowDungeonSelectionDialogAsync(HomePageModel model, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(ShowDungeonSelectionDialogIterator(model, ct));
        }

        /// <summary>
        /// Works as a state machine on dungeonMaster. Null shows the dungeon list, a puzzle dungeon
        /// shows floor selection, and any other dungeon shows the confirmation dialog. Back resets
        /// dungeonMaster to null, returning to the list. The bag, storehouse and character side
        /// dialogs leave dungeonMaster unchanged, so the same step reopens after them.
        /// </summary>
        IEnumerator ShowDungeonSelectionDialogIterator(HomePageModel model, CancellationToken ct)
        {
            DungeonMaster dungeonMaster = null;
            // Starts from the last selected character. The character-selection step can replace
            // this id, and the later confirmation dialogs and start parameters then use the new
            // one.
            int characterId = model.LatestSelectedCharacterMaster.Id;
            // Cancellation is checked only here, between steps, so a cancelled token ends the loop
            // once the current dialog returns.
            while (!ct.IsCancellationRequested)
            {
                if (dungeonMaster == null)
                {
                    DungeonSelectionDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonSelection();
                    Task<DungeonMaster> dialog = this.GetDialogGroup().ShowAsync<DungeonMaster>(dm, ct);
                    yield return dialog;

                    // A null result means the list closed without a choice, which ends the whole
                    // flow.
                    if (dialog.Result == null)
                    {
                        yield break;
                    }

                    dungeonMaster = dialog.Result;
                }
                else if (dungeonMaster.IsPuzzle)
                {
                    PuzzleFloorSelectionDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreatePuzzleFloorSelection(dungeonMaster.Id);
                    Task<DungeonSelectionResult> dialog = this.GetDialogGroup().ShowAsync<DungeonSelectionResult>(dm, ct);
                    yield return dialog;
                    // Puzzle dungeons ignore the dialog's PlayerLevel and the selected character.
                    // They start with the dungeon model's tutorial character at level 1, on the
                    // chosen floor. Results with no case here reopen the same floor dialog.
                    switch (dialog.Result.NavigationType)
                    {
                        case SelectDungeonNavigationType.Back:
                            dungeonMaster = null;
                            break;
                        case SelectDungeonNavigationType.GoForward:
                            _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(dungeonMaster.Id, model.DungeonModel.TutorialCharacterMasterId, dialog.Result.FloorNumber, 1));
                            yield break;
                        case SelectDungeonNavigationType.MyBag:
                            // The nested iterator is yielded, so the bag dialog runs to completion
                            // before the loop shows the floor dialog again.
                            yield return ShowItemSelectionDialogIterator(ItemStorageType.Baggage, characterId, ct);
                            break;
                    }
                }
                else
                {
                    DungeonConfirmationDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonConfirmation(dungeonMaster.Id, characterId);
                    Task<DungeonSelectionResult> dialog = this.GetDialogGroup().ShowAsync<DungeonSelectionResult>(dm, ct);
                    yield return dialog;

                    // Results with no case here, for example a cancelled dialog, reopen the
                    // confirmation for the same dungeon on the next pass.
                    switch (dialog.Result.NavigationType)
                    {
                        case SelectDungeonNavigationType.Back:
                            dungeonMaster = null;
                            break;
                        case SelectDungeonNavigationType.GoForward:
                            // Starts the chosen dungeon with the current character, plus the floor
                            // and level picked in the confirmation dialog.
                            _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(dungeonMaster.Id, characterId, dialog.Result.FloorNumber, dialog.Result.PlayerLevel));
                            yield break;
                        case SelectDungeonNavigationType.StoreHouse:
                            // The storehouse is shared, so no character id is passed.
                            yield return ShowItemSelectionDialogIterator(ItemStorageType.Storehouse, null, ct);
                            break;
                        case SelectDungeonNavigationType.MyBag:
                            yield return ShowItemSelectionDialogIterator(ItemStorageType.Baggage, characterId, ct);
                            break;
                        case SelectDungeonNavigationType.CharacterSelection:
                            // An iterator cannot take ref or out parameters, so this lambda writes
                            // the captured local instead. A chosen id replaces characterId for the
                            // next confirmation; a null result keeps the previous character.
                            Action<int?> f = (result) =>
                            {
                                if (result.HasValue)
                                    characterId = result.Value;
                            };
                            yield return CharacterSelectionIterator(f, dungeonMaster.Id, characterId, ct);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Task wrapper around the item dialog; the dialog's navigation result is not used.
        /// </summary>
        protected Task ShowItemSelectionDialogAsync(
            ItemStorageType type, int? selectedCharacterMasterId,
            CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(
                ShowItemSelectionDialogIterator(type, selectedCharacterMasterId, ct));
        }

        /// <summary>
        /// Shows the baggage or storehouse dialog once. In the callers here the character id is
        /// null only for the storehouse.
        /// </summary>
        IEnumerator ShowItemSelectionDialogIterator(
            ItemStorageType type, int? selectedCharacterMasterId,
            CancellationToken ct)
        {
            HomeItemSelectionDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateHomeItemSelection(type, selectedCharacterMasterId);
            yield return this.GetDialogGroup().ShowAsync<SelectDungeonNavigationType>(dm, ct);
        }

        /// <summary>
        /// An iterator cannot return a value, so the chosen id, or null if none was picked, is
        /// reported through setResult after the dialog closes.
        /// </summary>
        IEnumerator CharacterSelectionIterator(Action<int?> setResult, int dungeonId, int characterId, CancellationToken ct)
        {
            CharacterSelectionDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateCharacterSelection(dungeonId, characterId);
            Task<int?> dialog = this.GetDialogGroup().ShowAsync<int?>(dm, ct);
            yield return dialog;
            setResult(dialog.Result);
        }

        protected Task ShowShopDialogAsync(HomePageModel model, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(ShowShopDialogIterator(model, ct));
        }

        /// <summary>
        /// After the shop closes, a MyBag result opens the bag for the same character. Whatever the
        /// shop returned, pending gallery rewards are shown last.
        /// </summary>
        IEnumerator ShowShopDialogIterator(HomePageModel model, CancellationToken ct)
        {
            int characterMasterId = model.LatestSelectedCharacterMaster.Id;
            ShopDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateShop(characterMasterId);
            Task<SelectDungeonNavigationType> t = this.GetDialogGroup().ShowAsync<SelectDungeonNavigationType>(dm, ct);
            yield return t;

            if (t.Result == SelectDungeonNavigationType.MyBag)
            {
                yield return ShowItemSelectionDialogIterator(ItemStorageType.Baggage, characterMasterId, ct);
            }

            // A Task is yielded here, not an iterator; the coroutine waits on it just as it waits
            // on the dialog tasks.
            yield return ShowGalleryRewardAsync(model, ct);
        }

        /// <summary>
        /// Resolves with the next ExpeditionResult emitted by the expedition flow or by instant
        /// completion.
        /// </summary>
        public Task<ExpeditionResult> AwaitExpeditionFinished(CancellationToken ct)
        {
            return _expeditionButtonClicked.ToFirstTask(ct);
        }

        protected Task ShowExpeditionSelectionDialogAsync(HomePageModel model, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(ShowExpeditionSelectionDialogIterator(model, ct));
        }

        /// <summary>
        /// With no running expedition, a full storehouse blocks starting. Otherwise the user picks
        /// an expedition, tickets and time are checked, the expedition starts, and its progress
        /// dialog opens. With a running expedition, one whose time is up is finished and emitted;
        /// otherwise its progress dialog opens.
        /// </summary>
        IEnumerator ShowExpeditionSelectionDialogIterator(HomePageModel model, CancellationToken ct)
        {
            // Only the not-enough-tickets branch repeats this loop. After that notice, and
            // possibly the ticket shop, the selection dialog reopens and reads the ticket count
            // again; every other path ends with yield break.
            while (true)
            {
                CurrentExpedition currentExpedition = model.CurrentExpedition;

                if (currentExpedition == null)
                {
                    if (model.StorehouseIsFull())
                    {
                        var buttonLabels = new[]
                        {
                            TermDefinition.Common.Close,
                            TermDefinition.DungeonConfirmationDialog.SortItems,
                        };
                        // A true result opens the storehouse so items can be sorted. Either way
                        // the flow then ends without starting an expedition.
                        Task<bool> t = this.GetDialogGroup().ShowAsync(TermDefinition.HomePage.ExpeditionStorehouseIsFull, buttonLabels: buttonLabels);
                        yield return t;

                        if (t.Result)
                        {
                            yield return ShowItemSelectionDialogIterator(ItemStorageType.Storehouse, null, ct);
                        }

                        yield break;
                    }
                    else
                    {

                        ExpeditionSelectionDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateExpeditionSelection();
                        Task<ExpeditionMaster> t = this.GetDialogGroup().ShowAsync<ExpeditionMaster>(dm, ct);
                        yield return t;

                        ExpeditionMaster expeditionMaster = t.Result;

                        // A null pick means the selection dialog was closed without choosing, so
                        // the flow ends.
                        if (expeditionMaster == null)
                        {
                            yield break;
                        }

                        // Example: with 2 tickets and 3 required, the lack-ticket notice shows;
                        // with 3 or more, the time check comes next.
                        if (model.ExpeditionTicket < expeditionMaster.RequiredTicketCount)
                        {
                            yield return LackTicketIterator(model, expeditionMaster);
                        }
                        else
                        {
                            // When ConfirmTime fails it has already queued its notice, and the
                            // flow ends at the yield break below.
                            if (ConfirmTime(model))
                            {
                                // The model can still refuse and return null; that case shows the
                                // lack-ticket notice, and the flow then ends rather than looping
                                // back.
                                currentExpedition = model.StartExpedition(expeditionMaster.Id);
                                if (currentExpedition == null)
                                {
                                    yield return LackTicketIterator(model, expeditionMaster);
                                }
                                else
                                {
                                    this.Play(SoundEffects.ExpeditionStart);

                                    // Schedules a notification for the new expedition;
                                    // FinishExpedition cancels it.
                                    LocalNotificationController notification = this.GetDataBagValue<LocalNotificationController>();
                                    notification.Schedule(currentExpedition);
                                    // The progress dialog opens straight away for the expedition
                                    // just started.
                                    yield return TaskHelper.StartCoroutine(OnExpeditionIterator(model, currentExpedition, ct));
                                }
                            }

                            yield break;
                        }
                    }
                }
                else
                {
                    // Only a negative remaining time counts as finished. Exactly zero is still
                    // treated as running and opens the progress dialog.
                    if (currentExpedition.RemainingTime < new TimeSpan())
                    {
                        if (ConfirmTime(model))
                        {
                            ExpeditionResult r = FinishExpedition(model, currentExpedition);
                            // Emitted only when the model produced a result; a null result is
                            // dropped.
                            if (r != null) _expeditionButtonClicked.OnNext(r);
                        }
                    }
                    else
                    {
                        yield return TaskHelper.StartCoroutine(OnExpeditionIterator(model, currentExpedition, ct));
                    }

                    yield break;
                }
            }
        }

        /// <summary>
        /// Formats the current and required ticket counts into the notice. A true answer opens the
        /// ticket shop. Neither dialog here takes a cancellation token.
        /// </summary>
        IEnumerator LackTicketIterator(HomePageModel model, ExpeditionMaster expeditionMaster)
        {
            var buttonLabels = new[]
            {
                TermDefinition.Common.Close,
                TermDefinition.Common.BuyInAppPurchases,
            };
            Task<bool> t = this.GetDialogGroup().ShowAsync(
                string.Format(TermDefinition.HomePage.LackTicketFormat, model.ExpeditionTicket, expeditionMaster.RequiredTicketCount),
                buttonLabels: buttonLabels);
            yield return t;

            if (t.Result)
            {
                TicketShopDialogModel ticketShopDialogModel = this.GetDataBagValue<DialogModelFactory>().CreateTicketShop();
                yield return this.GetDialogGroup().ShowAsync(ticketShopDialogModel);
            }
        }

        /// <summary>
        /// A true result from the progress dialog asks to complete the expedition at once. If the
        /// model gives no completion date, a limit notice is shown instead. Otherwise a reward ad
        /// must report success before the expedition is finished using that date.
        /// </summary>
        IEnumerator OnExpeditionIterator(HomePageModel model, CurrentExpedition currentExpedition, CancellationToken ct)
        {
            ExpeditionProgressDialogModel m = this.GetDataBagValue<DialogModelFactory>().CreateExpeditionProgress(currentExpedition);

            Task<bool> dialogTask = this.GetDialogGroup().ShowAsync<bool>(m);
            yield return dialogTask;
            if (dialogTask.Result)
            {
                DateTimeOffset dt;

                if (!model.TryGetExpeditionCompleteInstantlyDate(out dt))
                {
                    yield return this.GetDialogGroup().ShowAsync(TermDefinition.HomePage.CompleteInstantlyAvailableLimit);
                }
                else
                {
                    AdManager ad = this.GetDataBagValue<AdManager>();
                    Task<bool> showMovieTask = ad.ShowMovieRewardAsync(TermDefinition.HomePage.AdSoldOutCompleteInstantlyFormat, ct);
                    yield return showMovieTask;

                    if (showMovieTask.Result)
                    {
                        ExpeditionResult result = FinishExpedition(model, currentExpedition, dt);
                        if (result != null) _expeditionButtonClicked.OnNext(result);
                    }
                }
            }
        }

        /// <summary>
        /// Finishes through the model, at instantlyDate when one is given. Then it cancels the
        /// expedition's notification and sends an analytics event named with the expedition master
        /// id. Both steps run even when the model returns null.
        /// </summary>
        ExpeditionResult FinishExpedition(HomePageModel model, CurrentExpedition currentExpedition, DateTimeOffset? instantlyDate = null)
        {
            var result = model.FinishExpedition(instantlyDate);

            LocalNotificationController notification = this.GetDataBagValue<LocalNotificationController>();
            notification.Cancel(currentExpedition);

            Analytics.CustomEvent("FinishExpedition " + currentExpedition.ExpeditionMasterId);
            return result;
        }

        /// <summary>
        /// Maps the model's three-state check. Null shows the server-time failure notice and false
        /// shows the client-time warning. Neither notice is awaited, and both cases return false;
        /// only true lets the caller continue.
        /// </summary>
        bool ConfirmTime(HomePageModel model)
        {
            bool? timeOk = model.ConfirmTime();

            if (timeOk == null)
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.Notice, TermDefinition.HomePage.ConfirmServerTimeFailedMessage).FireAndForget();
                return false;
            }

            if (timeOk == false)
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.Warning, TermDefinition.HomePage.ClientTimeIncorrectMessage).FireAndForget();
                return false;
            }

            return true;
        }

        protected Task ShowMemoriesDialogAsync(HomePageModel model, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(ShowMemoriesDialogIterator(model, ct));
        }

        /// <summary>
        /// Each menu choice opens its sub-flow, and the menu reopens once that flow ends. A result
        /// with no case ends the flow, and cancellation is checked between rounds.
        /// </summary>
        IEnumerator ShowMemoriesDialogIterator(HomePageModel model, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                DialogModelFactory dmf = this.GetDataBagValue<DialogModelFactory>();
                DialogGroup dg = this.GetDialogGroup();

                MemoriesDialogModel memoriesModel = dmf.CreateMemories();
                Task<MemoriesDialogResult> memoriesTask = dg.ShowAsync<MemoriesDialogResult>(memoriesModel, ct);
                yield return memoriesTask;

                switch (memoriesTask.Result)
                {
                    case MemoriesDialogResult.Ranking:
                        // The flag passed here is computed inside the Ranking case, so it is false
                        // whenever this line runs.
                        yield return ShowRankingDungeonSelectionDialogIterator(model, memoriesTask.Result == MemoriesDialogResult.History, ct);
                        break;

                    case MemoriesDialogResult.History:
                        // History opens the adventure-result list directly, skipping the dungeon
                        // list that Ranking goes through first.
                        AdventureResultSelectionDialogModel dm = dmf.CreateAdventureResultSelection();
                        yield return ShowRankingSelectionDialogIterator(dm, model, ct);
                        break;

                    case MemoriesDialogResult.EnemyGallery:
                    case MemoriesDialogResult.ItemGallery:
                    case MemoriesDialogResult.EquipmentGallery:

                        GalleryMasterType type;
                        // Maps the three gallery entries to gallery types. The default branch
                        // cannot be reached under the outer case labels, but it gives type a
                        // definite value, as the compiler requires.
                        switch (memoriesTask.Result)
                        {
                            case MemoriesDialogResult.EnemyGallery:
                                type = GalleryMasterType.Enemy;
                                break;
                            case MemoriesDialogResult.ItemGallery:
                                type = GalleryMasterType.Item;
                                break;
                            case MemoriesDialogResult.EquipmentGallery:
                                type = GalleryMasterType.Equipment;
                                break;
                            default:
                                type = GalleryMasterType.Enemy;
                                break;
                        }

                        GallerySelectionDialogModel gm = dmf.CreateGallerySelection(type, null);
                        Task t1 = dg.ShowAsync(gm, ct);
                        yield return t1;

                        break;
                    case MemoriesDialogResult.Achievements:
                        // Achievements and leaderboards open social UIs that are not awaited here,
                        // so the memories menu reopens straight away.
                        this.GetDataBagValue<SocialController>().ShowAchievementsUI();
                        break;
                    case MemoriesDialogResult.Leaderboards:
                        this.GetDataBagValue<SocialController>().ShowLeaderboardUI();
                        break;
                    case MemoriesDialogResult.BattleRecord:
                        PlayRecordDialogModel pr = dmf.CreatePlayRecord();
                        yield return dg.ShowAsync(pr);
                        break;
                    default:
                        yield break;
                }
            }
        }

        /// <summary>
        /// Loops between the ranking dungeon list and the chosen dungeon's adventure results. After
        /// any outcome of the result list the dungeon list shows again, and a null dungeon id ends
        /// the loop.
        /// </summary>
        IEnumerator ShowRankingDungeonSelectionDialogIterator(
            HomePageModel model, bool isHistory, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                DialogModelFactory dmf = this.GetDataBagValue<DialogModelFactory>();
                DialogGroup dg = this.GetDialogGroup();
                RankingSelectionDialogModel rm = dmf.CreateRankingSelection();
                Task<int?> t1 = dg.ShowAsync<int?>(rm, ct);
                yield return t1;

                int? dungeonMasterId = t1.Result;

                if (dungeonMasterId == null)
                {
                    yield break;
                }

                AdventureResultSelectionDialogModel arm = dmf.CreateAdventureResultSelection(dungeonMasterId.Value, null);
                yield return ShowRankingSelectionDialogIterator(arm, model, ct);
            }
        }

        /// <summary>
        /// Shows the adventure results for the given model. A chosen result is checked against the
        /// dungeon model: if it passes, it is sent as a replay through the dungeon subject;
        /// otherwise the checker's error message is shown.
        /// </summary>
        IEnumerator ShowRankingSelectionDialogIterator(AdventureResultSelectionDialogModel dm, HomePageModel model, CancellationToken ct)
        {
            DialogGroup dg = this.GetDialogGroup();
            Task<AdventureResult> t2 = dg.ShowAsync<AdventureResult>(dm, ct);
            yield return t2;

            if (t2.Result == null)
            {
                yield break;
            }

            AdventureResult adventureResult = t2.Result;
            ReplayDataFileValidationResult valiationResult = ReplayDataFileValidationChecker.Validate(adventureResult, model.DungeonModel);
            if (valiationResult.Ok)
            {
                _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(adventureResult));
                yield break;
            }
            else
            {
                yield return dg.ShowAsync(valiationResult.ErrorMessage);
            }
        }

        protected Task ShowOptionMenuDialogAsync(CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(ShowOptionMenuDialogIterator(ct));
        }

        /// <summary>
        /// Both startup choices complete the startup task; the language change first awaits
        /// SetLanguageAsync with the manager's current language code. Opening and Ending are sent
        /// through the dungeon subject with their exec modes, and any other result does nothing.
        /// </summary>
        IEnumerator ShowOptionMenuDialogIterator(CancellationToken ct)
        {
            OptionMenuDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateOptionMenu();
            Task<OptionMenuDialogResult> dialog = this.GetDialogGroup().ShowAsync<OptionMenuDialogResult>(dm);
            yield return dialog;

            switch (dialog.Result)
            {
                case OptionMenuDialogResult.BackStartup:
                    _startUpTcs.TrySetResult(null);
                    break;
                case OptionMenuDialogResult.ChangeLanguageAndStartUp:
                    LocalizationManager manager = this.GetDataBagValue<LocalizationManager>();
                    yield return manager.SetLanguageAsync(manager.LanguageCode, ct);
                    _startUpTcs.TrySetResult(null);
                    break;
                case OptionMenuDialogResult.Opening:
                    _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(DungeonGroupModel.ExecMode.Opening));
                    break;
                case OptionMenuDialogResult.Ending:
                    _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(DungeonGroupModel.ExecMode.Ending));
                    break;
            }
        }

        protected Task ShowAcquiredBreadDialogAsync(HomePageModel model, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(ShowAcquiredBreadDialogIterator(model, ct));
        }

        /// <summary>
        /// When bread can be collected, help entry 2007 plays if it exists; otherwise the next gift
        /// drama plays, if any. When bread cannot be collected, the next hint drama plays, if any.
        /// </summary>
        IEnumerator ShowAcquiredBreadDialogIterator(HomePageModel model, CancellationToken ct)
        {
            HomeModel homeModel = model.HomeModel;
            if (model.CanAcquisitionBread)
            {
                HelpManager helpManager = this.GetDataBagValue<HelpManager>();
                if (helpManager.ExistsHelp(2007))
                {
                    yield return helpManager.PlayHelpAsync(2007);
                }
                else
                {
                    int? dramaId = homeModel.NextGiftFromFairyDramaId();
                    if (dramaId != null)
                    {
                        yield return this.PlayDrama(DramaCategory.GiftFromFairy, dramaId.Value);
                    }
                }
            }
            else
            {
                int? dramaId = homeModel.NextHintDramaId();
                if (dramaId != null)
                {
                    yield return this.PlayDrama(DramaCategory.HintFromFairy, dramaId.Value);
                }
            }

            // CanAcquisitionBread is read again here, after the help or drama has finished.
            if (model.CanAcquisitionBread)
            {
                // A full baggage ends the flow before AddBread, so no bread is added and no
                // gallery reward is shown.
                if (model.IsBaggageFull)
                {
                    yield return this.GetDialogGroup().ShowAsync(TermDefinition.ShopDialog.BaggageIsFull);
                    yield break;
                }

                model.AddBread();
                GotBreadDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateGotBread(model.BreadItem);
                yield return this.GetDialogGroup().ShowAsync(dm, ct);

                yield return ShowGalleryRewardAsync(model, ct);
            }
        }

        /// <summary>
        /// Hides the ad banner while the trophy sequence runs and shows it again when the task
        /// completes. With no AdManager in the data bag, the banner is left alone.
        /// </summary>
        protected Task ShowTrophyAsync(HomePageModel model, CancellationToken ct)
        {
            Task t = TaskHelper.StartCoroutine(ShowTrophyIterator(model, ct));

            AdManager adManager = this.GetDataBagValue<AdManager>();
            if (adManager != null)
            {
                adManager.HideAdBanner();
                t.Then(r => adManager.ShowAdBanner());
            }

            return t;
        }

        /// <summary>
        /// Plays the title sequence. The current music fades out to the title theme, the credit
        /// title shows only while the title drama is unread, the drama plays, and then the music
        /// from before is restored. The fades are not awaited, so the credits and drama start while
        /// a fade is still running.
        /// </summary>
        protected IEnumerator ShowTrophyIterator(HomePageModel model, CancellationToken ct)
        {
            DramaCategory dramaCategory = DramaCategory.Title;
            int dramaId = 1;

            var currentBgm = this.GetCurrentBgm();

            this.FadeOut(AudioCategories.Bgm, TimeSpan.FromSeconds(0.5)).Then((_) =>
            {
                this.Stop(AudioCategories.Bgm);
                this.Play(Musics.BgmTitle);
            }, this);

            // Title drama 1 at index 0 marks whether the credits were seen. It is marked read only
            // after the credit dialog closes.
            if (model.ReadDramaModel.IsUnread(dramaCategory, dramaId, 0))
            {
                CreditTitleDialogModel vm = this.GetDataBagValue<DialogModelFactory>().CreateCreditTitle(true);
                yield return this.GetDialogGroup().ShowAsync(vm, ct);
                model.ReadDramaModel.SetDramaAsRead(dramaCategory, dramaId, 0);
            }

            yield return this.PlayDrama(dramaCategory, dramaId);

            // currentBgm was captured on entry, before the switch to the title theme, so the
            // page's own music comes back here.
            this.FadeOut(AudioCategories.Bgm).Then((_) =>
            {
                this.Stop(AudioCategories.Bgm);
                this.Play(currentBgm);
            }, this);
        }

        public Task ShowGalleryRewardAsync(HomePageModel model, CancellationToken ct)
        {
            return TaskHelper.StartCoroutine(ShowGalleryRewardIterator(model, ct));
        }

        /// <summary>
        /// The pending rewards are copied with ToArray first, so opening rewards inside the loop
        /// cannot change the sequence being enumerated. Each reward is opened only after its gift
        /// dialog closes.
        /// </summary>
        IEnumerator ShowGalleryRewardIterator(HomePageModel model, CancellationToken ct)
        {
            var rewards = model.GalleryModel.GetGalleryRewards().ToArray();
            foreach (GalleryReward reward in rewards)
            {
                OneTimeGiftItemDialogModel dm = this.GetDataBagValue<DialogModelFactory>().CreateOneTimeGiftItem(reward.GiftMaster);
                yield return this.GetDialogGroup().ShowAsync(dm, ct);
                model.GalleryModel.OpenGalleryReward(reward.GiftMaster.Id);
            }
        }
    }
}
