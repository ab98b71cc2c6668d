/*
 * Plays a drama script inside this UI object and connects user input to the player. Play builds a
 * scene, an element state manager and a player, and gives the caller's resource provider to both
 * the scene view and the element view source. It also registers OnWait as the handler the player
 * calls whenever it waits for input. OnWait finishes either with the element the user clicked, or
 * with null after a general click or pad press, and it is cancelled by the token. Each method
 * collects its subscriptions in a CompositeDisposable and disposes them once the related task
 * finishes.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Resource;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.UI;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using BrateVo.Drama;
using BrateVo.Drama.Player;
using BrateVo.Drama.Views.Unity;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace InGame {
    public class DramaView : MonoBehaviour
    {
        [SerializeField]
        private SceneView _sceneView;
        [SerializeField]
        private ElementViewSource _elementViewSource;
        [SerializeField]
        private UniRx.Triggers.ObservableEventTrigger _eventTrigger;
        private CommonButton _skipButton;

    /// <summary>
    /// Gives the scene view its element view factory, which is the serialized element view source.
    /// </summary>
    void Awake()
    {
        _sceneView.ElementViewFactory = _elementViewSource;
    }

    /// <summary>
    /// Setting anchorMin, anchorMax and pivot to the same top-right point pins the button to that
    /// corner of the parent, and anchoredPosition becomes its offset from that corner.
    /// </summary>
    public static CommonButton CreateSkipButton(GameObject parent)
    {
        var obj = UnityUtils.CreateUIView("Prefabs/Drama/DramaSkipButton", parent);
        var view = obj.GetComponent<CommonButton>();
        var rt = view.GetComponent<RectTransform>();
        var anchor = UnityUtils.GetAnchorPosition(UnityUtils.RectAnchor.TopRight);
        rt.anchorMin = anchor;
        rt.anchorMax = anchor;
        rt.pivot = anchor;
        rt.anchoredPosition += new Vector2(0, 0);
        view.Label = TermDefinition.DramaView.Skip;
        return view;
    }

    /// <summary>
    /// The drama is laid out for this object's current rect size, truncated to whole units, so the
    /// RectTransform should already have its final size.
    /// </summary>
    public Task Play(string title, DramaLibretto libretto, GameSettingMasterDrama setting, IResourceProvider rp, AudioPlayer audioPlayer, GamePadController gamePad, bool isSkipEnable, CancellationToken ct)
    {
        var rt = GetComponent<RectTransform>();
        var drama = libretto.ToGeneralDrama(title, (int)rt.rect.size.x, (int)rt.rect.size.y, setting);
        return Play(drama, rp, audioPlayer, gamePad, isSkipEnable, ct);
    }
    public Task Play(BrateVo.Drama.Drama drama, IResourceProvider rp, AudioPlayer audioPlayer, GamePadController gamePad, bool isSkipEnable, CancellationToken ct)
    {
        var scene = new BrateVo.Drama.ViewModels.Scene();
        var stateManager = new ElementStateManager(_sceneView);
        var player = new DramaPlayer(scene, audioPlayer, stateManager);

        _elementViewSource.ResourceProvider = rp;
        _sceneView.ResourceProvider = rp;
        _sceneView.Scene = player.Scene;

        var disposables = new System.Reactive.Disposables.CompositeDisposable();

        disposables.Add(player.Waiting.SetHandler((elements, ctx) => OnWait(elements, audioPlayer, gamePad, ctx)));

        // The skip button has its own token source, which is merged into the caller's token, so
        // either the caller or a skip press cancels playback. With a pad the Start button triggers
        // the skip; without one, a click on the button does.
        if (isSkipEnable)
        {
            _skipButton = CreateSkipButton(this.gameObject);
            var skipCts = new CancellationTokenSource();
            if (gamePad != null)
            {
                gamePad.ClickButtonDown(GamePadController.Button.Start, _skipButton, disposables, () =>
                {
                    skipCts.Cancel();
                }, true);
            }
            else
            {
                disposables.Add(_skipButton.Click.Subscribe(_ =>
                {
                    skipCts.Cancel();
                }));
            }
            ct = ct.Merge(skipCts.Token).Token;
        }
        // ContinueWith runs after success, failure or cancellation alike, so the subscriptions are
        // released in every case. The returned task is this continuation, and it finishes normally
        // in all three cases.
        return player.PlayAsync(drama, ct).ContinueWith(_ =>
        {
            disposables.Dispose();
        });
    }

    private Task<BrateVo.Drama.ViewModels.Element> OnWait(System.Collections.Generic.IEnumerable<BrateVo.Drama.ViewModels.Element> elements, AudioPlayer audioPlayer, GamePadController gamePad, CancellationToken ct)
    {
        var disposables = new System.Reactive.Disposables.CompositeDisposable();

        var tcs = new TaskCompletionSource<BrateVo.Drama.ViewModels.Element>();
        
        // ユーザー入力待ち  
        if (elements.Any())
        {
            // 指定要素の選択待ち
            var ies = _sceneView.ElementViews.Where(x => elements.Contains(x.Element));
            // Each matching view gets its own trigger. The first click removes that trigger and
            // completes the task with the view's element, and TrySetResult makes any later click
            // do nothing. If no view matches, only the token can end the wait.
            foreach (var view in ies)
            {
                var trigger = view.GameObject.AddComponent<ObservableEventTrigger>();
                if (trigger == null)
                {
                    continue;
                }
                disposables.Add(trigger.OnPointerClickAsObservable().Subscribe(e =>
                {
                    UnityEngine.Object.Destroy(trigger);
                    tcs.TrySetResult(view.Element);
                }));
            }
            disposables.Add(ct.Register(() =>
            {
                tcs.TrySetCanceled();
            }));
        }
        else
        {
            // 一般のユーザー入力待ち
            if (_eventTrigger == null)
            {
                // With no event trigger there is nothing to listen to, so the wait completes at
                // once with null.
                tcs.SetResult(null);
            }
            else
            {
                // Mouse clicks and the A and B buttons all share this handler, so the first of
                // them plays the page-send sound and completes the wait. Later presses still play
                // the sound but no longer change the task.
                Action submit = () =>
                        {
                            audioPlayer.Play(ResourceModel.SoundEffects.DramaPageSend, EnsembleMode.Interrupt);
                            tcs.TrySetResult(null);
                        };

                disposables.Add(_eventTrigger.OnPointerClickAsObservable().Subscribe(submit));

                if (gamePad != null)
                {
                    disposables.Add(gamePad.ButtonDowns[(int)GamePadController.Button.B].Subscribe(submit));
                    disposables.Add(gamePad.ButtonDowns[(int)GamePadController.Button.A].Subscribe(submit));
                }
            }
            disposables.Add(ct.Register(() =>
            {
                tcs.TrySetCanceled();
            }));
        }

        // Unwrap returns the original task after disposal, so the player still sees its element
        // result or its cancellation.
        return tcs.Task.ContinueWith(t =>
        {
            disposables.Dispose();
            return t;
        }).Unwrap();
    }
}
}
