/*
 * One cell of the purchase grid, created from a Resources prefab, showing a case's thumbnail, name
 * and discounted price along with select and new markers. SetData stores the CaseVO and colours
 * the price by whether the player's current money covers it; HideUI drops the stored CaseVO. The
 * OnClick dispatcher is created on first read, and only then is the button's click wired to it.
 * Before InitUI has found the button, OnClick returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCaseItemUI : BaseUI {

    EventDispatcher<EventData> onClickDispatcher;

    public static BuyCaseItemUI GetNewEntity()
    {
        return new BuyCaseItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/BuyCaseItemUI")));
    }

    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // btn is assigned in InitUI, so reading OnClick any earlier yields null instead of a
            // dispatcher.
            if (btn == null)
            {
                return null;
            }

            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                // The button is made interactable and wired to the dispatcher only once, on the
                // first read, so the click is never forwarded twice.
                btn.interactable = true;
                btn.onClick.AddListener(delegate {
                    onClickDispatcher.Dispatcher(null);
                });

                
            }
            return onClickDispatcher;
        }
    }


    public BuyCaseItemUI(GameObject _assets) : base(_assets)
    {

    }

    Button btn;
    Image img_assets;
    Text txt_price;
    Text txt_name;
    GameObject img_select;
    GameObject ani_new;
    Text txt_unlock;

    protected override void InitUI()
    {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();

        img_select = transfrom.Find("img_select").gameObject;
        ani_new = transfrom.Find("ani_new").gameObject;
        RectTransform item = GetComponentByChild<RectTransform>("item");

        img_assets = UIUtility.GetComponentByChild<Image>(item, "img_assets");

        RectTransform info = GetComponentByChild<RectTransform>("info");
        txt_price = UIUtility.GetComponentByChild<Text>(info, "txt_price");
        txt_name = UIUtility.GetComponentByChild<Text>(info, "txt_name");
        txt_unlock = UIUtility.GetComponentByChild<Text>(info, "txt_unlock");

        ani_new.SetActive(false);
        // Both markers start hidden; SetSelect and SetNew turn them on later.
        img_select.SetActive(false);//init
    }

    public override void HideUI() {
        base.HideUI();

        // A hidden cell keeps no CaseVO, so code that reads caseVO must only use shown cells.
        caseVO = null;
    }

    public CaseVO caseVO;

    public void SetData(CaseVO _caseVO)
    {
        caseVO = _caseVO;

        txt_name.text = caseVO.ColorName;
        img_assets.sprite = Resources.Load<Sprite>("Image/CaseMini/" + caseVO.assets);
        img_assets.SetNativeSize();
        // The list price is multiplied by the discount factor and truncated to an int, e.g. 150 ×
        // 0.8 = 120 and 99 × 0.9 = 89.1 → 89. The purchase screen uses the same formula.
        int price =(int)(caseVO.price * BaseSingle<NewsManager>.GetInstance().Get家具城折扣());
        txt_price.text = price + "";

        //money color
        if ( BaseSingle<GameManager>.GetInstance().Money>= price ){
            // White when affordable and red otherwise, judged against money at the moment SetData
            // runs.
            txt_price.color = Color.white;
        } else {
            txt_price.color = Color.red;
        }
        
        txt_unlock.text = "";
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

	public void SetNew(bool boo) {
		ani_new.SetActive (boo);
	}

}
