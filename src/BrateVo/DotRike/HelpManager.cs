/*
 * Decides whether a help entry still has something to show, and plays it. A help master record may
 * carry a drama, a tips dialog, or both. PlayHelpIterator plays the drama first and waits for it,
 * then shows the tips dialog, marking each as read once it finishes; PlayHelpAsync runs that
 * iterator as a task. ExistsHelp applies the same repeat-or-unread tests without playing anything,
 * and PlaySuppressibleTipsAsync shows only the tips part. Read state lives in the shared
 * ReadDramaModel and ReadTipsModel, so playing an entry changes what later calls report.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike
{
    public class HelpManager
    {
        private readonly DramaManager _dramaManager;
        private readonly DialogGroup _dialogGroup;
        /// <summary>
        /// Called anew in each method, so every lookup uses whatever repository the delegate
        /// returns at that moment.
        /// </summary>
        private readonly Func<MasterRepository> _getMaster;
        /// <summary>
        /// Read state for dramas and tips under the Help category; entries marked read here are
        /// skipped by later calls unless the help master is repeatable.
        /// </summary>
        private readonly ReadDramaModel _readDramaModel;
        private readonly ReadTipsModel _readTipsModel;

        public HelpManager(DramaManager dramaManager, DialogGroup dialogGroup, Func<MasterRepository> getMaster,
            ReadDramaModel readDramaModel, ReadTipsModel readTipsModel)
        {
            _dramaManager = dramaManager;
            _dialogGroup = dialogGroup;
            _getMaster = getMaster;
            _readDramaModel = readDramaModel;
            _readTipsModel = readTipsModel;
        }

        private IEnumerator PlayHelpIterator(int helpId, int? characterMasterId)
        {
            // An unknown help id ends the coroutine without doing anything.
            var master = _getMaster().GetHelp(helpId);
            if (master == null)
            {
                yield break;
            }

            var dramaId = master.DramaMasterId;
            if (dramaId.HasValue)
            {
                // Repeatable help always plays; otherwise the drama plays only while it is unread
                // for this character id.
                if (master.IsRepeat || _readDramaModel.IsUnread(DramaCategory.Help, dramaId.Value, characterMasterId))
                {
                    yield return _dramaManager.Play(DramaCategory.Help, dramaId.Value, characterMasterId, CancellationToken.None);
                    // Marked read only after the drama has finished playing; a missing character
                    // id is recorded as 0.
                    _readDramaModel.SetDramaAsRead(DramaCategory.Help, dramaId.Value, characterMasterId.HasValue ? characterMasterId.Value : 0);
                }
            }

            var tipsMaster = master.TipsMaster;
            if (tipsMaster != null)
            {
                // Tips run after the drama and follow the same repeat-or-unread rule, keyed only
                // by the tips id.
                if (master.IsRepeat || _readTipsModel.IsUnread(TipsCategory.Help, tipsMaster.Id))
                {
                    yield return _dialogGroup.ShowAsync(new DungeonTipsDialogModel(tipsMaster));
                    _readTipsModel.SetTipsAsRead(TipsCategory.Help, tipsMaster.Id);
                }
            }
        }

        public Task PlayHelpAsync(int helpId, int? characterMasterId = null)
        {
            // Wraps the coroutine in a Task so callers can await the whole drama-then-tips
            // sequence.
            return TaskHelper.StartCoroutine(PlayHelpIterator(helpId, characterMasterId), null);
        }

        /// <summary>
        /// Unlike PlayHelpIterator, this ignores IsRepeat and any drama, and shows tips only while
        /// unread; an unknown id or a help without unread tips resolves to true at once.
        /// </summary>
        public Task<bool> PlaySuppressibleTipsAsync(int helpId, bool isCancellable)
        {
            var master = _getMaster().GetHelp(helpId);
            if (master == null)
            {
                return Task.FromResult(true);
            }

            var tipsMaster = master.TipsMaster;
            if (tipsMaster != null && _readTipsModel.IsUnread(TipsCategory.Help, tipsMaster.Id))
            {
                // The dialog's bool? result is mapped: null gives false, true marks the tips read
                // and gives true, and false gives true without marking them, so they show again
                // next time.
                return _dialogGroup.ShowAsync<bool?>(new DungeonTipsDialogModel(tipsMaster, true, isCancellable))
                    .OnSuccess(r =>
                    {
                        if (r != null && r.Value)
                            _readTipsModel.SetTipsAsRead(TipsCategory.Help, tipsMaster.Id);
                        return r != null;
                    });
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns true exactly when PlayHelpIterator's tests would pass, except that drama read
        /// state is checked with a null character id.
        /// </summary>
        public bool ExistsHelp(int helpId)
        {
            var master = _getMaster().GetHelp(helpId);
            if (master == null)
            {
                return false;
            }

            var dramaId = master.DramaMasterId;
            if (dramaId.HasValue)
            {
                if (master.IsRepeat || _readDramaModel.IsUnread(DramaCategory.Help, dramaId.Value, null))
                {
                    return true;
                }
            }

            var tipsMaster = master.TipsMaster;
            if (tipsMaster != null)
            {
                if (master.IsRepeat || _readTipsModel.IsUnread(TipsCategory.Help, tipsMaster.Id))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
