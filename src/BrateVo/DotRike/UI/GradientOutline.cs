/*
 * Draws an outline behind a UI graphic by copying its whole triangle stream many times at offsets
 * spread over one or more ellipses, then appending the untouched source triangles last. ModifyMesh
 * reads the stream into pooled lists, measures its bounds with Range and hands both to the static
 * CreateGradientOutline, which GraphicEffect also calls. Each ring calls ApplyShadow once per
 * sample point, and ApplyShadow shifts a copy and may recolor it. The property setters clamp their
 * input and mark the graphic's vertices dirty so the mesh is rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    [AddComponentMenu("UI/Effects/GradientOutline")]
    public class GradientOutline : BaseMeshEffect
    {
        /// <summary>
        /// When set, outline copies are tinted by a blend of _color1 and _color2 across the
        /// graphic's bounds, with _direction choosing the axis.
        /// </summary>
        [SerializeField]
        private bool _useGradientColor;
        public enum Direction
        {
            Vertical,
            Horizontal
        }

        [SerializeField]
        private Direction _direction;

        [SerializeField]
        private Color _effectColor = new Color(1, 1, 1, 1);

        [SerializeField]
        private Vector2 _effectDistance = new Vector2(2, -2);

        /// <summary>
        /// Number of concentric rings of copies; ring c sits at c/_circleCount of _effectDistance.
        /// </summary>
        [SerializeField]
        private int _circleCount = 1;

        [SerializeField]
        private int _firstSample = 4;

        [SerializeField]
        private int _sampleIncrement = 2;

        [SerializeField]
        private bool _useGraphicAlpha = true;

        [SerializeField]
        private Color _color1 = Color.white;

        [SerializeField]
        private Color _color2 = Color.white;

        /// <summary>
        /// The setter keeps at least one ring, but ModifyMesh reads the field directly, so a value
        /// stored straight into the field is used as it stands.
        /// </summary>
        public int circleCount
        {
            get { return _circleCount; }
            set
            {
                _circleCount = Mathf.Max(value, 1);
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public int firstSample
        {
            get { return _firstSample; }
            set
            {
                _firstSample = Mathf.Max(value, 2);
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public int sampleIncrement
        {
            get { return _sampleIncrement; }
            set
            {
                _sampleIncrement = Mathf.Max(value, 1);
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public Color effectColor
        {
            get { return _effectColor; }
            set
            {
                _effectColor = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public Vector2 effectDistance
        {
            get { return _effectDistance; }
            set
            {
                // Each axis is clamped to ±600, so (900, -50) is stored as (600, -50).
                if (value.x > 600) value.x = 600;
                if (value.x < -600) value.x = -600;

                if (value.y > 600) value.y = 600;
                if (value.y < -600) value.y = -600;

                // An unchanged value returns before dirtying, so repeated assignments cause no
                // rebuild.
                if (_effectDistance == value)
                    return;

                _effectDistance = value;

                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public bool useGraphicAlpha
        {
            get { return _useGraphicAlpha; }
            set
            {
                _useGraphicAlpha = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        /// <summary>
        /// Appends one shifted copy of every vertex to newVerts in source order, so each group of
        /// three still forms a triangle.
        /// </summary>
        private static void ApplyShadow(
            List<UIVertex> verts, List<UIVertex> newVerts
            , Color32 color, float x, float y
            , Range range, bool useGradientColor, bool useGraphicAlpha
            , Direction direction, Color32 color1, Color32 color2)
        {
            // With neither option on, copies keep the source vertex colors and color is ignored;
            // only the position moves.
            var isCandicate = useGradientColor || useGraphicAlpha;

            var count = verts.Count;
            for (var i = 0; i < count; i++)
            {
                var vert = verts[i];
                var vertPos = vert.position;
                vertPos.x += x;
                vertPos.y += y;
                vert.position = vertPos;

                if (isCandicate)
                {
                    var newColor = color;
                    if (useGradientColor)
                    {
                        switch (direction)
                        {
                            case Direction.Vertical:
                                // The rate is taken at the shifted position against the unshifted
                                // bounds, so it can leave 0..1, and Color.Lerp clamps it. Vertical
                                // gives color2 at the bottom edge and color1 at the top,
                                // multiplied component-wise into the effect color.
                                var t1 = Color.Lerp(color2, color1, range.GetHeightRate(vert.position.y));
                                newColor = (Color)color * t1;
                                break;

                            case Direction.Horizontal:
                                // Horizontal runs from color1 at the left edge to color2 at the
                                // right.
                                var t2 = Color.Lerp(color1, color2, range.GetWidthRate(vert.position.x));
                                newColor = (Color)color * t2;
                                break;
                        }
                    }

                    if (useGraphicAlpha)
                    {
                        // Integer math: effect alpha 200 on a vertex with alpha 128 gives
                        // 200*128/255 = 100.
                        newColor.a = (byte)(newColor.a * vert.color.a / 255);
                    }
                    vert.color = newColor;
                }

                newVerts.Add(vert);
            }
        }

        /// <summary>
        /// Wraps the mesh in a VertexHelper, runs the stream path below and writes the result back.
        /// </summary>
        public override void ModifyMesh(Mesh mesh)
        {
            if (!this.IsActive())
            {
                return;
            }

            using (var vh = new VertexHelper(mesh))
            {
                this.ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.IsActive())
            {
                return;
            }

            var verts = UIVertexListPool.Get();
            vh.GetUIVertexStream(verts);

            if (verts == null || verts.Count == 0)
            {
                return;
            }

            var range = new Range(verts);

            var newVerts = UIVertexListPool.Get();

            // Outline処理
            CreateGradientOutline(verts, newVerts, range, _firstSample, _circleCount, _sampleIncrement, effectDistance, effectColor, _useGradientColor, _useGraphicAlpha, _direction, _color1, _color2);

            // もとの頂点も追加
            newVerts.AddRange(verts);

            UIVertexListPool.Release(verts);

            // The helper is refilled as a flat triangle list with the copies first, so the source
            // triangles added last draw over them.
            vh.Clear();
            vh.AddUIVertexTriangleStream(newVerts);
            UIVertexListPool.Release(newVerts);
        }

        /// <summary>
        /// Ring c uses c/circleCount of effectDistance per axis and sampleCount points
        /// 2π/sampleCount apart, with odd rings turned by half a step. The defaults (1 ring, 4
        /// samples, distance (2,-2)) put points at 45°, 135°, 225° and 315°, offsets of about
        /// (±1.41, ±1.41). A circleCount below 1 runs no rings.
        /// </summary>
        public static void CreateGradientOutline(List<UIVertex> verts, List<UIVertex> newVerts
            , Range range, int firstSample, int circleCount, int sampleIncrement
            , Vector2 effectDistance, Color32 effectColor
            , bool useGradientColor, bool useGraphicAlpha
            , Direction direction, Color32 color1, Color32 color2)
        {
            var sampleCount = firstSample;
            var cutX = effectDistance.x / circleCount;
            var cutY = effectDistance.y / circleCount;

            var vertsCount = verts.Count;
            // Sizing the list once avoids repeated growth.
            var maxCapacity = CalculateMaxCapacity(vertsCount, firstSample, circleCount, sampleIncrement);

            if (newVerts.Capacity < maxCapacity)
            {
                newVerts.Capacity = maxCapacity;
            }

            for (int c = 1; c <= circleCount; ++c)
            {
                var x = cutX * c;
                var y = cutY * c;
                var cs = Mathf.PI * 2.0f / sampleCount;
                var offset = (c % 2) * cs * 0.5f;
                for (int s = 0; s < sampleCount; ++s)
                {
                    // Cosine scales the x offset and sine the y offset, so the points lie on an
                    // ellipse.
                    ApplyShadow(verts, newVerts, effectColor, (x * Mathf.Cos(offset)), (y * Mathf.Sin(offset)), range, useGradientColor, useGraphicAlpha, direction, color1, color2);
                    offset += cs;
                }
                sampleCount += sampleIncrement;
            }
        }

        /// <summary>
        /// Source vertices plus one full copy per sample on every ring: 2 rings from 4 samples with
        /// increment 2 give n + 4n + 6n = 11n.
        /// </summary>
        private static int CalculateMaxCapacity(int original, int firstSample, int circleCount, int sampleIncrement)
        {
            var result = original;
            var sampleCount = firstSample;
            for (int i = 0; i < circleCount; i++)
            {
                result += original * sampleCount;
                sampleCount += sampleIncrement;
            }

            return result;
        }
    }
}
