/*
 * Renders one feedback row with a floor label, a face sprite, a speech bubble and a signed score.
 * SetData fills all of these from the '|'-joined key that the feedback panel builds. GetNewEntity
 * instantiates the good or bad prefab, and InitUI finds the child widgets inside its panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackItemUI : BaseUI
{
    //楼层
    private Text txt_floor;
    //剪影
    private Image img_face;
    private TalkUI talkUI;

    //评价
    private Text txt_rate;

    public FeedbackItemUI(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// Loads the prefab named after the type and wraps a fresh instance; for example,
    /// FeedbackItemType.good loads UI/FeedbackItemUI_good.
    /// </summary>
    public static FeedbackItemUI GetNewEntity(FeedbackItemType type)
    {
        FeedbackItemUI page = new FeedbackItemUI(
            GameObject.Instantiate(
                Resources.Load<GameObject>("UI/FeedbackItemUI_" + type.ToString()))
            );
        return page;
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = this.GetComponentByChild<RectTransform>("panel");

        txt_floor = panel.GetComponentByChild<Text>("txt_floor");
        img_face = panel.GetComponentByChild<Image>("img_face");
        Transform t = panel.Find("TalkUI");
        talkUI = new TalkUI(t.gameObject);

        RectTransform eva = panel.GetComponentByChild<RectTransform>("eva");
        txt_rate = eva.GetComponentByChild<Text>("txt_rate");
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    /// <summary>
    /// content must be a type|icon|content|floor key: param[0] is the enum name, param[1] the
    /// sprite file name, param[2] the content and param[3] the floor. A '|' inside the content
    /// field would shift the later fields out of place.
    /// </summary>
    public void SetData(string content, int score)
    {

        string[] param = content.Split('|');
        int floorIndex = int.Parse(param[3]);
        // Floor 0 shows no floor label, while floor 3 shows 3F.
        if (floorIndex != 0)
        {
            txt_floor.text = floorIndex + "F";
        }
        else
        {
            txt_floor.text = string.Empty;
        }


        // Only positive scores get a plus; zero shows 0 and a negative score shows its own minus
        // sign.
        if (score > 0)
        {
            txt_rate.text = "+" + score;
        }
        else
        {
            txt_rate.text = string.Empty + score;
        }

        string path = string.Empty;
        // Parsing by name works because the key was built from type.ToString().
        FeedBackType ft = (FeedBackType)System.Enum.Parse(typeof(FeedBackType), param[0]);
        switch (ft)
        {
            case FeedBackType.排队结账:
                talkUI.SetTalkString("排队时间太长了吧！");
                path = "Image/Npc/" + param[1];
                break;
            case FeedBackType.购物数量:
                talkUI.SetTalkString("怎么老是卖完了？！");
                path = "Image/Npc/" + param[1];
                break;
            case FeedBackType.商品种类:
                talkUI.SetTalkString("没有我喜欢的商品...");
                path = "Image/Npc/" + param[1];
                break;
            // In this case the content field holds a numeric case id, which is used to fetch that
            // facility's configured feedback line.
            case FeedBackType.设施加成:
                CaseVO cVO = ConfigManager.GetInstance().GetCaseVO(int.Parse(param[2]));
                talkUI.SetTalkString(cVO.feedbackText + "！");
                path = "Image/Npc/" + param[1];
                break;
            // The two staff cases load the face from Image/Clerk, and all other listed cases load
            // it from Image/Npc.
            case FeedBackType.员工疲劳:
                path = "Image/Clerk/" + param[1];
                talkUI.SetTalkString("黑心老板不招人，想累死我啊！");
                break;
            case FeedBackType.员工欠薪:
                path = "Image/Clerk/" + param[1];
                talkUI.SetTalkString("工资太低了……我想辞职……");
                break;
            case FeedBackType.楼层主题:
                path = "Image/Npc/" + param[1];
                if (score > 0)
                {
                    talkUI.SetTalkString("这主题我喜欢!");
                }
                else
                {
                    talkUI.SetTalkString("这楼层什么鬼东西!");
                }
                break;
            case FeedBackType.商品满意:
                path = "Image/Npc/" + param[1];
                talkUI.SetTalkString("商品满意!");
                break;
            // In this case the content field itself becomes the speech text.
            case FeedBackType.赌博:
                path = "Image/Npc/" + param[1];
                talkUI.SetTalkString(param[2]);
                break;
        }

        // SetNativeSize resizes the image to the pixel size of the loaded sprite.
        this.img_face.sprite = Resources.Load<Sprite>(path);
        this.img_face.SetNativeSize();
    }
}
