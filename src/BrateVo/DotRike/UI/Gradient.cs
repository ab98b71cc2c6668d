/*
 * Tints a UI Graphic's mesh with a two-color gradient, multiplying each vertex color by a color
 * interpolated from the vertex's position, with no custom material or shader. ModifyMesh reads the
 * vertex stream into a pooled list, CreateGradient tints it, and the list is written back as
 * triangles. CreateGradient is public and static, so other effects can tint vertices in place or
 * append tinted copies to another list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// シェーダ使わず、マテリアル使わず気軽にグラデーションできるUIコンポーネント。
    /// 
    /// Imageあたりにくっつけて使います。
    /// </summary>
    [AddComponentMenu("UI/Effects/Gradient")]
    [RequireComponent(typeof(Graphic))]
    public class Gradient : BaseMeshEffect
    {
        public enum Direction
        {
            Vertical,
            Horizontal
        }

        [SerializeField]
        Direction _direction = Direction.Vertical;

        [SerializeField]
        Color _color1 = Color.white;

        [SerializeField]
        Color _color2 = Color.white;

        /// <summary>
        /// Only stores the values; they apply the next time the mesh is modified.
        /// </summary>
        public void SetGradation(Color color1, Color color2, Direction direction = Direction.Vertical)
        {
            _color1 = color1;
            _color2 = color2;
            _direction = direction;
        }

        public override void ModifyMesh(Mesh mesh)
        {
            if (!this.IsActive())
            {
                return;
            }

            // The Mesh overload wraps the mesh in a VertexHelper, reuses the VertexHelper path and
            // writes the result back with FillMesh.
            using (var vh = new VertexHelper(mesh))
            {
                ModifyMesh(vh);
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

            // The Range is built from the full vertex list, and its height and width rates place
            // each vertex along the gradient.
            var ranges = new Range(verts);

            CreateGradient(verts, null, ranges, _direction, _color1, _color2);

            // GetUIVertexStream yields a triangle list, so after clearing it is written back with
            // AddUIVertexTriangleStream.
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
            UIVertexListPool.Release(verts);
        }

        /// <summary>
        /// 他でも使えるように汎用関数化.
        /// </summary>
        public static void CreateGradient(List<UIVertex> verts, List<UIVertex> newVerts, Range range, Direction direction, Color32 color1, Color32 color2)
        {
            int vCount = verts.Count;
            if (newVerts != null)
            {
                // Capacity grows to the final count in one step so the appends below do not
                // reallocate repeatedly.
                int newCount = newVerts.Count + vCount;
                if (newVerts.Capacity < newCount)
                {
                    newVerts.Capacity = newCount;
                }
            }

            for (int i = 0; i < vCount; ++i)
            {
                var vt = verts[i];
                switch (direction)
                {
                    case Direction.Vertical:
                        {
                            // Vertical goes from color2 at rate 0 to color1 at rate 1, the reverse
                            // of the horizontal order; e.g. rate 0.25 gives 75% color2 and 25%
                            // color1.
                            Color tmp = Color.Lerp(color2, color1, range.GetHeightRate(vt.position.y));
                            // The blend multiplies the existing color, so a white vertex takes the
                            // gradient color exactly and an already tinted one is darkened
                            // further.
                            vt.color *= tmp;
                        }
                        break;

                    case Direction.Horizontal:
                        {
                            Color tmp = Color.Lerp(color1, color2, range.GetWidthRate(vt.position.x));
                            vt.color *= tmp;
                        }
                        break;
                }

                // With newVerts the originals stay untouched and tinted copies are appended;
                // otherwise each vertex is replaced in place.
                if (newVerts != null)
                {
                    newVerts.Add(vt);
                }
                else
                {
                    verts[i] = vt;
                }
            }
        }

    }
}
