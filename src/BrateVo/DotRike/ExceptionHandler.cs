/*
 * Collects exceptions from Unity's error log, from the application's unhandled-exception stream
 * and from explicit Handle calls. It maps each one to an application exception or drops it. Kept
 * errors are queued on an ExceptionDialogManager and shown through a single running show task.
 * Each dialog result can delete saved dungeon data and return to the startup title page. The
 * highest-priority error type can also trigger a return to that page. Handle moves its work onto
 * the synchronization context captured at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Api;
using IApplicationException = GeneratedCommon.Api.ApplicationException;
using GeneratedCommon.Serialization.Json;
using GeneratedCommon.Tasks;
using WelneLio.Loader;
using TaskNavigation.GroupNavigation;
using UnityEngine;
using BrateVo.DotRike.Pages;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.Pages.Startup;
using BrateVo.DotRike.Game;

namespace BrateVo.DotRike
{
    public class ExceptionHandler
    {
        private readonly ExceptionDialogManager _dialog;
        private readonly PageGroupNavigator _navigator;
        /// <summary>
        /// The context that is current when the constructor runs. Public Handle calls are posted to
        /// it.
        /// </summary>
        private readonly SynchronizationContext _sync;
        private Func<GameModel> _game;
        private InGame.InterruptionManager _interruptionManager;
        private InGame.DungeonResultManager _dungeonResultManager;

        /// <summary>
        /// The one display run in progress. GetShowTask reuses it while it is still running, so
        /// errors arriving mid-display join the same queue instead of starting a second loop.
        /// </summary>
        private Task _showTask;

        public ExceptionHandler(PageGroupNavigator navigator, Func<GameModel> game, DialogGroup manager, GameObject errorDialogParent)
        {
            _sync = SynchronizationContext.Current;
            _navigator = navigator;
            _game = game;
            // The managers are passed as lambdas so they are built only when a dialog first needs
            // them. Game must be available by then.
            _dialog = new ExceptionDialogManager(
                manager,
                errorDialogParent,
                () => InterruptionManager,
                () => DungeonResultManager,
                UnderDevelopment);

            Application.logMessageReceived += ApplicationLogMessageReceived;
            // Unhandled exceptions go through the public Handle, and the returned task is not
            // awaited.
            GeneratedCommon.ApplicationModel.Application.Current.UnhandledException.Subscribe(x => Handle(new[] { x }).FireAndForget());
        }

        private GameModel Game { get { return _game(); } }

        /// <summary>
        /// Returns false. The dialog manager therefore shows plain messages, and the
        /// development-only resource-loading message in ToApplicationException is never built.
        /// </summary>
        private bool UnderDevelopment
        {
            get
            {
                return false;
            }
        }

        private string UnexpectedErrorMessage { get { return TermDefinition.Common.UnexpectedErrorMessage; } }

        private InGame.InterruptionManager InterruptionManager
        {
            get
            {
                // Created on first access from the current game's dungeon storages, then cached
                // for the handler's lifetime.
                return _interruptionManager ?? (_interruptionManager = new InGame.InterruptionManager(
                    Game.DungeonModel.DungeonInterruptionStorage,
                    Game.DungeonModel.DungeonReplayInterruptionStorage));
            }
        }

        private InGame.DungeonResultManager DungeonResultManager
        {
            get
            {
                return _dungeonResultManager ?? (_dungeonResultManager = new InGame.DungeonResultManager(
                    Game.DungeonModel.DungeonResultStorage,
                    Game.Masters));
            }
        }

        private void ApplicationLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            // Only LogType.Exception is acted on. Errors, asserts, warnings and plain logs are
            // ignored.
            switch (type)
            {
                case LogType.Exception: // 想定外
                    AddUnexpectedException(condition, stackTrace);
                    SendUnexpectedExceptionLog();
                    break;
                case LogType.Error:
                case LogType.Assert:
                case LogType.Warning:
                case LogType.Log:
                default:
                    break;
            }
        }

        public void SendUnexpectedExceptionLog(Exception ex)
        {
            TryAddUnexpectedException(ex);
            SendUnexpectedExceptionLog();
        }

        // 通常ダイアログ表示要求
        public Task Handle(params Exception[] exceptions)
        {
            // The cast picks the private IEnumerable overload. The posted state arrives as object,
            // so the params overload cannot take it.
            return _sync.PostIfNotCurrentAsync(x => Handle((IEnumerable<Exception>)x), exceptions);
        }

        // 通常ダイアログ表示要求
        private Task Handle(IEnumerable<Exception> exceptions)
        {
            // Flattens aggregate exceptions and drops nulls, which stand for cancellations,
            // timeouts and silently ignored resource failures.
            var errors = exceptions
                .SelectMany(e => ToApplicationExceptions(e))
                .Where(x => x != null)
                .ToArray();

            SendUnexpectedExceptionLog();

            if (errors.Length > 0)
            {
                return HandleApplicationExceptions(errors);
            }

            // Nothing worth showing returns an already completed task, and no dialog is started.
            return Task.FromResult<object>(null);
        }

        private IEnumerable<IApplicationException> ToApplicationExceptions(Exception ex)
        {
            var ae = ex as AggregateException;
            if (ae == null)
            {
                return new List<IApplicationException> { ToApplicationException(ex) };
            }

            // Recurses so nested aggregates flatten fully. Aggregate(IOException,
            // Aggregate(HttpClientException)) yields two application exceptions.
            return ae.InnerExceptions.SelectMany(x => ToApplicationExceptions(x));
        }

        private IApplicationException ToApplicationException(Exception ex)
        {
            // Cancellation is ignored whether it is thrown directly or wrapped one level deep.
            if (ex is OperationCanceledException || ex.InnerException is OperationCanceledException)
            {
                return null;
            }
            if (ex.IsTimeout())
            {
                return null;
            }

            // ApplicationExceptionsを他の例外判定前に行う
            // (基本的に境界層でHttpClient例外からApplicationExceptionに変換しているため）
            var ae = ex as IApplicationException;
            if (ae != null)
            {
                return ae;
            }

            if (ex is IOException)
            {
                return new IApplicationException(ApplicationErrorType.Unexpected, TermDefinition.Common.IOErrorMessage, ex);
            }
            var hex = ex as HttpClientException;
            if (hex != null)
            {
                // JsonDeserializerExceptionが例外の内部にある場合はIdValidationと判定
                // バリデーション以外は基本的には誰かしら対応していなくてはならないため、上記以外はUnexpectedで処理
                if (hex.InnerException != null && hex.InnerException is JsonDeserializerException)
                {
                    TryAddUnexpectedException(ex);
                    // The empty message makes ShowIterator skip the dialog. The error still counts
                    // at priority 2 for the final reaction.
                    return new IApplicationException(ApplicationErrorType.IdValidation, string.Empty, null);
                }

                // Only an out-of-signal-area failure gets its own message. All other HTTP failure
                // kinds share the generic unexpected message.
                switch (hex.ExceptionType)
                {
                    case HttpClientExceptionType.OutOfSignalArea:
                        return new IApplicationException(ApplicationErrorType.Unexpected, TermDefinition.Common.OutOfSignalAreaErrorMessage, hex);
                    default:
                        return new IApplicationException(ApplicationErrorType.Unexpected, UnexpectedErrorMessage, hex);
                }
            }
            if (ex is ResourceLoaderException)
            {
                var le = (ResourceLoaderException)ex;
                if (le.InnerException != null && le.InnerException is HttpClientException)
                {
                    // A resource load that failed over HTTP is reported as a connection timeout.
                    return new IApplicationException(ApplicationErrorType.Unexpected, TermDefinition.Common.ConnectionTimeoutErrorMessage, ex);
                }
                var added = TryAddUnexpectedException(ex);
                if (UnderDevelopment && added)
                {
                    return new IApplicationException(ApplicationErrorType.Unexpected, string.Format(TermDefinition.Common.LoadingResourcesFailedErrorMessageFormat, le.Url), ex);
                }
                // Because UnderDevelopment is false, other resource load failures end up here and
                // show no dialog.
                return null;
            }

            TryAddUnexpectedException(ex);
            // Fallback for every exception type not matched above.
            return new IApplicationException(ApplicationErrorType.Unexpected, UnexpectedErrorMessage, ex);
        }

        private bool TryAddUnexpectedException(Exception ex)
        {
            return true;
        }

        private void AddUnexpectedException(string errorTitle, string stackTrace)
        {
        }

        private void SendUnexpectedExceptionLog()
        {
        }

        private Task HandleApplicationExceptions(IEnumerable<IApplicationException> exceptions)
        {
            _dialog.Enqueue(exceptions);
            return GetShowTask();
        }

        private Task GetShowTask()
        {
            // Example: two Handle calls while the first dialog is open. The second call enqueues
            // its errors and gets back the same task.
            return _showTask != null && !_showTask.IsCompleted
                ? _showTask
                : _showTask = ShowAsync();
        }

        public Task ShowAsync()
        {
            return _dialog.ShowAsync(HandleExceptionDialogResult, ex =>
            {
                ExecuteReaction(ex);
            });
        }

        private void HandleExceptionDialogResult(ExceptionDialogResult result)
        {
            switch (result)
            {
                // Stored interruption and result data are deleted before navigating, so the
                // startup page does not see them.
                case ExceptionDialogResult.DeleteDungeonInterruptionDataAndLogout:
                    InterruptionManager.Delete();
                    DungeonResultManager.Delete();
                    NavigateToStartup();
                    break;

                case ExceptionDialogResult.Logout:
                    NavigateToStartup();
                    break;

                case ExceptionDialogResult.None:
                default:
                    break;
            }
        }

        private void ExecuteReaction(IApplicationException exception)
        {
            // Only AssetAge, Updating, Maintenance, Regulation and ConcurrentLogin navigate. The
            // remaining types take no action here beyond their dialog.
            var game = Game;

            switch (exception.Type)
            {
                case ApplicationErrorType.IdValidation:
                    break;

                case ApplicationErrorType.SessionExpired:
                case ApplicationErrorType.NotExist:
                case ApplicationErrorType.Unexpected:
                    break;

                case ApplicationErrorType.AssetAge:
                    NavigateToStartup();
                    break;

                case ApplicationErrorType.Other:
                    break;

                case ApplicationErrorType.Updating:
                case ApplicationErrorType.Maintenance:
                case ApplicationErrorType.Regulation:
                case ApplicationErrorType.ConcurrentLogin:
                    NavigateToStartup();
                    break;
            }
        }

        private void NavigateToStartup()
        {
            // Skips navigation if the startup title page is already current, which avoids a
            // repeated transition when a dialog result and the reaction both navigate.
            var page = _navigator.CurrentPage as StartupTitlePage;
            if (page == null)
            {
                _navigator.NavigateAsync("StartupTitle", null).FireAndForget();
            }
        }
    }
}
