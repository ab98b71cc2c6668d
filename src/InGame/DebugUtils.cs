/*
 * Draws debug lines and rectangle outlines in the z = 0 plane, creating a LineRenderer object from
 * a loaded prefab for each segment.
 */
using UnityEngine;

namespace InGame
{
    public static class DebugUtils
    {
        public static void DrawLine(Vector3 begin, Vector3 end)
        {
            begin.z = end.z = 0;

            var go = AssetBundleAssetLoader.Load<GameObject>(BundlePath.GetDebugLine());

            var go2 = GameObject.Instantiate(go);
            var lineRenderer = go2.GetComponent<LineRenderer>();
            lineRenderer.sortingLayerName = "Front Base";
            lineRenderer.positionCount = 2;
            lineRenderer.SetPosition(0, begin);
            lineRenderer.SetPosition(1, end);
        }

        public static void DrawLine(float x1, float y1, float x2, float y2)
        {
            DrawLine(new Vector3(x1, y1), new Vector3(x2, y2));
        }

        /// <summary>
        /// The corners run from (x, y) to (x + width, y + height), so Rect(1, 2, 3, 4) draws edges
        /// between (1, 2), (4, 2), (1, 6) and (4, 6).
        /// </summary>
        public static void DrawRect(Rect rect)
        {
            var xMin = rect.x;
            var yMax = rect.y;
            var xMax = rect.width;
            var yMin = rect.height;
            DrawLine(xMin, yMax, xMin + xMax, yMax);
            DrawLine(xMin, yMax, xMin, yMax + yMin);
            DrawLine(xMin + xMax, yMax, xMin + xMax, yMax + yMin);
            DrawLine(xMin, yMax + yMin, xMin + xMax, yMax + yMin);
        }
    }
}
