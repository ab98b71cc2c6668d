/*
 * Drives two loading animators. The first is a full-page overlay that FadeAsync shows or hides.
 * The second is a spinner controlled by a count of outstanding loads. Loading posts count changes
 * to the given synchronization context. The spinner turns on when the count goes from 0 to 1 and
 * switches off once it returns to 0 and the Hide state is reached. Starting a new fade cancels the
 * token of the previous fade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Loader;
using BrateVo.DotRike.Pages.Home;
using TaskNavigation.GroupNavigation;
using UniRx.Triggers;
using UnityEngine;

namespace BrateVo.DotRike.Pages
{
    public class LoadingIndicator : ILoading
    {
        private Animator _pageLoadingAnimator;
        private Animator _syncLoadingAnimator;
        private readonly SynchronizationContext _synchronizationContext;
        private CancellationTokenSource _fadeCts;
        private int _loadingCount;

        public LoadingIndicator(List<Animator> loadingAnimators, SynchronizationContext context)
        {
            // The list needs at least two animators: index 0 is the page overlay and index 1 is
            // the spinner.
            _pageLoadingAnimator = loadingAnimators[0];
            _syncLoadingAnimator = loadingAnimators[1];
            _synchronizationContext = context;
        }

        public Task LoadingOn(AsyncAction starter, CancellationToken ct)
        {
            if (ct.IsCancellationRequested)
            {
                // Gives a faulted task carrying TaskCanceledException, and the starter is never
                // invoked.
                return Task.FromException(new TaskCanceledException());
            }

            var task = starter(ct);
            // Work that finishes synchronously never touches the count, so the spinner does not
            // flicker.
            if (task.IsCompleted)
            {
                return task;
            }

            Loading(true);
            task.Then(_ => Loading(false)).FireAndForget();
            return task;
        }

        public void LoadingOn<T>(IObservable<T> start, IObservable<T> end, CancellationToken cancellationToken)
        {
            // Each start emission increments the count and each end emission decrements it, so the
            // two streams should emit in pairs.
            start.SubscribeUntil(cancellationToken, () => Loading(true));
            end.SubscribeUntil(cancellationToken, () => Loading(false));
        }

        public Task FadeAsync(bool fadeOut)
        {
            return TaskHelper.StartCoroutine(FadeIterator(fadeOut));
        }

        private IEnumerator<Task> FadeIterator(bool fadeOut)
        {
            if (_fadeCts != null)
            {
                // Cancels the token the previous fade is waiting on, so only the newest fade keeps
                // control of the overlay.
                _fadeCts.Cancel();
            }
            _fadeCts = new CancellationTokenSource();

            var pageLoading = _pageLoadingAnimator;
            var loadingCanvas = pageLoading.GetComponent<CanvasGroup>();
            pageLoading.gameObject.SetActive(true);
            var trigger = pageLoading.GetBehaviour<ObservableStateMachineTrigger>();
            var info = pageLoading.GetCurrentAnimatorStateInfo(0);
            if (fadeOut)
            {
                // Showing the overlay blocks input at once. The wait ends when the Show state
                // exits or the overlay object is disabled.
                loadingCanvas.blocksRaycasts = true;

                if (!info.IsName("Idle"))
                {
                    pageLoading.SetTrigger("Reset");
                }

                pageLoading.SetTrigger("Show");

                yield return Observable.Merge(
                        trigger.OnStateExitAsObservable().Where(x => x.StateInfo.IsName("Show")).Select(x => Unit.Default),
                        pageLoading.OnDisableAsObservable())
                    .ToFirstTask(_fadeCts.Token);
            }
            else
            {
                // If the overlay is not in its Active state, it is hidden at once without playing
                // Hide.
                if (!info.IsName("Active"))
                {
                    pageLoading.gameObject.SetActive(false);
                    yield break;
                }

                pageLoading.SetTrigger("Hide");

                yield return trigger.OnStateExitAsObservable().Where(x => x.StateInfo.IsName("Hide"))
                    .ToFirstTask(_fadeCts.Token);

                loadingCanvas.blocksRaycasts = false;

                if (_fadeCts.IsCancellationRequested)
                {
                    pageLoading.SetTrigger("Reset");
                }
                pageLoading.gameObject.SetActive(false);
            }
        }

        bool ILoading.IsLoading
        {
            get { return _loadingCount > 0; }
        }

        public void Loading(bool isLoading)
        {
            _synchronizationContext.PostIfNotCurrent(() => LoadingInternal(isLoading));
        }

        private void LoadingInternal(bool isLoading)
        {
            if (isLoading)
            {
                _loadingCount++;
            }
            else
            {
                // The count never goes below zero, so an unmatched Loading(false) is ignored.
                if (_loadingCount > 0)
                {
                    _loadingCount--;
                }
            }

            var syncLoading = _syncLoadingAnimator;
            if (isLoading)
            {
                // Example: two loads take the count to 1 (spinner on) and then 2 (no change).
                // Finishing one leaves 1 and the spinner stays on. Finishing the second gives 0
                // and the spinner hides.
                if (_loadingCount == 1)
                {
                    syncLoading.gameObject.SetActive(true);
                    syncLoading.SetBool("Loading", true);
                }
            }
            else
            {
                if (_loadingCount == 0 && syncLoading.gameObject.activeInHierarchy)
                {
                    var trigger = syncLoading.GetBehaviour<ObservableStateMachineTrigger>();
                    // Subscribes before clearing the Loading flag so the Hide state entry cannot
                    // be missed. The object is deactivated only if no new load started in the
                    // meantime.
                    trigger.OnStateEnterAsObservable().Where(x => x.StateInfo.IsName("Hide"))
                        .ToFirstTask().Then(_ =>
                        {
                            if (_loadingCount == 0)
                            {
                                syncLoading.gameObject.SetActive(false);
                            }
                        }).FireAndForget();
                    syncLoading.SetBool("Loading", false);
                }
            }
        }
    }
}
