/*
 * Four-way outline: ApplyShadow stamps the mesh at (±x, ±y) of EffectDistance, then the source
 * triangles go on top. Shadow here is this namespace's class, found before the UnityEngine.UI one
 * because enclosing-namespace types win over using imports.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    [AddComponentMenu("UI/Effects/OcOutline")]
    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.IsActive())
                return;

            var verts = UIVertexListPool.Get();
            vh.GetUIVertexStream(verts);

            // Four copies plus the source; distance (1, -1) stamps at (1,-1), (1,1), (-1,-1) and
            // (-1,1).
            var neededCpacity = verts.Count * 5;
            var newVerts = UIVertexListPool.Get();

            if (newVerts.Capacity < neededCpacity)
                newVerts.Capacity = neededCpacity;

            ApplyShadow(verts, newVerts, EffectColor, EffectDistance.x, EffectDistance.y, UseGraphicAlpha);
            ApplyShadow(verts, newVerts, EffectColor, EffectDistance.x, -EffectDistance.y, UseGraphicAlpha);
            ApplyShadow(verts, newVerts, EffectColor, -EffectDistance.x, EffectDistance.y, UseGraphicAlpha);
            ApplyShadow(verts, newVerts, EffectColor, -EffectDistance.x, -EffectDistance.y, UseGraphicAlpha);

            newVerts.AddRange(verts);

            vh.Clear();
            vh.AddUIVertexTriangleStream(newVerts);

            UIVertexListPool.Release(verts);
            UIVertexListPool.Release(newVerts);
        }
    }
}
