/*
 * Applies the gradient outline and an optional two-color gradient in one mesh effect, holding both
 * sets of settings as serialized structs. ModifyMesh pulls the vertex stream into pooled lists,
 * builds outline copies through GradientOutline.CreateGradientOutline, then either passes the
 * source vertices to Gradient.CreateGradient or appends them unchanged, and rebuilds the helper
 * from the result. The outline values go through without the minimums and clamping that
 * GradientOutline's properties apply.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    [AddComponentMenu("UI/Effects/GraphicEffect")]
    public class GraphicEffect : BaseMeshEffect
    {
        /// <summary>
        /// Defaults match GradientOutline's field defaults.
        /// </summary>
        [SerializeField]
        private OutlineParameters _outline = new OutlineParameters
        {
            EffectColor = new Color(1, 1, 1, 1),
            EffectDistance = new Vector2(2, -2),
            CircleCount = 1,
            FirstSample = 4,
            SampleIncrement = 2,
            UseGraphicAlpha = true,
            UseGradientColor = false,
            Direction = GradientOutline.Direction.Vertical,
            Color1 = Color.white,
            Color2 = Color.white,
        };

        [SerializeField]
        private GradientParameters _gradient = new GradientParameters
        {
            Enabled = false,
            Direction = Gradient.Direction.Vertical,
            Color1 = Color.white,
            Color2 = Color.white,
        };

        #region Accessors
        /// <summary>
        /// Only a real change flips the flag and requests a mesh rebuild.
        /// </summary>
        public bool GradientEnabled
        {
            get { return _gradient.Enabled; }
            set
            {
                if (_gradient.Enabled != value)
                {
                    _gradient.Enabled = value;
                    if (this.graphic != null)
                    {
                        this.graphic.SetVerticesDirty();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets both colors and the axis with one rebuild; it leaves the enabled flag as it is.
        /// </summary>
        public void SetGradation(Color color1, Color color2, Gradient.Direction direction = Gradient.Direction.Vertical)
        {
            _gradient.Color1 = color1;
            _gradient.Color2 = color2;
            _gradient.Direction = direction;
            if (this.graphic != null)
            {
                this.graphic.SetVerticesDirty();
            }
        }

        /// <summary>
        /// Runs the stream path on a VertexHelper wrapped around the mesh and writes it back.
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

            // Bounds come from the source vertices and are shared by the outline and gradient
            // steps.
            var range = new Range(verts);

            var newVerts = UIVertexListPool.Get();

            // Outline処理
            GradientOutline.CreateGradientOutline(verts, newVerts
                , range
                , _outline.FirstSample
                , _outline.CircleCount
                , _outline.SampleIncrement
                , _outline.EffectDistance
                , _outline.EffectColor
                , _outline.UseGradientColor
                , _outline.UseGraphicAlpha
                , _outline.Direction
                , _outline.Color1
                , _outline.Color2
                );


            // グラデーション処理
            if (_gradient.Enabled)
            {
                // When enabled, the source vertices go to Gradient.CreateGradient together with
                // newVerts instead of being appended here.
                Gradient.CreateGradient(verts, newVerts
                    , range
                    , _gradient.Direction
                    , _gradient.Color1
                    , _gradient.Color2
                    );
            }
            else
            {
                // もとの頂点も追加
                newVerts.AddRange(verts);
            }

            UIVertexListPool.Release(verts);

            // The stream is rebuilt with the outline copies first, so anything appended after them
            // draws over them.
            vh.Clear();
            vh.AddUIVertexTriangleStream(newVerts);
            UIVertexListPool.Release(newVerts);
        }

        /// <summary>
        /// Serializable so Unity stores it inside the component; the setters write into the field
        /// in place.
        /// </summary>
        [System.Serializable]
        private struct GradientParameters
        {
            [SerializeField]
            public bool Enabled;

            [SerializeField]
            public Gradient.Direction Direction;

            [SerializeField]
            public Color Color1;

            [SerializeField]
            public Color Color2;
        }

        /// <summary>
        /// Mirrors GradientOutline's settings; nothing range-checks these values before use.
        /// </summary>
        [System.Serializable]
        private struct OutlineParameters
        {
            [SerializeField]
            public Color EffectColor;

            [SerializeField]
            public Vector2 EffectDistance;

            [SerializeField]
            public int CircleCount;

            [SerializeField]
            public int FirstSample;

            [SerializeField]
            public int SampleIncrement;

            [SerializeField]
            public bool UseGraphicAlpha;

            [SerializeField]
            public bool UseGradientColor;

            [SerializeField]
            public GradientOutline.Direction Direction;

            [SerializeField]
            public Color Color1;

            [SerializeField]
            public Color Color2;
        }
    }
}
