/*
 * Draws a case's effect range on a small grid of images taken from the prefab's children. Cells
 * are numbered row by row, three to a row, so stepping by 3 moves one row up or down and by 1 one
 * column sideways. SetRange greys every cell, reads the first comma-separated field as the range
 * kind and, for kinds 4, 5, 6, 8 and 9, the second field as a count. The case's own cell is red
 * and affected cells are green; cell 7 is that origin in most kinds, and an unknown kind only
 * blackens cell 7.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CaseEffectRangeUI : BaseUI {
    public CaseEffectRangeUI(GameObject _assets) : base(_assets)
    {
    }

    List<Image> imgList;

    public static CaseEffectRangeUI GetNewEntity()
    {
        return new CaseEffectRangeUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/CaeEffectRangeUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();

        imgList = new List<Image>();

        int count = transfrom.childCount;
        for (int i = 0; i < count; i++)
        {
            // Children are looked up by the names "0", "1", ... so list index i is the child named
            // i.
            imgList.Add(GetComponentByChild<Image>(i + ""));
        }
    }

    static Dictionary<string, int> og;

    public void SetRange(string effRange)
    {
        foreach (Image img in imgList)
        {
            img.color = Color.gray;
        }

        // Kinds 4, 5, 6, 8 and 9 need a second field; the count is parsed from effArray[1].
        string[] effArray = effRange.Split(',');
        switch (effArray[0])
        {
            case "1":
                Set十字形EffectRange();
                break;
            case "2":
                Set横排EffectRange();
                break;
            case "3":
                    Set竖排EffectRange();
                break;
            case "4"://上下两排
                Set上下XEffectRange(int.Parse(effArray[1]));
                break;
            case "5":
                Set上XEffectRange(int.Parse(effArray[1]));                
                break;
            case "6":
                Set下XEffectRange(int.Parse(effArray[1]));                
                break;
            case "7":
                Set全层EffectRange();
                break;
            case "8":
                Set左XEffectRange(int.Parse(effArray[1]));                
                break;
            case "9":
                Set右XEffectRange(int.Parse(effArray[1]));     
                break;
            default:
                imgList[7].color = Color.black;
                break;
        }
    }

    /// <summary>
    /// Cross: origin 7 with the cells above (4), below (10), left (6) and right (8).
    /// </summary>
    void Set十字形EffectRange()
    {
        imgList[7].color = Color.red;
        imgList[4].color = Color.green;
        imgList[6].color = Color.green;
        imgList[8].color = Color.green;
        imgList[10].color = Color.green;

    }

    void Set横排EffectRange()
    {
        imgList[7].color = Color.red;
        imgList[6].color = Color.green;
        imgList[8].color = Color.green;
    }

    void Set竖排EffectRange()
    {
        imgList[7].color = Color.red;
        // Middle column upward from 4: cells 4 and 1, stopping when the index goes below 0.
        for (int i = 4; i >= 0; i=i-3)
        {
            imgList[i].color = Color.green;
        }
        // Middle column downward from 10 in steps of 3 to the last cell.
        for (int j = 10; j < imgList.Count; j=j+3)
        {
            imgList[j].color = Color.green;
        }
    }

    void Set上下XEffectRange(int count)
    {
        //上下两排
        imgList[7].color = Color.red;

        // Greens at most count cells above the origin, e.g. count 1 gives only 4, count 2 gives 4
        // and 1; the top row also stops the loop.
        int m = 4;
        int n = 0;
        while (m >= 0)
        {
            imgList[m].color = Color.green;
            m = m - 3;
            n ++;
            
            if (n >= count)
            {
                break;
            }
        }

        // Same walk below the origin, from 10 downward for at most count cells.
        m = 10;
        n = 0;
        while (m < imgList.Count)
        {
            imgList[m].color = Color.green;
            m = m + 3;

            n ++;

            if (n >= count)
            {
                break;
            }
        }

    }

    void Set上XEffectRange(int count)
    {
        int m;
        // A count above 2 moves the origin to the second-to-last cell instead of 7, so the green
        // column can extend upward from there.
        if (count > 2)
        {
            m = imgList.Count - 2;
        }
        else
        {
            m = 7;
        }
        imgList[m].color = Color.red;

        // Starts one row above the origin and greens at most count cells.
        m = m - 3;
        int n = 0;
        while (m >= 0)
        {
            imgList[m].color = Color.green;
            m = m - 3;
            n ++;
            
            if (n >= count)
            {
                break;
            }
        }
    }

    void Set下XEffectRange(int count)
    {
         int m;
        if (count > 2)
        {
            // A count above 2 moves the origin to cell 1, the middle of the top row, so the green
            // column runs downward from there.
            m = 1;
        }
        else
        {
            m = 7;
        }
        imgList[m].color = Color.red;

        // Starts one row below the origin and greens at most count cells, stopping at the end of
        // the grid.
        m = m + 3;
        int n = 0;
        while (m < imgList.Count)
        {
            imgList[m].color = Color.green;
            m = m + 3;
            n ++;
            
            if (n >= count)
            {
                break;
            }
        }
    }

    void Set左XEffectRange(int count)
    {
        // Greens only cell 6, the cell left of the origin.
        imgList[7].color = Color.red;
        imgList[6].color = Color.green;
    }

    void Set右XEffectRange(int count)
    {
        // Greens only cell 8, the cell right of the origin.
        imgList[7].color = Color.red;
        imgList[8].color = Color.green;
    }

    void Set全层EffectRange()
    {
        foreach (Image img in imgList)
        {
            img.color = Color.green;
        }
        // Every cell is green except the origin.
        imgList[7].color = Color.red;
    }
}
