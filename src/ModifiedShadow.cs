/*
 * Turns Shadow's mesh hook into a vertex-list hook: ModifyMesh copies the triangle vertices into a
 * pooled list, lets the overridable ModifyVertices edit it, rebuilds the mesh, and returns the
 * list to the pool.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 可修改修型基类
/// </summary>
public class ModifiedShadow : Shadow
{
    public ModifiedShadow()
    {
    }
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
            return;

        var verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);

        ModifyVertices(verts);

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Release(verts);
    }

    public virtual void ModifyVertices(List<UIVertex> verts)
    {
    }
}
