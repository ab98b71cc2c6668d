/*
 * Bridges gamepad input to UI actions. Each frame it polls the Fire button names and the stick
 * axes, publishes button presses and releases as observable streams, and feeds four Cursor
 * repeaters for the directions. The subscribe helpers wire a pad button, and usually the control's
 * own click, to one callback, add the subscriptions to the caller's CompositeDisposable and can
 * place a button-guide icon on the control. Pad presses routed through ButtonDownInternal fire
 * only when IsButtonClickable finds the control uncovered at its centre. The subjects are created
 * in Start, so subscriptions must be made after Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike
{
    public class GamePadController : MonoBehaviour
    {
        /// <summary>
        /// Values 0–9 index the Fire name table. Up to Left (100–103) have no Fire name and are
        /// handled only by the Cursor branch of ButtonDownInternal. The later members are aliases,
        /// so several names share one value; for example, InGameAttack and Ok are both A (0).
        /// </summary>
        public enum Button
        {
            A=0, B=1, X=2, Y=3, LB=4, RB=5, Back=6, Start = 7,LS=8,RS=9,
            Up = 100, Right=101, Down = 102, Left = 103,
            
            // ゲーム内
            InGameItem      = X,
            InGameStep      = LS,
            InGameMap       = Back,
            InGameAttack    = A,
            InGameCrystal = RS,
            InGameMenu      = Start,
            InGameShoot = LB,
            InGameDash      = B,
            InGameSkew      = RB,
            InGameTurn      = Y,
            // ダイアログ
            Cancel = B,
            Ok = A,
            // ドラマ
            DramaAllSkip = Start,
            Sort=X
        }

        /// <summary>
        /// Index i holds the input-manager button name for Button value i.
        /// </summary>
        private static readonly string[] _buttonNames =
            {"Fire1","Fire2","Fire3","Fire4","Fire5","Fire6","Fire7","Fire8","Fire9","Fire10","Fire11","Fire12"};
        /// <summary>
        /// Stick deflection needed to count as a direction; used for the raw axes in Update and for
        /// the stick magnitude in TryGetAxis.
        /// </summary>
        private static readonly float _threshold = 0.3f;
        public static string GetButtonName(Button btnNo)
        {
            // Directional values (100–103) fall outside this table and throw
            // IndexOutOfRangeException here, so callers pass only pad buttons.
            return _buttonNames[(int) btnNo];
        }

        /// <summary>
        /// Sized to the name table, but each entry stays null until Start fills it.
        /// </summary>
        private Subject<Null>[] _buttonDowns = new Subject<Null>[_buttonNames.Length];
        public IObservable<Null>[] ButtonDowns { get { return _buttonDowns; } }
        private Subject<Null>[] _buttonUps = new Subject<Null>[_buttonNames.Length];
        public IObservable<Null>[] ButtonUps { get { return _buttonUps; } }

        public Cursor Up = new Cursor();
        public Cursor Right = new Cursor();
        public Cursor Down = new Cursor();
        public Cursor Left = new Cursor();
        /// <summary>
        /// Snapshot taken once in Start and used by Update; a pad attached later is not polled by
        /// this instance, while IsConnected checks again on every read.
        /// </summary>
        private bool _isConnected;

        public static bool IsConnected
        {
            get
            {
                // Only the first joystick slot is examined; an empty name there counts as no pad.
                var joyStickNames = Input.GetJoystickNames();
                return joyStickNames.Length > 0 && !String.IsNullOrEmpty(joyStickNames[0]);
            }
        }

        private void Start()
        {
            for (int i = 0; i < _buttonDowns.Length; i++)
            {
                _buttonDowns[i] = new Subject<Null>();
                _buttonUps[i] = new Subject<Null>();
            }
            _isConnected = IsConnected;
        }
        private void Update()
        {
            // With no pad, nothing is polled. Instead, when the first touch ends, the selected UI
            // object is cleared so that no control stays selected after touch input.
            if (_isConnected)
            {
                for (int i = 0; i < _buttonNames.Length; i++)
                {
                    if (Input.GetButtonDown(_buttonNames[i]))
                    {
                        _buttonDowns[i].OnNext(null);
                    }
                    if (Input.GetButtonUp(_buttonNames[i]))
                    {
                        _buttonUps[i].OnNext(null);
                    }
                }

                var vertical = Input.GetAxisRaw("Vertical");
                // Each Cursor gets the thresholded raw axis every frame, including false values,
                // because the false call is what resets its repeat timer.
                Down.Update(vertical <= -_threshold);
                Up.Update(vertical >= _threshold);
                var horizontal = Input.GetAxisRaw("Horizontal");
                Left.Update(horizontal <= -_threshold);
                Right.Update(horizontal >= _threshold);
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        EventSystem.current.SetSelectedGameObject(null);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stick as one of eight directions. It fails when the control is covered or the
        /// stick is within the threshold, and while RB is held only diagonals succeed. It uses the
        /// smoothed GetAxis rather than the raw axis that Update reads.
        /// </summary>
        public static bool TryGetAxis(UnityEngine.UI.Button btn, out Dir dir)
        {
            dir = default(Dir);
            if (!IsButtonClickable(btn))
            {
                return false;
            }

            var vertical = Input.GetAxis("Vertical");
            var horizontal = Input.GetAxis("Horizontal");
            var axis = new Vector2(horizontal, vertical);
            if (axis.magnitude > _threshold)
            {
                // Converts the stick angle to degrees in 0..360, with 0 pointing left, then adds
                // 22.5 so each 45-degree sector is centred on its direction. Example: stick right
                // gives atan2 0, so 0 + 180 + 22.5 = 202.5, which is Right; stick up gives 90 +
                // 202.5 = 292.5, which is Up.
                var rad = Mathf.Atan2(vertical, horizontal) * 180 / Mathf.PI + 180 + 22.5f;
                if (rad < 45)
                {
                    dir = Dir.Left;
                }
                else if (rad >= 45 && rad < 90)
                {
                    dir = Dir.LeftDown;
                }
                else if (rad >= 90 && rad < 135)
                {
                    dir = Dir.Down;
                }
                else if (rad >= 135 && rad < 180)
                {
                    dir = Dir.RightDown;
                }
                else if (rad >= 180 && rad < 225)
                {
                    dir = Dir.Right;
                }
                else if (rad >= 225 && rad < 270)
                {
                    dir = Dir.RightUp;
                }
                else if (rad >= 270 && rad < 315)
                {
                    dir = Dir.Up;
                }
                else if (rad >= 315 && rad < 360)
                {
                    dir = Dir.LeftUp;
                }
                else
                {
                    // Values of 360 up to 382.5 come from angles just short of straight left and
                    // wrap back to Left.
                    dir = Dir.Left;
                }
                // While RB is held, a straight direction falls through to the final return false.
                if (Input.GetButton(GetButtonName(Button.RB)))
                {
                    if (dir == Dir.LeftDown || dir == Dir.RightDown || dir == Dir.RightUp || dir == Dir.LeftUp)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        public void ClickButtonDown(Button btnNo, CommonButton btn, CompositeDisposable disposable, Action onNext, bool ignoreLayout = true)
        {
            ClickButtonDown(btnNo, btn, disposable, onNext, true, ignoreLayout);
        }
        /// <summary>
        /// The control's own Click and the pad button both call onNext, so one handler serves touch
        /// and pad. Only the pad path checks that the control is uncovered, and it reads
        /// btn.UIButton at press time.
        /// </summary>
        public void ClickButtonDown(Button btnNo, CommonButton btn, CompositeDisposable disposable, Action onNext, bool isShowButtonIcon, bool ignoreLayout = true)
        {
            disposable.Add(btn.Click.Subscribe(_ => onNext()));
            disposable.Add(ButtonDownInternal(btnNo, () => btn.UIButton, onNext));
            if (isShowButtonIcon && btn != null)
            {
                ShowIcon(btnNo, btn.gameObject, ignoreLayout);
            }
        }
        public void ClickButtonDown(Button btnNo, UnityEngine.UI.Button btn, CompositeDisposable disposable, Action onNext)
        {
            ClickButtonDown(btnNo, btn, disposable, onNext, true);
        }
        public void ClickButtonDown(Button btnNo, UnityEngine.UI.Button btn, CompositeDisposable disposable, Action onNext, bool isShowButtonIcon)
        {
            disposable.Add(btn.OnClickAsObservable().Subscribe(_ => onNext()));
            disposable.Add(ButtonDownInternal(btnNo, () => btn, onNext));
            if (isShowButtonIcon && btn != null)
            {
                ShowIcon(btnNo, btn.gameObject);
            }
        }

        /// <summary>
        /// onNext receives true for a UI click and false for a pad release, so the handler can tell
        /// the source apart. The pad path fires on release, not on press.
        /// </summary>
        public void ClickButtonUp(Button btnNo, UnityEngine.UI.Button btn, CompositeDisposable disposable, Action<bool> onNext)
        {
            disposable.Add(btn.OnClickAsObservable().Subscribe(_ => onNext(true)));
            disposable.Add(ButtonUps[(int) btnNo].Subscribe(_ =>
            {
                if (IsButtonClickable(btn))
                {
                    onNext(false);
                }
            }));
        }

        /// <summary>
        /// Unlike ClickButtonDown, this wires only the pad button; the control's own click is not
        /// subscribed.
        /// </summary>
        public void ButtonDown(Button btnNo, CommonButton btn, CompositeDisposable disposable, Action onNext, bool isShowButtonIcon)
        {
            disposable.Add(ButtonDown(btnNo, btn.UIButton, onNext));
            if (isShowButtonIcon)
            {
                ShowIcon(btnNo, btn.gameObject, true);
            }
        }

        public IDisposable ButtonDown(Button btnNo, UnityEngine.UI.Button btn, Action onNext)
        {
            return ButtonDownInternal(btnNo, () => btn, onNext);
        }

        public IDisposable ButtonDown(Button btnNo, Func<Selectable> getBtn, Action onNext)
        {
            return ButtonDownInternal(btnNo, getBtn, onNext);
        }

        /// <summary>
        /// Every pad-press subscription ends here. getBtn is called at each press, so the
        /// clickability test sees the control as it is at that moment. Direction values subscribe
        /// to the matching Cursor's repeating pulses; all other values index ButtonDowns.
        /// </summary>
        private IDisposable ButtonDownInternal(Button btnNo, Func<Selectable> getBtn, Action onNext)
        {
            Action action = () =>
            {
                if (IsButtonClickable(getBtn()))
                {
                    onNext();
                }
            };
            switch (btnNo)
            {
                case Button.Up:
                    return Up.On.Subscribe(_ => action());
                case Button.Right:
                    return Right.On.Subscribe(_ => action());
                case Button.Down:
                    return Down.On.Subscribe(_ => action());
                case Button.Left:
                    return Left.On.Subscribe(_ => action());
                default:
                    {
                        return ButtonDowns[(int)btnNo].Subscribe(_ => action());
                    }
            }
        }

        public IDisposable ButtonUp(Button btnNo, CommonButton btn, Action onNext)
        {
            return ButtonUp(btnNo, btn.UIButton, onNext);
        }
        public IDisposable ButtonUp(Button btnNo, UnityEngine.UI.Button btn, Action onNext)
        {
            return ButtonUps[(int)btnNo].Subscribe(_ =>
            {
                if (IsButtonClickable(btn))
                {
                    onNext();
                }
            });
        }

        /// <summary>
        /// The control's own press state is forwarded unchanged. The pad press is gated on
        /// clickability, but the pad release always reports false, so a release is still reported
        /// after the control has become covered.
        /// </summary>
        public void PressButtonPress(Button btnNo, UnityEngine.UI.Button btn, CompositeDisposable disposable, Action<bool> onPress)
        {
            disposable.Add(btn.OnPressAsObservable().Subscribe(val => onPress(val)));
            disposable.Add(ButtonDownInternal(btnNo, () => btn, () => onPress(true)));
            disposable.Add(ButtonUps[(int) btnNo].Subscribe(_ => onPress(false)));
        }

        public void ButtonPress(Button btnNo, CompositeDisposable disposable, Action<bool> onPress)
        {
            // A null control counts as clickable, so this press is never gated.
            disposable.Add(ButtonDownInternal(btnNo, () => null, () => onPress(true)));
            disposable.Add(ButtonUps[(int)btnNo].Subscribe(_ => onPress(false)));
        }

        /// <summary>
        /// Reads the held state directly instead of the event streams, and selects the control in
        /// the EventSystem when the press counts.
        /// </summary>
        public static bool ButtonPressed(Button btnNo, UnityEngine.UI.Button btn)
        {
            bool buttonDown = Input.GetButton(GetButtonName(btnNo));
            bool clickable = IsButtonClickable(btn);
            bool buttonAction = buttonDown && clickable;
            if (buttonAction && btn != null)
            {
                btn.Select();
            }

            return buttonAction;
        }

        public static bool ButtonPressed(Button btnNo)
        {
            return Input.GetButton(GetButtonName(btnNo));
        }

        public void ToggleChangedButtonDown(Button btnNo, CommonToggle toggle, CompositeDisposable disposable, Action<bool> onNext)
        {
            // The pad press sets IsOn to true rather than flipping it, and onNext is subscribed
            // only to IsOnChanged.
            disposable.Add(toggle.IsOnChanged.Subscribe(onNext));
            disposable.Add(ButtonDownInternal(btnNo, () => toggle.UIToggle, () => toggle.IsOn = true));
            ShowIcon(btnNo, toggle.gameObject, true);
        }

        /// <summary>
        /// Adds a guide icon from the GamePadGuide prefab as a child of parent. It uses the live
        /// IsConnected check, so no icon is created when no pad is attached at call time.
        /// </summary>
        public void ShowIcon(Button btnNo, GameObject parent, bool ignoreLayout = true)
        {
            if (!IsConnected)
            {
                return;
            }
            var view = UnityUtils.CreateUIView("Prefabs/UI/GamePadGuide", parent);
            GamePadGuideView icon = view.GetComponent<GamePadGuideView>();
            icon.SetButtonImage(btnNo, ignoreLayout);
            icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2f, 6f);
        }


        /// <summary>
        /// Decides whether a pad press may act on a control by raycasting the UI at the control's
        /// centre. The topmost hit must be the control or one of its descendants, so a control
        /// covered by other UI does not respond. A point with no hits returns false, and a null
        /// control counts as clickable.
        /// </summary>
        private static bool IsButtonClickable(Selectable btn)
        {
            if (btn == null)
            {
                return true;
            }
            var rt = btn.gameObject.GetComponent<RectTransform>();
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that
            // order, so worldH is negative and subtracting half of it moves up to the centre.
            // Example: corners[0] at (0,0) and corners[2] at (100,40) give worldW 100, worldH -40
            // and pos (50,20).
            var worldW = corners[2].x - corners[0].x;
            var worldH = corners[0].y - corners[2].y;

            var pos = new Vector2( corners[0].x  + worldW * 0.5f, corners[0].y - worldH * 0.5f);
            var screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);

            var eventSystem = EventSystem.current; 
            var ped = new PointerEventData(EventSystem.current);
            ped.position = screenPos;
            var raycastResults = new List<RaycastResult>();
            eventSystem.RaycastAll(ped, raycastResults);

            if (raycastResults.Count == 0)
            {
                return false;
            }

            // RaycastAll sorts hits front to back, so the first hit is the object drawn on top.
            var hitGo = raycastResults.First().gameObject;
            if (hitGo == btn.gameObject)
            {
                return true;
            }
            else
            {
                return btn.GetComponentsInChildren<Transform>().Any(x => x.gameObject == hitGo);
            }
        }
    }
}
