/*
 * Displays a boss's HP bar as a UI view that follows a character on screen. CreateAsync
 * instantiates the prefab under the object named "Page" and binds a new BossHpProgressViewModel.
 * Once started, the view re-reads HpData whenever the data context or its "HpData" property
 * changes, and redraws the slider and fill colour. Every frame, Update moves the bar to the
 * parent's position and hides it while the parent is attacking. The view destroys itself when the
 * parent has no position, or one second after HP reaches zero.
 */
using System;
using System.Threading.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;
using WelneLio.Timeline;
using WelneLio.Timer;

namespace InGame
{
    [DataContextType(typeof(BossHpProgressViewModel))]
    public class BossHpProgressView : CommonView, IDataContextType
    {
        [SerializeField]
        private CanvasGroup _fadeGroup = null;

        [SerializeField]
        private Slider _hpSlider = null;

        [SerializeField]
        private Image _fillImage = null;

        /// <summary>
        /// Position used this frame. It lags one frame behind the parent, because each Update first
        /// shifts _nextPosition into it and only then reads the new position.
        /// </summary>
        private Vector3 _currentPosition;
        private Vector3 _nextPosition;
        /// <summary>
        /// False while the parent is attacking. It becomes true on the first non-attacking frame,
        /// and that frame's change is what triggers the snap in Update.
        /// </summary>
        private bool _walkingStateEntered = false;

        Type IDataContextType.DataContextType
        {
            get { return typeof(BossHpProgressViewModel); }
        }

        public BossHpProgressViewModel ViewModel
        {
            get { return (BossHpProgressViewModel)DataContext; }
        }

        private void OnStart()
        {
            // A newly assigned data context may carry a different HpData, so the bar is redrawn
            // from it.
            this.DataContextChanged.Subscribe(dc => {
                if (ViewModel == null)
                    return;

                SetHpData(ViewModel == null ? default(HpData) : ViewModel.HpData);
            });

            this.SourcePropertyChangedEvent.Subscribe(value => {
                switch (value.EventArgs.PropertyName) {
                // The string must match the name the view model raises for HpData, or the bar
                // stops updating on HP changes.
                case "HpData":
                    SetHpData(ViewModel == null ? default(HpData) : ViewModel.HpData);
                    break;
                }
            });

            // Covers a data context that was already set before start, when no change event would
            // fire.
            if (ViewModel != null) {
                SetHpData(ViewModel == null ? default(HpData) : ViewModel.HpData);
            }
        }

        public static Task<BossHpProgressViewModel> CreateAsync(SSCharacter parent, ReactiveProperty<HpData> hpData)
        {
            GameObject pageObject = GameObject.Find("Page");   // 不本意
            GameObject viewObject = UnityUtils.CreateUIView("Prefabs/BossHpProgress", pageObject);
            // Moving it to the first sibling makes it render before, and so behind, the other
            // children of "Page".
            viewObject.transform.SetAsFirstSibling();
            var view = viewObject.GetComponent<BossHpProgressView>();

            var viewModel = new BossHpProgressViewModel(parent, hpData);
            // The returned task completes with the view model only after the data context has been
            // applied.
            return view.SetDataContextAsync(viewModel)
                .OnSuccess(()=>viewModel);
        }
        
        protected override void StartInternal()
        {
            base.StartInternal();
            // Subscriptions are set up after the base start logic has run.
            OnStart();
        }

        private void Update()
        {
            if (ViewModel == null)
                return;

            Vector3? pos = ViewModel.Parent.PositionIfPresent;
            // No position means the parent is gone, so the bar removes itself instead of drawing
            // at a stale place.
            if (!pos.HasValue) {
                Destroy(gameObject);
                return;
            }

            _currentPosition = _nextPosition;
            _nextPosition = pos.Value;

            bool isAttacking = ViewModel.Parent.IsAttacking;
            if (isAttacking) {
                // wait for entering walking state
                _walkingStateEntered = false;
            }
            else {
                // just entered walking state
                if (!_walkingStateEntered) {
                    // On the first frame after an attack the lag is dropped, so the bar jumps
                    // straight to the latest position.
                    _currentPosition = _nextPosition;
                }
                _walkingStateEntered = true;
            }

            this.transform.position = _currentPosition;

            // A duration of 0 sets alpha at once: 0 while attacking, 1 otherwise. It runs every
            // frame without being awaited.
            _fadeGroup.FadeAsync(isAttacking ? 0 : 1, 0).FireAndForget();
        }

        private void SetHpData(HpData value)
        {
            // Multiplying by 1f forces float division. For example, Hp 30 and MaxHp 100 give 0.3.
            float rate = 1f * value.Hp / value.MaxHp;
            _hpSlider.value = rate;

            // The fill is red at 30% or less (0.3 is red, 0.31 is not) and green-yellow above
            // that.
            Color color = rate <= 0.3f ? Color.red : new Color(0.5f, 1f, 0);
            _fillImage.CrossFadeColor(color, 0, false, false);

            if (value.Hp == 0) {
                // At zero HP the empty bar stays visible for one second before the object is
                // destroyed.
                TaskHelper.Delay(1f, this) // 1秒表示し続ける
                    .OnSuccess(() => {
                        Destroy(this.gameObject);
                    });
            }
        }
    }
}
