/*
 * Turns queued application exceptions into error dialogs shown one at a time, then reports the
 * most severe one. Callers add exceptions with Enqueue, possibly while a display run is in
 * progress, and ShowAsync runs ShowIterator as a coroutine. ShowIterator keeps reading the shared
 * _exceptions sequence until it is empty. Each closed dialog's result goes to the caller's
 * callback. After the queue drains, the exception with the highest level in _exceptionLevelTable
 * goes once to reactionToHighestPriority.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using IApplicationException = GeneratedCommon.Api.ApplicationException;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Common;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Startup;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike
{
    // エラー表示の制御
    // 担当範囲
    // - エラーのログを取る
    // - エラー種別に応じた画面を表示する
    // - エラー表示中に呼ばれたエラーを記録して順番に表示する
    // 担当外
    // - エラーが生じた際の処理（チェックポイントに戻る、ホーム画面に遷移するなど）
    internal class ExceptionDialogManager
    {
        /// <summary>
        /// Priority per error type, where a larger number means more severe. AssetAge and
        /// ConcurrentLogin share 4, and the strict comparison in ShowIterator keeps whichever came
        /// first. Every type that reaches ShowIterator needs an entry here, because the dictionary
        /// indexer throws for a missing key.
        /// </summary>
        private readonly Dictionary<int, int> _exceptionLevelTable = new Dictionary<int, int> {
            { (int)ApplicationErrorType.Unexpected, 0 },
            { (int)ApplicationErrorType.NotExist, 1 },
            { (int)ApplicationErrorType.IdValidation, 2 },
            { (int)ApplicationErrorType.SessionExpired, 3 },
            { (int)ApplicationErrorType.AssetAge, 4 },
            { (int)ApplicationErrorType.ConcurrentLogin, 4 },
            { (int)ApplicationErrorType.Maintenance, 5 },
            { (int)ApplicationErrorType.Other, 6 },
            { (int)ApplicationErrorType.Updating, 7 },
            { (int)ApplicationErrorType.Regulation, 8 }
        };

        private readonly DialogGroup _group;
        private readonly GameObject _errorDialogParent;
        private readonly bool _isDevelopmentMode;
        private readonly Func<InGame.InterruptionManager> _interruptionManager;
        private readonly Func<InGame.DungeonResultManager> _dungeonResultManager;
        /// <summary>
        /// A lazily composed queue. Concat and Skip only wrap the previous sequence, so Any and
        /// First re-evaluate the whole chain each time they are called.
        /// </summary>
        private IEnumerable<IApplicationException> _exceptions = new List<IApplicationException>();

        public ExceptionDialogManager(
            DialogGroup group,
            GameObject errorDialogParent,
            Func<InGame.InterruptionManager> interruptionManager,
            Func<InGame.DungeonResultManager> dungeonResultManager,
            bool isDevelopmentMode
        )
        {
            _group = group;
            _errorDialogParent = errorDialogParent;
            _interruptionManager = interruptionManager;
            _dungeonResultManager = dungeonResultManager;
            _isDevelopmentMode = isDevelopmentMode;
        }

        public void Enqueue(IEnumerable<IApplicationException> exceptions)
        {
            // The new items go after everything still pending. If a display run is active, it sees
            // them on its next loop check because it re-reads this field.
            _exceptions = _exceptions.Concat(exceptions);
        }

        public Task ShowAsync(Action<ExceptionDialogResult> callback, Action<IApplicationException> reactionToHighestPriority)
        {
            return TaskHelper.StartCoroutine(ShowIterator(callback, reactionToHighestPriority));
        }

        private IEnumerator ShowIterator(Action<ExceptionDialogResult> callback, Action<IApplicationException> reactionToHighestPriority)
        {
            // Chosen from every dequeued exception, including ones skipped below for an empty or
            // repeated message, so a silent IdValidation error can still drive the final reaction.
            IApplicationException highestLevel = null;
            // Only suppresses consecutive repeats. Messages A, A, B, A show dialogs A, B, A.
            string lastMessage = null;

            while (_exceptions.Any())
            {
                var exception = _exceptions.First();

                // Example: AssetAge (4) then ConcurrentLogin (4) keeps AssetAge, and a later
                // Maintenance (5) replaces it.
                if (highestLevel == null || _exceptionLevelTable[(int)highestLevel.Type] < _exceptionLevelTable[(int)exception.Type])
                {
                    highestLevel = exception;
                }

                var errorMessage = exception.Message;
                if (_isDevelopmentMode)
                {
                    errorMessage = exception.ToStringRecursive();
                }

                // Skipped entries are still removed, so the loop keeps advancing and cannot spin
                // on the same item.
                if (lastMessage == errorMessage || string.IsNullOrEmpty(errorMessage))
                {
                    _exceptions = _exceptions.Skip(1);
                    continue;
                }

                lastMessage = errorMessage;

                // WindowsとAndroidでログメッセージが表示されるまでのタイミングが異なるため、
                // 以下のエクセプションについては表示遅延を入れる
                yield return Task.Delay(1);

                Task<ExceptionDialogResult> t = null;
                try
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        t = Task.FromResult(ExceptionDialogResult.None);
                    }
                    else
                    {
                        // The delegates create the managers lazily on first call. The flag picks
                        // both the close button text and whether a deletion confirmation follows.
                        var inDungeon = _interruptionManager().Exists() || _dungeonResultManager().Exists();

                        var closeButtonText = inDungeon
                            ? TermDefinition.Common.DeleteDungeonInterruptionDataAndLogout
                            : TermDefinition.Common.GoBackTitle;
                        var model = new ErrorDialogModel("Error", errorMessage, closeButtonText);

                        // A true result from the error dialog maps to None. Any other result leads
                        // to a logout, possibly via the dungeon confirmation.
                        t = _group.ShowAsync<bool>(model, new DialogCreationOptions(
                                _errorDialogParent,
                                false,
                                true
                            ))
                            .OnSuccessWithTask(x =>
                            {
                                if (x) return Task.FromResult(ExceptionDialogResult.None);

                                if (inDungeon)
                                {
                                    var selections = new[]
                                    {
                                        TermDefinition.Common.Cancel,
                                        TermDefinition.Common.DeleteDungeonInterruptionDataAndLogout
                                    };
                                    // A true answer from the two-choice confirmation deletes the
                                    // saved dungeon data before logging out, and a false answer
                                    // only logs out.
                                    return _group.ShowAsync(TermDefinition.Common.ExceptionDialogManager_ConfirmDeleteDungeonInterruptionData,
                                        CommonDialogMode.TwoSelections,
                                        selections: selections,
                                        inputFieldTextAlignment: TextAlignment.Left)
                                    .OnSuccess(xx => xx
                                        ? ExceptionDialogResult.DeleteDungeonInterruptionDataAndLogout
                                        : ExceptionDialogResult.Logout);
                                }

                                return Task.FromResult(ExceptionDialogResult.Logout);
                            });
                    }
                }
                catch (Exception)
                {
                    // If building the dialog throws synchronously, all pending errors are dropped.
                    // The loop then ends, but the highest-level reaction still runs.
                    _exceptions = new List<IApplicationException>();
                    continue;
                }

                // Already finished tasks are read at once, without giving up a frame.
                if (!t.IsCompleted)
                {
                    yield return t;
                }

                if (t.IsFaulted)
                {
                    // A failed dialog clears the queue and the callback is not called.
                    _exceptions = new List<IApplicationException>();
                }
                else
                {
                    callback(t.Result);
                    // The current item is removed only after its dialog closes, so First() keeps
                    // returning it during display and newly enqueued errors wait behind it.
                    _exceptions = _exceptions.Skip(1);
                }
            }

            // Runs at most once per ShowIterator run, and only if at least one exception was
            // dequeued.
            if (highestLevel != null)
            {
                reactionToHighestPriority(highestLevel);
            }
        }
    }
}
