/*
 * A list entry showing one case's thumbnail, level name and stars, created from a Resources
 * prefab. Its OnClick dispatcher is only created lazily here; nothing in this class dispatches
 * through it. CleanUp releases the star widget, then the base view, then the dispatcher if one was
 * made.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseItemUI : BaseUI {

    public static CaseItemUI GetNewEntity()
    {
        return new CaseItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/CaseItemUI")));
    }

    public CaseItemUI(GameObject _assets) : base(_assets)
    {

    }

    EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    Image img_icon;
    Text txt_name;
    StarsConUI starUI;

    protected override void InitUI()
    {
        base.InitUI();
        img_icon = GetComponentByChild<Image>("img_icon");
        txt_name = GetComponentByChild<Text>("txt_name");
        starUI = new StarsConUI(transfrom.Find("starCon").gameObject);
    }

    public void SetData(CaseVO caseVO)
    {
        img_icon.sprite = Resources.Load<Sprite>("Image/CaseMini/" + caseVO.assets);
        img_icon.SetNativeSize();

        txt_name.text = caseVO.LevelName;
        // Width is set to the text's preferred width so the name's rect fits the text; the height
        // is left as it was.
        txt_name.rectTransform.sizeDelta = new Vector2(txt_name.preferredWidth,txt_name.rectTransform.sizeDelta.y);

        // The case level sets both the number of stars and their level.
        starUI.SetStarsCount(caseVO.level);
        starUI.SetStarsLevel(caseVO.level);
    }

    public override void CleanUp()
    {
        starUI.CleanUp();
        starUI = null;

        base.CleanUp();
        if (onClickDispatcher != null)
        {
            onClickDispatcher.CleanUp();
            onClickDispatcher = null;
        }
    }
}
