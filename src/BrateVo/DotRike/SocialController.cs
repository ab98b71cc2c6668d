/*
 * Connects the game to Google Play Games through Unity's Social API, keeping a saved sign-in flag
 * in the option model alongside the live authentication state. AuthAsync authenticates with a time
 * limit, and every leaderboard and achievement call goes through it. SignIn, SignOutAsync and the
 * UI methods update and save the flag, and score and progress reports are skipped while it is
 * cleared. ReportDungeonResult turns finished dungeon runs into leaderboard scores and achievement
 * unlocks for the current platform.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateVo.DotRike.Game;
using GeneratedCommon.Data;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
namespace BrateVo.DotRike
{
    public class SocialController
    {
        readonly GameModel _game;
        readonly DialogGroup _dialogGroup;

        /// <summary>
        /// Only the newest authentication attempt is tracked; starting another one cancels the
        /// previous one.
        /// </summary>
        TaskCompletionSource<object> _tcs;

        public SocialController(GameModel game, DialogGroup dialogGroup)
        {
            _game = game;
            _dialogGroup = dialogGroup;
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        bool IsSignIn => _game.OptionModel.IsSignin;
        bool IsAuthenticated => Social.localUser.authenticated;

        /// <summary>
        /// Authenticates only when the saved flag is set or the call is forced, and shows an error
        /// dialog only when forced. The outcome becomes the new saved flag, so a failed attempt
        /// leaves the player signed out.
        /// </summary>
        public Task<bool> SignIn(bool isForce = false)
        {
            if (IsSignIn || isForce)
            {
                return AuthAsync(isForce).Then(_ =>
                {
                    _game.OptionModel.IsSignin = IsAuthenticated;
                    _game.OptionModel.SaveClientConfig();
                    return IsAuthenticated;
                });
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Completes at once when already authenticated. Otherwise it waits for whichever comes
        /// first, the authentication callback or the DelayFrame(1800) task, and then cancels the
        /// source. On a failed attempt the callback leaves the source incomplete, so only the delay
        /// ends the wait.
        /// </summary>
        public Task AuthAsync(bool showError = true)
        {
            if (IsAuthenticated)
            {
                return Task.CompletedTask;
            }

            if (_tcs != null)
            {
                _tcs.TrySetCanceled();
            }
            var tcs = new TaskCompletionSource<object>();
            _tcs = tcs;
            
            var delayTask = WelneLio.TaskHelper.DelayFrame(1800);
            Social.localUser.Authenticate((r, error) =>
            {
                if (r)
                {
                    tcs.TrySetResult(null);
                }
                else if(showError)
                {
                    var message = TermDefinition.SocialController.FailedAuthenticate;
                    _dialogGroup.ShowAsync(message)
                        .FireAndForget();
                }
            });

            return Task.WhenAny(delayTask, tcs.Task).Then(_ =>
            {
                // Has no effect when authentication already succeeded, because the source is
                // already completed.
                tcs.TrySetCanceled();
            });
        }

        public Task SignOutAsync()
        {
            try
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }

            // The flag is cleared only when the platform sign-out did not throw.
            _game.OptionModel.IsSignin = false;
            _game.OptionModel.SaveClientConfig();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Two frames after the leaderboard UI opens, a lost authentication clears and saves the
        /// sign-in flag.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            AuthAsync().OnSuccess(() =>
            {
                Social.ShowLeaderboardUI();
                WelneLio.TaskHelper.DelayFrame(2).OnSuccess(() =>
                {
                    if (!IsAuthenticated)
                    {
                        _game.OptionModel.IsSignin = false;
                        _game.OptionModel.SaveClientConfig();
                    }
                }).FireAndForget();
            }).FireAndForget();
        }

        /// <summary>
        /// Reports nothing while signed out or without an ID. The ReportScore success flag is
        /// ignored, so the task completes either way.
        /// </summary>
        public Task ReportScoreAsync(string leaderboardID, long score)
        {
            if (!IsSignIn)
            {
                return Task.CompletedTask;
            }

            if (string.IsNullOrEmpty(leaderboardID))
            {
                return Task.CompletedTask;
            }

            return AuthAsync().OnSuccessWithTask<object>(() =>
            {
                var tcs = new TaskCompletionSource<object>();
                Social.ReportScore(score, leaderboardID, success =>
                {
                    tcs.TrySetResult(null);
                });
                return tcs.Task;
            });
        }

        public void ReportDungeonResult(IEnumerable<AdventureResult> results)
        {
            foreach (var result in results)
            {
                ReportDungeonResult(result);
            }
        }

        public void ReportDungeonResult(AdventureResult result)
        {
            var dungeon = result.DungeonMaster;
            if (result.ResultType.IsNormalResult())
            {
                var leaderboardId = dungeon.LeaderboardIds.CurrentPlatformId();
                if (!string.IsNullOrEmpty(leaderboardId))
                {
                    long time;
                    // Time-attack boards receive elapsed time, scaled to milliseconds on Android:
                    // 75 seconds becomes 75000 there and stays 75 elsewhere. Other dungeons submit
                    // the score.
                    if (dungeon.DungeonType == DungeonType.TimeAttack)
                    {
                        if (Application.platform == RuntimePlatform.Android) {
                            time = result.ElapsedSeconds * 1000;
                        }
                        else {
                            time = result.ElapsedSeconds;
                        }
                    }
                    else
                    {
                        time = result.Score;
                    }
                    // The report task is not awaited.
                    ReportScoreAsync(leaderboardId, time);
                }
            }
            // A failed run unlocks the dungeon's achievement if one is set for this platform.
            if (result.ResultType == DungeonResultType.Failed)
            {
                var achievementId = dungeon.AchievementIds.CurrentPlatformId();
                if (!string.IsNullOrEmpty(achievementId))
                {
                    ReportProgressAsync(achievementId);
                }
            }
        }

        /// <summary>
        /// Same flow as ShowLeaderboardUI, for the achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            AuthAsync().OnSuccess(() =>
            {
                Social.ShowAchievementsUI();
                WelneLio.TaskHelper.DelayFrame(2).OnSuccess(() =>
                {
                    if (!IsAuthenticated)
                    {
                        _game.OptionModel.IsSignin = false;
                        _game.OptionModel.SaveClientConfig();
                    }
                }).FireAndForget();
            }).FireAndForget();
        }

        public Task ReportProgressAsync(string achievementID)
        {
            if (!IsSignIn)
            {
                return Task.CompletedTask;
            }

            if (string.IsNullOrEmpty(achievementID))
            {
                return Task.CompletedTask;
            }

            return AuthAsync().OnSuccessWithTask<object>(() =>
            {
                var tcs = new TaskCompletionSource<object>();
                // Progress 100 marks the achievement as fully complete; the callback's success
                // flag is ignored.
                Social.ReportProgress(achievementID, 100, (success) =>
                {
                    tcs.TrySetResult(null);
                });
                return tcs.Task;
            });
        }
    }
}
