/*
 * Shows a row of icon images under this panel, one per integer in the list passed to SetIcons.
 * Each SetIcons call destroys the icons it built before and then creates fresh ones, tracked in
 * iconList. InitUI creates that list, and CleanUp empties it and sets it to null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 观看图标界面
/// </summary>
public class AudienceIconUI : BaseUI
{
    private List<Image> iconList;

    public AudienceIconUI(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        iconList = new List<Image>();
    }

    public void SetIcons(List<int> list)
    {
        // Old icons are destroyed first, so the panel shows only the latest list; an empty list
        // leaves the panel with no icons.
        CleanIcons();
        foreach (int item in list)
        {
            Image img = new GameObject().AddComponent<Image>();
            img.transform.SetParent(this.transfrom);
            // Reset the scale after reparenting so the icon is not stretched by the parent's
            // scale.
            img.transform.localScale = Vector3.one;
            img.sprite = GetIconSprite(item);
            // Called after the sprite is assigned so the image takes that sprite's pixel size.
            img.SetNativeSize();

            iconList.Add(img);
        }
    }

    private Sprite GetIconSprite(int i)
    {
        string resPath = string.Empty;
        return Resources.Load<Sprite>(resPath);
    }

    private void CleanIcons()
    {
        foreach (Image icon in iconList)
        {
            // Destroys the whole created GameObject, not just the Image component.
            Object.Destroy(icon.gameObject);
        }
        iconList.Clear();
    }

    public override void CleanUp()
    {
        base.CleanUp();
        iconList.Clear();
        iconList = null;
    }


}
