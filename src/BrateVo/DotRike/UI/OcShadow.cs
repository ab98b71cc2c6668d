// 文字つき画像のOutLine用に複数回影を発生する仕様にする
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// One drop shadow: a single copy of the mesh at EffectDistance, always recolored with
    /// EffectColor and drawn under the source. This namespace's Outline derives from it and reuses
    /// ApplyShadow.
    /// </summary>
    [AddComponentMenu("UI/Effects/OcShadow")]
    public class Shadow : BaseMeshEffect
    {
        /// <summary>
        /// Largest offset per axis accepted by the EffectDistance setter.
        /// </summary>
        private const float kMaxEffectDistance = 600;

        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        public Color EffectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public Vector2 EffectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                // Clamping happens before the comparison, so a value that clamps to the current
                // one causes no rebuild.
                value.x = Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance);
                value.y = Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance);
                if (m_EffectDistance == value)
                    return;

                m_EffectDistance = value;

                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public bool UseGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        /// <summary>
        /// Appends without clearing, so repeated calls stack copies in newVerts in call order.
        /// </summary>
        public static void ApplyShadow(System.Collections.Generic.IList<UIVertex> verts, List<UIVertex> newVerts, Color32 color, float x, float y, bool useGraphicAlpha)
        {
            var count = verts.Count;
            for (var i = 0; i < count; i++)
            {
                var vert = verts[i];
                var vertPos = vert.position;
                vertPos.x += x;
                vertPos.y += y;
                vert.position = vertPos;

                // Unlike GradientOutline.ApplyShadow, the effect color replaces the vertex color
                // in every case.
                var newColor = color;
                if (useGraphicAlpha)
                {
                    // Shadow alpha 128 on a vertex with alpha 51 gives 128*51/255 = 25.
                    newColor.a = (byte)(newColor.a * vert.color.a / 255);
                }

                vert.color = newColor;

                newVerts.Add(vert);
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.IsActive())
                return;

            var verts = UIVertexListPool.Get();
            vh.GetUIVertexStream(verts);

            // One copy plus the source.
            var neededCpacity = verts.Count * 2;
            var newVerts = UIVertexListPool.Get();

            if (newVerts.Capacity < neededCpacity)
                newVerts.Capacity = neededCpacity;

            ApplyShadow(verts, newVerts, EffectColor, EffectDistance.x, EffectDistance.y, m_UseGraphicAlpha);

            // ここで元の頂点も一緒に追加してあげる
            newVerts.AddRange(verts);

            // Copies come first and the source last, so the source draws over its shadow.
            vh.Clear();
            vh.AddUIVertexTriangleStream(newVerts);

            UIVertexListPool.Release(verts);
            UIVertexListPool.Release(newVerts);
        }
    }
}
