/*
 * Draws an outline by adding eight tinted copies of the graphic's vertices, one per neighbouring
 * cell of a 3x3 grid, each offset by effectDistance scaled by -1, 0 or 1 on each axis.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;


/// <summary>
/// 外边描边
/// </summary>
public class Outline8 : ModifiedShadow
{
    public Outline8()
    {
    }
    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // Eight copies plus the original make nine times the input count.
        var count = verts.Count * 9;
        if (verts.Capacity < count)
            verts.Capacity = count;

        var start = verts.Count;
        var v = 0;
        for (var x = -1; x <= 1; x++)
        {
            for (var y = -1; y <= 1; y++)
            {
                // The centre cell would be a zero offset, so it is skipped.
                if (x == 0 && y == 0)
                {
                    continue;
                }
                var end = v + start;
                ApplyShadow(verts, effectColor, v, end, effectDistance.x * x, effectDistance.y * y);
                v = end;
            }
        }
    }
}
