/*
 * Keeps a UI panel at a fixed width-to-height ratio by setting its RectTransform anchors as
 * fractions of the screen, which letterboxes or pillarboxes it. Awake caches the RectTransform and
 * applies the ratio once. Update then reads the screen size each frame and recomputes only when it
 * differs from the size last applied.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Scripts.Platforms {
    internal class KeepAspectRatio : MonoBehaviour {
        [SerializeField]
        private float _width;
        [SerializeField]
        private float _height;
        private RectTransform _panel;
        private Vector2 _lastScreenSize;
        private float AspectRatio {
            get { return _width / _height; }
        }
        private void Awake() {
            _panel = gameObject.GetComponent<RectTransform>();
            Apply(GetScreenSize());
        }
        private void Update() {
            var screenSize = GetScreenSize();
            if (_lastScreenSize != screenSize) {
                Apply(screenSize);
            }
        }
        private void Apply(Vector2 screenSize) {
            _lastScreenSize = screenSize;
            var screenAspectRatio = screenSize.x / screenSize.y;
            Vector2 anchorMin;
            Vector2 anchorMax;
            // A negative diff means the screen is narrower than the target ratio, so the panel
            // spans the full width and is shortened; otherwise it spans the full height. Example:
            // a 16:9 target (about 1.78) on a 1000x1000 screen gives a negative diff, width 1000,
            // height 562.5 and offsetY 218.75, so the y anchors run from about 0.219 to 0.781.
            var diff = screenAspectRatio - AspectRatio;
            // Within 0.01 of the target ratio the panel simply fills the whole screen.
            if (Mathf.Abs(diff) < 0.01f) {
                anchorMin = Vector2.zero;
                anchorMax = Vector2.one;
            }
            else {
                float width, height;
                if (diff < 0f) {
                    width = screenSize.x;
                    height = width / AspectRatio;
                }
                else {
                    height = screenSize.y;
                    width = height * AspectRatio;
                }
                var offsetX = (screenSize.x - width) / 2f;
                var offsetY = (screenSize.y - height) / 2f;
                // Anchors are normalized to 0..1, so the pixel offsets are divided by the screen
                // size. The same offset is trimmed from both sides, which keeps the panel centred.
                anchorMin = new Vector2(offsetX / screenSize.x, offsetY / screenSize.y);
                anchorMax = new Vector2((screenSize.x - offsetX) / screenSize.x, (screenSize.y - offsetY) / screenSize.y);
            }
            _panel.anchorMin = anchorMin;
            _panel.anchorMax = anchorMax;
        }
        private static Vector2 GetScreenSize() {
            return new Vector2(Screen.width, Screen.height);
        }
    }
}
