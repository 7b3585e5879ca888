/*
 * An invisible Graphic: it builds no vertices and ignores dirty calls, yet as a Graphic it can
 * still receive UGUI raycasts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// UGUI使用的射线检测，可穿透
/// </summary>
public class NoDrawingRayCast : Graphic {
    public NoDrawingRayCast()
    {
    }

    override public void SetMaterialDirty() { return; }
    override public void SetVerticesDirty() { return; }
    override protected void OnFillVBO(List<UIVertex> vbo)
    {
        vbo.Clear();
        return;
    }
}
