/*
 * Drives one head tile that can stand for a visitor, a supplier, a scene NPC or a clerk.
 * SetData(BaseVO) picks an overload by runtime type. Each overload stores the value in data and
 * sets the icon or the embedded clerk portrait and the frame sprites. The visitor and clerk
 * overloads also rebuild a star-level bar above the tile. A click dispatches one shared EventData
 * that carries this tile under "item". CleanUp drops the dispatcher, the portrait and the child
 * references.
 */
using UnityEngine;
using UnityEngine.UI;

public class NpcHeadItemUI : BaseUI
{
    private EventDispatcher<EventData> onClickDispatcher;
    public Image img_bg;
    public Image img_banner;
    public Text txt_nickname;
    public Image img_icon;
    public Image img_visitor;
    public ClerkImageUI clerkUI;
    public GameObject levelObj;
    public GameObject redDotObj;
    /// <summary>
    /// Payload built once, on the first OnClick read, and reused for every click.
    /// </summary>
    EventData eda;

    /// <summary>
    /// Last value passed to any SetData overload; CleanUp resets it to null.
    /// </summary>
    public BaseVO data;

    public NpcHeadItemUI(GameObject _assets)
        : base(_assets)
    {
    }

    public static NpcHeadItemUI GetNewEntity()
    {
        return new NpcHeadItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/NpcHeadItemUI")));
    }

