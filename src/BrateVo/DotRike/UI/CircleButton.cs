/*
 * Limits a button's hit area to a circle: a raycast counts only when the pointer lies within
 * _distance of the rectangle's center, and a _distance of 0 turns the check off.
 */
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    using UnityEngine;

    public class CircleButton : ButtonBase, ICanvasRaycastFilter
    {
        [SerializeField]
        private float _distance;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (_distance == 0f)
            {
                return true;
            }

            Vector2 position;
			position = new Vector2();
            var r = GetComponent<RectTransform>();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(r, sp, eventCamera, out position);
            // Subtracting the rect center makes the test independent of the pivot; e.g. a pointer
            // 30 right and 40 up from center is 50 away and passes for _distance 50.
            position -= r.rect.center;

            return position.magnitude <= _distance;
        }
    }
}
