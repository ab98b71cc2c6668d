/*
 * Keeps the status icons shown on a character. Each added status type becomes a StatusDatum, and a
 * prefab is instantiated under the parent object when the status has an icon path. After any add,
 * remove or activation, all icons are shown again. If more than one icon has an object,
 * IconSwitchingAnimation then cycles them on a one-second timer so that one is visible at a time.
 * Deactivate and Dispose stop the timer, and Deactivate also hides the icons.
 */
using System.Collections.Generic;
using System.Linq;
using WelneLio.Timer;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    public class CharacterStatusView : System.IDisposable
    {
        public CharacterStatusView(GameObject parent)
        {
            _parent = parent;
        }

        public void Dispose()
        {
            // Only the timer is stopped. Icon objects created under the parent are not destroyed
            // here.
            _iconSwitchingAnimation.Stop();
        }

        public void Activate()
        {
            ResetIconSwitchingAnimation();
        }

        public void Deactivate()
        {
            _iconSwitchingAnimation.Stop();
            // Hide only deactivates each icon's SpriteStudio root, while Show later reactivates
            // both objects.
            foreach (StatusDatum status in _statusList) {
                status.Hide();
            }
        }

        /// <summary>
        /// Re-set icon switching animation.
        /// It should be called after adding and removing icon.
        /// </summary>
        private void ResetIconSwitchingAnimation()
        {
            // Show all icons.
            foreach (StatusDatum status in _statusList) {
                // Icons are shown first. With zero or one icon object no timer starts, so they
                // remain visible.
                status.Show();
            }

            // Start icon switching animation if needed.
            _iconSwitchingAnimation.StartIf(_statusList);
        }

        /// <summary>
        /// A status without an icon path has a null GameObject and SSRoot. Show and Hide skip it,
        /// but it still counts for Contains.
        /// </summary>
        struct StatusDatum
        {
            public StatusDatum(StatusType statusType, GameObject gameObject, Script_SpriteStudio_Root root)
            {
                StatusType = statusType;
                GameObject = gameObject;
                SSRoot = root;
            }
            public StatusType StatusType { get; private set; }
            public GameObject GameObject { get; private set; }
            public Script_SpriteStudio_Root SSRoot { get; private set; }

            /// <summary>
            /// Show this icon.
            /// </summary>
            public void Show()
            {
                if (GameObject != null) {
                    GameObject.SetActive(true);
                    SSRoot.gameObject.SetActive(true);
                }
            }

            /// <summary>
            /// Hide this icon.
            /// </summary>
            public void Hide()
            {
                if (GameObject != null) {
                    // The icon's own GameObject stays active. Only its SpriteStudio root is turned
                    // off.
                    SSRoot.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Owns at most one running switching timer, whose handle is disposed by Stop.
        /// </summary>
        class IconSwitchingAnimation
        {
            private System.IDisposable _disposable = null;

            /// <summary>
            /// Starts icon switching animation.
            /// </summary>
            public void StartIf(List<StatusDatum> statusList)
            {
                // Disposing any earlier timer first means a restart replaces it rather than
                // running two.
                Stop();

                // オブジェクトを持つステータスのみを抽出する。持たない場合ステータスは変更しなくてよい。
                var icons = statusList.Where(e => e.GameObject != null).ToArray();
                // With zero or one icon object there is nothing to alternate.
                if (icons.Length <= 1)
                    return;

                // p starts at the last index. With 3 icons the ticks show icon 2, then 0, 1, 2, 0,
                // and so on.
                int p = icons.Length - 1;
                const int AddInterval = 1;

                _disposable = IntervalUpdater.Start(
                    () => {
                        // Display an icon in the position of p, and hide others.
                        for (int i = 0; i < icons.Length; ++i) {
                            // Only the icon at p stays active. Every other icon object is
                            // deactivated for this tick.
                            icons[i].GameObject.SetActive(i == p);
                            if (i == p) {
                                // The shown icon's animation is played again each time it becomes
                                // visible.
                                icons[i].SSRoot.AnimationPlay(-1, -1, -1, 0, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
                            }
                        }

                        // Increment p. If necesssary, wrap it.
                        p += AddInterval;
                        // Wraps back to the first icon after the last one.
                        if (p == icons.Length) {
                            p = 0;
                        }
                    },
                    System.TimeSpan.FromSeconds(1), ErrorHandlingMethod.StopTimer, true);   // 1秒ごとに切り替え
            }

            /// <summary>
            /// Stops icon switching animation.
            /// </summary>
            public void Stop()
            {
                if (_disposable != null) {
                    _disposable.Dispose();
                    _disposable = null;
                }
            }
        }

        #region private fields

        /// <summary>
        /// Parent under which every icon prefab is instantiated.
        /// </summary>
        private GameObject _parent;
        private IconSwitchingAnimation _iconSwitchingAnimation = new IconSwitchingAnimation();
        /// <summary>
        /// Kept in insertion order, with at most one entry per status type (checked in Add).
        /// Switching follows this order.
        /// </summary>
        private List<StatusDatum> _statusList = new List<StatusDatum>();

        #endregion

        #region manage status

        /// <summary>
        /// Returns whether this contains statusType.
        /// </summary>
        private bool Contains(StatusType statusType)
        {
            return _statusList.Exists(e => e.StatusType == statusType);
        }

        /// <summary>
        /// Adds statusType.
        /// </summary>
        public void Add(StatusType statusType)
        {
            // Adding a status type that is already present is asserted against.
            Assert.IsFalse(Contains(statusType));
            _statusList.Add(CreateStatus(statusType));

            ResetIconSwitchingAnimation();
        }

        /// <summary>
        /// Removes statusType.
        /// </summary>
        public void Remove(StatusType statusType)
        {
            Assert.IsTrue(Contains(statusType));

            // The running timer holds its own array that still contains the icon about to be
            // destroyed, so it is stopped first.
            _iconSwitchingAnimation.Stop();

            // Only the first entry with a matching type is removed. An entry with no object is
            // removed without destroying anything.
            for (int i = 0; i < _statusList.Count; ++i) {
                if (_statusList[i].StatusType == statusType) {
                    if (_statusList[i].GameObject != null) {
                        GameObject.Destroy(_statusList[i].GameObject);
                    }

                    _statusList.RemoveAt(i);

                    break;
                }
            }

            ResetIconSwitchingAnimation();
        }

        /// <summary>
        /// Removes all statuses.
        /// </summary>
        public void Clear()
        {
            _iconSwitchingAnimation.Stop();
            // Copied to an array because Remove changes _statusList during the loop.
            var v = _statusList.ToArray();
            foreach (var e in v) {
                Remove(e.StatusType);
            }

            // With the list now empty, this reset starts no timer.
            ResetIconSwitchingAnimation();
        }

        /// <summary>
        /// Creates an instance of StataDatum.
        /// </summary>
        /// <remarks>The instance is not added to _statusList.</remarks>
        private StatusDatum CreateStatus(StatusType statusType)
        {
            string path = BundlePath.GetStatusIcon(statusType);
            if (path == null) {
                // No icon path: the status is recorded without any object.
                return new StatusDatum(statusType, null, null);
            }

            GameObject gameObject = UnityUtils.Create(path, _parent);
            // Placed 2 units below the parent's origin in local space, at unit scale.
            gameObject.transform.localPosition = new Vector3(0, -2, 0);
            gameObject.transform.localScale = Vector3.one;

            var root = Library_SpriteStudio.Utility.Parts.RootGetChild(gameObject);
            return new StatusDatum(statusType, gameObject, root);
        }

        #endregion
    }
}