    public EventDispatcher<EventData> OnClick
    {
        get
        {
            if (onClickDispatcher == null)
            {
                // Runs only once, because the dispatcher is non-null afterwards; the Button must
                // sit on the tile's root object.
                gameObject.GetComponent<Button>().onClick.AddListener(OnClickHandle);
                onClickDispatcher = new EventDispatcher<EventData>();
                eda = new EventData();
                eda.SetParameter("item", this);
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_bg = gameObject.GetComponent<Image>();
        img_banner = GetComponentByChild<Image>("img_banner");
        txt_nickname = GetComponentByChild<Text>("txt_nickname");
        img_icon = GetComponentByChild<Image>("img_icon");
        img_visitor = GetComponentByChild<Image>("img_visitor");
        // The portrait is built only when the prefab has a ClerkImageUI anchor; the non-clerk
        // overloads check clerkUI for null before hiding it.
        RectTransform clerk = transfrom.Find("ClerkImageUI") as RectTransform;
        if (clerk != null)
        {
            clerkUI = ClerkImageUI.GetNewEntity();
            clerkUI.transfrom.SetParent(clerk);
            clerkUI.transfrom.anchoredPosition = Vector2.zero;
            // Destroys the first Animator found under the portrait; Object.Destroy takes effect at
            // the end of the frame.
            Object.Destroy(clerkUI.gameObject.GetComponentInChildren<Animator>());
        }
        // The visitor badge stays hidden until one of the two visitor overloads shows it.
        img_visitor.gameObject.SetActive(false);
    }

    private void OnClickHandle()
    {
        if (onClickDispatcher != null)
        {
            onClickDispatcher.Dispatcher(eda);
        }
    }
    
    /// <summary>
    /// Types are tested in this order and the first match wins; a null vo, or one of any other
    /// type, leaves the tile unchanged.
    /// </summary>
    public void SetData(BaseVO vo)
    {
        if (vo is VisitorVO)
        {
            SetData(vo as VisitorVO);
        }
        else if (vo is StoreVisitorInfoData)
        {
            SetData(vo as StoreVisitorInfoData);
        }
        else if(vo is SupplierVO)
        {
            SetData(vo as SupplierVO);
        }
        else if (vo is SceneNpcVO)
        {
            SetData(vo as SceneNpcVO);
        }
        else if (vo is CaseSupplierVO)
        {
            SetData(vo as CaseSupplierVO);
        }
        else if (vo is ClerkData)
        {
            SetData(vo as ClerkData);
        }
    }

    public void SetData(VisitorVO vVO )
    {
        data = vVO;
        // The icon path is the icon name appended to "Image/Npc/"; for example, "abc" loads
        // "Image/Npc/abc".
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + vVO.icon);
        img_icon.gameObject.SetActive(true);
        img_icon.SetNativeSize();
        if (clerkUI != null)
        {
            clerkUI.HideUI();
        }
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");
        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");
        txt_nickname.gameObject.SetActive(false);
        // The level selects the badge; level 2 loads "Image/Icon/visitor_pLv2".
        img_visitor.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + vVO.level);
        img_visitor.gameObject.SetActive(true);
        img_visitor.SetNativeSize();
        // The old bar is removed at once, so repeated SetData calls never leave two bars as
        // children.
        if (levelObj != null)
        {
            GameObject.DestroyImmediate(levelObj);
        }
        levelObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/StarCon/StarConLv" + vVO.level));
        levelObj.transform.SetParent(transfrom);
        (levelObj.transform as RectTransform).anchoredPosition = new Vector2(0, 66);
        levelObj.transform.localScale = Vector3.one;
        Image[] imgs = levelObj.GetComponentsInChildren<Image>();
        Sprite spr = Resources.Load<Sprite>("Image/Frame/star" + vVO.level);
        // Only images named exactly "star" or "crown" are re-skinned. The star sprite is loaded
        // once before the loop, while the crown sprite is loaded for each crown image.
        foreach (Image img in imgs)
        {
            if (img.name == "star")
            {
                img.sprite = spr;
            }
            else if (img.name == "crown")
            {
                img.sprite = Resources.Load<Sprite>("Image/Frame/crown" + vVO.level);
            }
        }
    }
    /// <summary>
    /// Same steps as the VisitorVO overload, except the icon comes from the nested vVO while the
    /// level comes from sviDA itself, and img_visitor is not resized to its native size.
    /// </summary>
    public void SetData(StoreVisitorInfoData sviDA)
    {
        data = sviDA;
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + sviDA.vVO.icon);
        img_icon.gameObject.SetActive(true);
        img_icon.SetNativeSize();
        if (clerkUI != null)
        {
            clerkUI.HideUI();
        }
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");
        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");
        txt_nickname.gameObject.SetActive(false);
        img_visitor.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + sviDA.level);
        img_visitor.gameObject.SetActive(true);
        if (levelObj != null)
        {
            GameObject.DestroyImmediate(levelObj);
        }
        levelObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/StarCon/StarConLv" + sviDA.level));
        levelObj.transform.SetParent(transfrom);
        (levelObj.transform as RectTransform).anchoredPosition = new Vector2(0, 66);
        levelObj.transform.localScale = Vector3.one;
        Image[] imgs = levelObj.GetComponentsInChildren<Image>();
        Sprite spr = Resources.Load<Sprite>("Image/Frame/star" + sviDA.level);
        foreach (Image img in imgs)
        {
            if (img.name == "star")
            {
                img.sprite = spr;
            }
            else if (img.name == "crown")
            {
                img.sprite = Resources.Load<Sprite>("Image/Frame/crown" + sviDA.level);
            }
        }
    }
    /// <summary>
    /// This overload and the two after it leave levelObj, img_visitor and the visibility of
    /// txt_nickname untouched. A star bar or badge from an earlier visitor or clerk call therefore
    /// stays in place.
    /// </summary>
    public void SetData(SupplierVO sVO)
    {
        data = sVO;
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + sVO.icon);
        img_icon.gameObject.SetActive(true);
        img_icon.SetNativeSize();
        if (clerkUI != null)
        {
            clerkUI.HideUI();
        }
        txt_nickname.text = sVO.name;
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");
        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");
    }
    public void SetData(SceneNpcVO sVO)
    {
        data = sVO;
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + sVO.icon);
        img_icon.gameObject.SetActive(true);
        img_icon.SetNativeSize();
        if (clerkUI != null)
        {
            clerkUI.HideUI();
        }
        txt_nickname.text = sVO.name;
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");
        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");
    }
    public void SetData(CaseSupplierVO csVO)
    {
        data = csVO;
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + csVO.icon);
        img_icon.gameObject.SetActive(true);
        img_icon.SetNativeSize();
        if (clerkUI != null)
        {
            clerkUI.HideUI();
        }
        txt_nickname.text = csVO.name;
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame1");
        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom1");
    }
    /// <summary>
    /// Unlike the other overloads, this one calls clerkUI without a null check. The star prefab is
    /// chosen by lv, but the frames and the star and crown sprites are chosen by eduLV. For
    /// example, lv 3 and eduLV 2 give "StarConLv3" with "star2", "crown2" and "clerkFrame2".
    /// </summary>
    public void SetData(ClerkData da)
    {
        data = da;
        clerkUI.SetData(da);
        clerkUI.ShowUI();
        img_icon.gameObject.SetActive(false);
        txt_nickname.text = da.ColorName;
        txt_nickname.gameObject.SetActive(true);
        img_visitor.gameObject.SetActive(false);
        img_bg.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrame" + da.eduLV);
        img_banner.sprite = Resources.Load<Sprite>("Image/Frame/clerkFrameBottom" + da.eduLV);
        if (levelObj != null)
        {
            GameObject.DestroyImmediate(levelObj);
        }
        levelObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/StarCon/StarConLv" + da.lv));
        levelObj.transform.SetParent(transfrom);
        (levelObj.transform as RectTransform).anchoredPosition = new Vector2(0, 66);
        levelObj.transform.localScale = Vector3.one;
        Image[] imgs = levelObj.GetComponentsInChildren<Image>();
        Sprite spr = Resources.Load<Sprite>("Image/Frame/star" + da.eduLV);
        foreach (Image img in imgs)
        {
            if (img.name == "star")
            {
                img.sprite = spr;
            }
            else if (img.name == "crown")
            {
                img.sprite = Resources.Load<Sprite>("Image/Frame/crown" + da.eduLV);
            }
        }
    }

    public void SetName(string name)
    {
        txt_nickname.text = name;
    }

    /// <summary>
    /// Swaps the icon and hides the portrait without touching data, the frames or the name.
    /// </summary>
    public void SetIcon(string icon)
    {
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + icon);
        img_icon.gameObject.SetActive(true);
        img_icon.SetNativeSize();
        if (clerkUI != null)
        {
            clerkUI.HideUI();
        }
    }

    public void SetNew()
    {
        // Each call adds another badge, and no reference is kept, so this class never removes it.
        Transform id = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_new")).transform;
        id.SetParent(transfrom);
        (id as RectTransform).anchoredPosition = new Vector2(6, 75);
        id.localScale = Vector3.one;
    }

    /// <summary>
    /// The dot is created once on first need and then reused. A num of 0 hides it, and any other
    /// value, negatives included, shows num as text.
    /// </summary>
    public void SetRedDotNum(int num)
    {
        if (num == 0)
        {
            if (redDotObj != null)
            {
                redDotObj.SetActive(false);
            }
            return;
        }
        else
        {
            if (redDotObj == null)
            {
                redDotObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/redDot"), transfrom);
                (redDotObj.transform as RectTransform).anchoredPosition = new Vector2(55, 70);
            }
            redDotObj.SetActive(true);
            redDotObj.transform.GetComponentByChild<Text>("txt_num").text = num + "";
        }
    }

    /// <summary>
    /// The dispatcher and the payload exist only if OnClick was read, hence the check. levelObj and
    /// redDotObj are only dereferenced here, not destroyed.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        data = null;
        if (onClickDispatcher != null)
        {
            onClickDispatcher.CleanUp();
            eda.CleanUp();
            onClickDispatcher = null;
            eda = null;
        }
        if (clerkUI != null)
        {
            clerkUI.CleanUp();
            clerkUI = null;
        }
        levelObj = null;
        redDotObj = null;
    }
}
