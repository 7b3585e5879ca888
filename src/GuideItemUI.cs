/*
 * One entry in a guide checklist. SetContent sizes the text box to fit the text and derives the
 * strike line's length from that width. SetComplete greys the text and shows the line. GetWidth
 * gives the caller the entry's width for layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideItemUI : BaseUI
{
    private Text txt_content;
    private GameObject slot;
    private RectTransform img_line;

    public GuideItemUI(GameObject _assets) : base(_assets) { }

    public static new GuideItemUI GetNewEntity()
    {
        GameObject go = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/GuideItemUI"));
        return new GuideItemUI(go);
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_content = base.GetComponentByChild<Text>("txt_content");
        RectTransform slot_con = base.GetComponentByChild<RectTransform>("slot");
        slot = slot_con.gameObject;
        img_line = UIUtility.GetComponentByChild<RectTransform>(slot_con, "img_line");
    }

    /// <summary>
    /// 设置文字,会根据文字产生线段的长度
    /// </summary>
    public void SetContent(string str)
    {
        txt_content.text = str;
        Vector2 sd = txt_content.rectTransform.sizeDelta;
        // Width is the text's preferred width plus 10 px. The line is 80% of that and 3 high; for
        // example, a preferred width of 190 gives a 200-wide text box and a 160-wide line.
        sd.x = txt_content.preferredWidth + 10f;
        txt_content.rectTransform.sizeDelta = sd;

        sd.y = 3;
        sd.x *= 0.8f;
        img_line.sizeDelta = sd;
    }
    /// <summary>
    /// 是否完成
    /// </summary>
    public void SetComplete(bool boo)
    {
        // A completed entry turns gray and shows the slot that holds the line. A pending entry is
        // green and hides the slot.
        if (boo)
        {
            txt_content.color = Color.gray;
            slot.SetActive(true);
        }
        else
        {
            txt_content.color = Color.green;
            slot.SetActive(false);
        }
    }
    /// <summary>
    /// 获取item文字的长度
    /// </summary>
    /// <returns></returns>
    public float GetWidth()
    {
        // Depends on SetContent having sized the line first; a 160-wide line gives 160 + 60 = 220.
        return img_line.sizeDelta.x + 60;
    }
}
