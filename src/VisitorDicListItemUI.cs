
/*
 * Wraps an instantiated visitor catalogue list item. GetNewEntity builds the wrapper, and InitUI
 * finds the button, the text fields, the relation bar and the icons through nested child lookups.
 * OnClick lazily creates a dispatcher that fires on each button click. SetData, SetRelation,
 * SetUnlock and SetSelect each update one part of the display, and HideUI drops the held
 * VisitorVO. SetUnlock(true) masks the name, so calling SetData afterwards writes the real name
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顾客资料界面Item
/// </summary>
public class VisitorDicListItemUI : BaseUI
{

    private EventDispatcher<EventData> onClickDispatcher;//事件

    private Button btn;//按钮
    private Image icon_visitor;//图片顾客头像
    private GameObject icon_unlock;//图片是否解锁
    private Text txt_name;//文本顾客名
    private Text txt_type;//文本顾客类型
    private RectTransform sld_relation;//进度条关系
    private Text txt_relation;//文本关系进度
    private Text txt_unlock;//文本暂未解锁
    private GameObject img_select;//图片选中

    public VisitorVO vVO;//数据结构

    public VisitorDicListItemUI(GameObject _assets)
        : base(_assets)
    {
    }


    /// <summary>
    /// 获得一个新的实体
    /// </summary>
    /// <returns></returns>
    public static VisitorDicListItemUI GetNewEntity()
    {
        //加载资源
        GameObject temp = GameObject.Instantiate(Resources.Load<GameObject>("UI/VisitorDicListItemUI"));
        return new VisitorDicListItemUI(temp);
    }

    /// <summary>
    /// 获得组件事件
    /// </summary>
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // btn must already be set by InitUI. The listener is added only once, so repeated
            // reads do not stack handlers.
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.onClick.AddListener(delegate()
                {
                    onClickDispatcher.Dispatcher(null);
                });
            }
            return onClickDispatcher;
        }
    }

    /// <summary>
    /// 初始化UI,Item按钮
    /// </summary>
    override protected void InitUI()
    {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();

        RectTransform _info = GetComponentByChild<RectTransform>("info");
        txt_type = UIUtility.GetComponentByChild<Text>(_info, "txt_type");
        txt_name = UIUtility.GetComponentByChild<Text>(_info, "txt_name");
        txt_unlock = UIUtility.GetComponentByChild<Text>(_info, "txt_unlock");
        // _info is reused: from here it points at the icon_relation group, so the next two lookups
        // search inside it.
        _info = UIUtility.GetComponentByChild<RectTransform>(_info, "icon_relation");
        sld_relation = UIUtility.GetComponentByChild<RectTransform>(_info, "img_progress");
        txt_relation = UIUtility.GetComponentByChild<Text>(_info, "txt_score");

        // _info now points at the item subtree, where the portrait and the lock icon are found.
        _info = GetComponentByChild<RectTransform>("item");
        icon_visitor = UIUtility.GetComponentByChild<Image>(_info, "icon_visitor");

        icon_unlock = _info.Find("icon_unlock").gameObject;
        img_select = transfrom.Find("img_select").gameObject;
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        // After hiding, vVO stays null until SetData is called again.
        vVO = null;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_vVO"></param>
    public void SetData(VisitorVO _vVO)
    {
        vVO = _vVO;

        // The sprite path is built from the visitor's icon name under Image/Npc/; Resources.Load
        // returns null when nothing is there.
        icon_visitor.sprite = Resources.Load<Sprite>("Image/Npc/" + vVO.icon);

        txt_name.text = vVO.name;
        txt_type.text = GameFormulaUtility.VisitorTypeString(vVO.type);
    }

    /// <summary>
    /// 设置关系数值
    /// </summary>
    /// <param name="relation"></param>
    public void SetRelation(int relation)
    {

        txt_relation.text = relation + "%";
        Vector3 _scale = sld_relation.localScale;
        // relation is treated as a percentage of the bar's full width: 75 gives an x scale of
        // 0.75, 0 collapses the bar.
        _scale.x = (float)relation / 100;
        sld_relation.localScale = _scale;

    }

    /// <summary>
    /// 设置顾客是否解锁
    /// </summary>
    /// <param name="boo"></param>
    public void SetUnlock(bool boo)
    {
        // The bar's parent is the icon_relation group, so the whole relation row hides when boo is
        // true.
        sld_relation.parent.gameObject.SetActive(!boo);
        txt_unlock.gameObject.SetActive(boo);
        icon_visitor.gameObject.SetActive(!boo);
        icon_unlock.SetActive(boo);
        // Only the true case changes the name; passing false does not restore it, which needs
        // SetData.
        if (boo)
        {
            txt_name.text = "??????";
        }
    }

    /// <summary>
    /// 设置是否选择图片
    /// </summary>
    /// <param name="boo"></param>
    public void SetSelect(bool boo)
    {
        // Only toggles the highlight object; the item itself does not track which entry is
        // selected.
        img_select.SetActive(boo);
    }

}
