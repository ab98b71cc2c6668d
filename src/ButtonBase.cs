/*
 * Extends Unity's Button with a pressed state that merges pointer holds with a mapped gamepad
 * button, optional tutorial guidance attached as a child view, and a color transition that tints
 * every Graphic under the button instead of only the target graphic. Pointer callbacks maintain
 * _pressed and _inPointer. DoStateTransition runs the base transition, then tweens the other
 * graphics and fires the matching animator trigger. DefaultColors and RestButtonColor supply a
 * shared default color setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine.EventSystems;
using InGame;
using BrateVo.DotRike.Common.Tutorial;

/// <summary>
/// ボタン共通処理.
/// 状態の取得や押下中の状態の取得.
/// </summary>
public class ButtonBase : Button
{
    /// <summary>
    /// Null means no gamepad button is mapped, so GamepadPressed is then always false.
    /// </summary>
    public GamePadController.Button? ButtonNo;

    private bool _pressed = false;
    private bool _inPointer = false;
    private TutorialNavigationView _tutorialNavigationView;

    public bool GamepadPressed
    {
        get { return ButtonNo != null && GamePadController.ButtonPressed((GamePadController.Button)ButtonNo, this); }
    }

    public bool Pressed
    {
        // True while held by either pointer or gamepad, so callers need not check both.
        get { return _pressed || GamepadPressed; }
    }

    public bool InPointer
    {
        get { return _inPointer; }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        _pressed = true;
        _inPointer = true;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        // Releasing clears both flags, even if the pointer is still over the button, until the
        // next enter.
        _pressed = false;
        _inPointer = false;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        _inPointer = true;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        _inPointer = false;
    }

    public void SetNavigation(TutorialNavigationView.NavigationType type, bool isLeftHanded = false, string message = null)
    {
        // Unity's overloaded == makes this true for a destroyed button, so a late call on one does
        // nothing.
        if (this == null)
        {
            return;
        }

        // The navigation view is created once and reused by later calls until CancelNavigation
        // destroys it.
        if (_tutorialNavigationView == null)
        {
            var viewObject = UnityUtils.CreateUIView(BundlePath.GetTutorialNavigationPrefabPath(), gameObject);
            _tutorialNavigationView = viewObject.GetComponent<TutorialNavigationView>();
            // Sibling index 1 places the view right after the first child, so it draws above that
            // child and below later ones.
            viewObject.transform.SetSiblingIndex(1);
        }

        _tutorialNavigationView.StartNavigation(gameObject, type, message);
        SetNavigationLayout(isLeftHanded);
    }

    public void SetNavigationLayout(bool isLeftHanded)
    {
        if (_tutorialNavigationView != null)
        {
            _tutorialNavigationView.SetGuideBalloonLayout(isLeftHanded);
        }
    }

    public void CancelNavigation()
    {
        if (_tutorialNavigationView != null)
        {
            // Clearing the reference lets the next SetNavigation create a fresh view.
            Destroy(_tutorialNavigationView.gameObject);
            _tutorialNavigationView = null;
        }
    }

    /// <summary>
    /// ボタンカラー変更機能だよ
    /// </summary>
    private List<Graphic> Graphics
    {
        get
        {
            if (_graphics == null)
            {
                // Children are gathered once, inactive ones included; graphics added later are not
                // picked up, since UpdateGraphics runs only while the list is null.
                UpdateGraphics();
            }

            return _graphics;
        }
    }

    private void UpdateGraphics()
    {
        _graphics = new List<Graphic>();
        GetComponentsInChildren<Graphic>(true, _graphics);
    }

    private List<Graphic> _graphics;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        // The base call handles the target graphic; the code below covers the remaining graphics.
        base.DoStateTransition(state, instant);

        Color tintColor;
        string triggername;

        switch (state)
        {
            case Selectable.SelectionState.Normal:
                tintColor = colors.normalColor;
                triggername = animationTriggers.normalTrigger;
                break;
            case Selectable.SelectionState.Highlighted:
                tintColor = colors.highlightedColor;
                triggername = animationTriggers.highlightedTrigger;
                break;
            case Selectable.SelectionState.Pressed:
                tintColor = colors.pressedColor;
                triggername = animationTriggers.pressedTrigger;
                break;
            case Selectable.SelectionState.Disabled:
                tintColor = colors.disabledColor;
                triggername = animationTriggers.disabledTrigger;
                break;
            default:
                // Any other state falls back to black and an empty trigger, which TriggerAnimation
                // ignores.
                tintColor = Color.black;
                triggername = string.Empty;
                break;
        }

        // Tweens are skipped on inactive objects.
        if (gameObject.activeInHierarchy)
        {
            // Only ColorTint is extended; other transitions get only the base behavior, and the
            // animator trigger here also fires only in ColorTint mode.
            switch (transition)
            {
                case Transition.ColorTint:
                    // The multiplier scales the tint; e.g. a highlighted color of (0.5, 0.5, 0.5)
                    // with multiplier 2 targets (1, 1, 1).
                    StartColorTween(tintColor * colors.colorMultiplier, instant);
                    if (animator != null)
                    {
                        TriggerAnimation(triggername);
                    }
                    break;
            }
        }
    }

    //基本的にButtonあたりを愚直にコピってる
    private void StartColorTween(Color targetColor, bool instant)
    {
        if (Graphics.Any())
        {
            foreach (var graphic in Graphics)
            {
                // The target graphic is skipped because the base transition already tweens it.
                if (graphic != targetGraphic)
                {
                    StartColorTweenInternal(graphic, targetColor, instant);
                }
            }
        }
    }

    private void StartColorTweenInternal(Graphic graphic, Color targetColor, bool instant)
    {
        if (graphic == null)
        {
            return;
        }

        var alpha = graphic.canvasRenderer.GetAlpha();
        // The graphic's current alpha scales the target, so a half-faded graphic stays half-faded;
        // e.g. alpha 0.5 with a target alpha of 1 gives 0.5.
        targetColor.a *= alpha;

        // Instant transitions use a zero duration; the two true arguments make the fade ignore
        // time scale and include alpha.
        graphic.CrossFadeColor(targetColor, instant ? 0f : this.colors.fadeDuration, true, true);
    }

    private void TriggerAnimation(string triggername)
    {
        if (animator == null
                || !animator.enabled
                || !animator.isActiveAndEnabled
                || animator.runtimeAnimatorController == null
                || string.IsNullOrEmpty(triggername))
        {
            return;
        }

        // All four triggers are reset first so an earlier trigger that has not yet been consumed
        // cannot fire after the new one.
        animator.ResetTrigger(this.animationTriggers.normalTrigger);
        animator.ResetTrigger(this.animationTriggers.pressedTrigger);
        animator.ResetTrigger(this.animationTriggers.highlightedTrigger);
        animator.ResetTrigger(this.animationTriggers.disabledTrigger);
        animator.SetTrigger(triggername);
    }

    /// <summary>
    /// ColorBlock is a struct, so each assignment copies these values, and changing one button's
    /// colors leaves this default unchanged.
    /// </summary>
    public static ColorBlock DefaultColors = new ColorBlock()
    {
        normalColor = Color.white,
        highlightedColor = Color.white,
        pressedColor = new Color(0.7f, 0.7f, 0.7f),
        disabledColor = new Color(0.5f, 0.5f, 0.5f),
        colorMultiplier = 1f,
        fadeDuration = 0.1f,
    };

    [ContextMenu("Reset Color")]
    public void RestButtonColor()
    {
        // Forces ColorTint so the overridden DoStateTransition uses these colors; the method is
        // reachable from the component's context menu in the editor.
        transition = Transition.ColorTint;
        colors = DefaultColors;
    }
}
