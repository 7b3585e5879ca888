/*
 * Draws a shadow as several rings of tinted copies of a UI graphic's vertices, each ring spread
 * around an ellipse whose radii grow toward effectDistance. ModifiedShadow.ModifyMesh passes the
 * vertex stream to ModifyVertices, which appends the copies through Shadow.ApplyShadow. The three
 * property setters clamp their values and mark the graphic's vertices dirty, so Unity rebuilds the
 * mesh with the new ring layout.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;


/// <summary>
/// 圆型
/// </summary>
public class CircleOutline : ModifiedShadow
{

    [SerializeField]
    private int m_circleCount = 2;                              // 后面的环数

    [SerializeField]
    private int m_firstSample = 4;                              // 内环的采样点

    [SerializeField]
    private int m_sampleIncrement = 2;                          // 每次递增的采样点数量

    public CircleOutline()
    {

    }

    #region 环数

    public int circleCount
    {
        get
        {
            return m_circleCount;
        }

        set
        {
            // At least one ring is kept; with zero rings, the step division below would divide by
            // zero.
            m_circleCount = Mathf.Max(value, 1);
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }
    #endregion

    #region 内部采样

    public int firstSample
    {
        get
        {
            return m_firstSample;
        }

        set
        {
            m_firstSample = Mathf.Max(value, 2);
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }
    #endregion

    #region 每次递增

    public int sampleIncrement
    {
        get
        {
            return m_sampleIncrement;
        }

        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }
    #endregion

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // Arithmetic series over the rings: firstSample 4, increment 2, two rings gives (8 + 2) *
        // 2 / 2 = 10, which is 4 + 6 samples.
        int totalSamples = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;
        // One copy of the input per sample, plus the original, so the list is grown once instead
        // of during ApplyShadow.
        int newVertCount = verts.Count * (totalSamples + 1);

        if (verts.Capacity < newVertCount)
            verts.Capacity = newVertCount;

        int count = verts.Count;

        // ApplyShadow offsets and tints the block starting at v and appends an untouched copy
        // after it; moving v to newV makes the next sample work on that copy, so the unshadowed
        // graphic stays last and is drawn on top.
        int v = 0;
        int samples = m_firstSample;
        // Ring k sits at k steps, so the outer ring reaches the full effectDistance; x = 3 with
        // two rings puts the rings at 1.5 and 3.
        float stepX = effectDistance.x / circleCount;
        float stepY = effectDistance.y / circleCount;
        for (int circleIndex = 1; circleIndex <= m_circleCount; ++circleIndex)
        {
            float effectX = stepX * circleIndex;
            float effectY = stepY * circleIndex;

            // Even spacing around the circle: 4 samples gives theta = π/2.
            float theta = 2 * Mathf.PI / samples;
            // Odd rings start rotated by half a step (π/4 when theta is π/2) and even rings start
            // at 0, so the samples of neighbouring rings interleave.
            float offsetRad = circleIndex % 2 * theta * 0.5f;

            for (int i = 0; i < samples; ++i)
            {
                int newV = v + count;
                ApplyShadow(verts, effectColor, v, newV, effectX * Mathf.Cos(offsetRad), effectY * Mathf.Sin(offsetRad));

                v = newV;
                offsetRad += theta;
            }

            // Each outer ring gets sampleIncrement more points, keeping the spacing between points
            // on larger rings close to that of the inner rings.
            samples += m_sampleIncrement;
        }
    }
}
