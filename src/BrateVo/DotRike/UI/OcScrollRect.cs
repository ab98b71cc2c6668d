/*
 * ScrollRect that keeps inertial scrolling going when the base update drops an axis to zero,
 * clamps the normalized position into 0..1 once movement stops, and turns each scroll axis on or
 * off to follow its scrollbar's active state. It also publishes every drag start through
 * BeginDrag. All of this runs from LateUpdate, which calls UpdateMovementType last.
 */
using System;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    public class OcScrollRect : ScrollRect
    {
        private Subject<Null> _beginDrag = new Subject<Null>();

        protected override void Awake()
        {
            base.Awake();
            // Scroll-wheel sensitivity is overwritten here on every Awake, replacing the inspector
            // value.
            this.scrollSensitivity = 80;
        }

        // 改変箇所：base.LateUpdate()より前にvelocityを退避して
        // スクロールの移動方向を書き換えても移動速度を保持するようにした。
        protected override void LateUpdate()
        {
            // Captured before base.LateUpdate changes it, so the earlier speed can be restored.
            var velocity = this.velocity;
            base.LateUpdate();

            // In these cases the method ends here, so UpdateMovementType does not run either.
            if (movementType == MovementType.Unrestricted || !inertia)
                return;

            var deltaTime = Time.unscaledDeltaTime;
            var vDiff = velocity;
            // Decays the saved speed by one frame: with rate 0.135 and 1/60 s, 500 becomes about
            // 484.
            if (vertical)
                vDiff[1] = velocity[1] * Mathf.Pow(decelerationRate, deltaTime);
            if (horizontal)
                vDiff[0] = velocity[0] * Mathf.Pow(decelerationRate, deltaTime);
            // If the base zeroed an active axis while its decayed saved speed is still above 1,
            // both axes take the decayed values and scrolling continues.
            if (vertical && this.velocity[1] == 0f && Math.Abs(vDiff[1]) > 1f || horizontal && this.velocity[0] == 0f && Math.Abs(vDiff[0]) > 1f)
                this.velocity = vDiff;

            // Once a moving axis has stopped, overshoot is snapped back: -0.05 becomes 0 and 1.2
            // becomes 1.
            if (vertical && velocity[1] != 0f)
            {
                var value = this.verticalNormalizedPosition;
                if (this.velocity[1] == 0f)
                {
                    if (value < 0f)
                        this.verticalNormalizedPosition = 0f;
                    else if (value > 1f)
                        this.verticalNormalizedPosition = 1f;
                }
            }
            if (horizontal && velocity[0] != 0f)
            {
                var value = this.horizontalNormalizedPosition;
                if (this.velocity[0] == 0f)
                {
                    if (value < 0f)
                        this.horizontalNormalizedPosition = 0f;
                    else if (value > 1f)
                        this.horizontalNormalizedPosition = 1f;
                }
            }

            UpdateMovementType();
        }

        // 事前にscrollbarの表示状態に合わせて動作を選択する

        private void UpdateMovementType()
        {
            // Skipped for Permanent visibility; otherwise the axis follows the scrollbar's active
            // state, and a disabled horizontal axis snaps to 0 for LeftToRight, else 1.
            if (horizontalScrollbar != null && horizontalScrollbarVisibility != ScrollbarVisibility.Permanent && horizontal != horizontalScrollbar.gameObject.activeSelf)
            {
                horizontal = horizontalScrollbar.gameObject.activeSelf;
                var position = horizontalScrollbar.direction == Scrollbar.Direction.LeftToRight ? 0 : 1;
                if (!horizontal && horizontalNormalizedPosition != position)
                    horizontalNormalizedPosition = position;
            }
            // A disabled vertical axis snaps to 1 for BottomToTop, else 0.
            if (verticalScrollbar != null && verticalScrollbarVisibility != ScrollbarVisibility.Permanent && vertical != verticalScrollbar.gameObject.activeSelf)
            {
                vertical = verticalScrollbar.gameObject.activeSelf;
                var position = verticalScrollbar.direction == Scrollbar.Direction.BottomToTop ? 1 : 0;
                if (!vertical && verticalNormalizedPosition != position)
                    verticalNormalizedPosition = position;
            }
        }

        public IObservable<Null> BeginDrag
        {
            get { return _beginDrag; }
        }

        /// <summary>
        /// Publishes after the base handler, on every call, whether or not the base starts a drag.
        /// </summary>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            _beginDrag.OnNext(null);
        }
    }
}
