
/*
 * Wraps an instantiated supplier product item prefab. GetNewEntity builds the wrapper, and InitUI
 * (called by the base class) finds the child parts and disables the button. Reading OnClick
 * creates a dispatcher on first use, enables the button, and forwards its clicks as dispatches
 * with no data. SetData fills the name, price and star display from a PropsVO, choosing the labels
 * from the open flag and the relation value, and compares the sign cost with the player's coins.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 供应商商品Item类
/// </summary>
public class SupplierItemUI : BaseUI
{
    private EventDispatcher<EventData> onClickDispatcher;

    private GameObject img_select;//图片空
    private Text txt_name;//文本名字
    private Text txt_price;//文本价格
    private Image star;
    private Text txt_star;//文本星
    private GameObject star_ex;//文本星
    private Button btn;
    private GameObject ani_new;

    public PropsVO pVO;
    public bool isOpen = false;

    public SupplierItemUI(GameObject _assets)
        : base(_assets)
    {
    }


    /// <summary>
    /// 获得一个新的实体
    /// </summary>
    /// <returns></returns>
    public static SupplierItemUI GetNewEntity()
    {
        //加载资源
        GameObject temp = GameObject.Instantiate(Resources.Load<GameObject>("UI/SupplierItemUI"));
        return new SupplierItemUI(temp);
    }

    /// <summary>
    /// 获得组件事件
    /// </summary>
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // Before InitUI has found the button this returns null, so callers must check.
            if (btn == null)
            {
                return null;
            }
            // The dispatcher and its click listener are created only once, so reading OnClick
            // again does not stack extra handlers.
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                // The button stays disabled from InitUI until something first reads OnClick.
                btn.interactable = true;
                btn.onClick.AddListener(delegate()
                {
                    onClickDispatcher.Dispatcher(null);
                });
            }
            return onClickDispatcher;
        }
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    override protected void InitUI()
    {
        base.InitUI();
        img_select = transfrom.Find("img_select").gameObject;
        ani_new = transfrom.Find("ani_new").gameObject;
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_price = GetComponentByChild<Text>("txt_price");
        star = GetComponentByChild<Image>("star");
        // txt_star lives under the star object, so star must be found first.
        txt_star = UIUtility.GetComponentByChild<Text>(star.transform, "txt_star");
        star_ex = transfrom.Find("star_ex").gameObject;
        btn = gameObject.GetComponent<Button>();
        btn.interactable = false;
        ani_new.SetActive(false);
    }

    /// <summary>
    /// 设置Item信息
    /// </summary>
    /// <param name="_pVO"></param>
    /// <param name="_isOpen"></param>
    public void SetData(PropsVO _pVO, bool _isOpen)
    {
        pVO = _pVO;
        isOpen = _isOpen;
        if (isOpen)
        {
            txt_name.text = pVO.ColorName;
            txt_price.text = pVO.signCost + "";
            // The price turns red only when coins fall short: cost 500 with 499 coins is red, with
            // 500 coins it is white.
            if (BaseSingle<GameManager>.GetInstance().Coin >= pVO.signCost)
            {
                txt_price.color = Color.white;
            }
            else {
                txt_price.color = Color.red;
            }
        }
        else {
            // Locked items show placeholder text below relation 10 and a special label from 10
            // upward.
            if (pVO.relation < 10)
            {
                txt_name.text = "？？？？？";
            }
            else {
                txt_name.text = "(特约商品)";
            }
            txt_price.color = Color.white;
            txt_price.text = "--";
        }

        // Below 10 the relation number is shown beside the star; at 10 or above the star is
        // swapped for star_ex.
        if (pVO.relation < 10)
        {
            txt_star.text = pVO.relation + "";
            star.gameObject.SetActive(true);
            star_ex.SetActive(false);
        }
        else {
            star.gameObject.SetActive(false);
            star_ex.SetActive(true);
        }
    }

    /// <summary>
    /// 设置选中
    /// </summary>
    /// <param name="boo"></param>
    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }
    public void SetNew(bool boo) {
        ani_new.SetActive(boo);
    }
}
