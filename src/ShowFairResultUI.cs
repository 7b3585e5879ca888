/*
 * Shows the fair result: the stand's sales rank, with a medal for places 1 to 3, its one or two
 * clerks, the sales count, and the fame, cash and coin rewards. ShowShowFairResultUI shows the
 * screen and fills it through the Instance set in InitUI. RenderPanel also stores the computed
 * rewards on FairManager. Pressing confirm only notifies OnComplete subscribers, with no data.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 展池结果界面
/// </summary>
public class ShowFairResultUI: BaseUI
{
    /// <summary>
    /// Assigned at the end of InitUI and used by the static show method.
    /// </summary>
    private static ShowFairResultUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;

    public const string UIName = "ShowFairResultUI";
    private Button btn_confirm;

    private ClerkImageUI clerk1;
    private ClerkImageUI clerk2;
    private Image icon_rank;
    private Text txt_rank;
    private Text txt_content;
    private Text txt_fame;
    private Text txt_cash;
    private Text txt_coin;

    public ShowFairResultUI(GameObject _assets):base(_assets)
    {
            
    }

    /// <summary>
    /// 显示展池结果界面
    /// </summary>
    public static void ShowShowFairResultUI(FairStoreEntityData _fsDA)
    {
        // Relies on InitUI having set Instance before RenderPanel runs.
        BaseSingle<UIManager>.GetInstance().ShowUI(ShowFairResultUI.UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(_fsDA);
    }

    /// <summary>
    /// 点击确定
    /// </summary>
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if(ShowFairResultUI.onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

        RectTransform content = panel.GetComponentByChild<RectTransform>("pnl_content");
        //文字
        txt_content = content.GetComponentByChild<Text>("txt_content");
        // content is reused as a cursor down the hierarchy: first pnl_content, then its reward
        // child, then img_bg and its MedalItemUI.
        content = content.GetComponentByChild<RectTransform>("reward");
        RectTransform rw = content.GetComponentByChild<RectTransform>("fame");
        txt_fame = rw.GetComponentByChild<Text>("txt_fame");
        rw = content.GetComponentByChild<RectTransform>("cash");
        txt_cash = rw.GetComponentByChild<Text>("txt_cash");
        rw = content.GetComponentByChild<RectTransform>("coin");
        txt_coin = rw.GetComponentByChild<Text>("txt_coin");

        content = panel.GetComponentByChild<RectTransform>("img_bg");
        // The two clerk views are built directly from existing children rather than taken from a
        // pool.
        clerk1 = new ClerkImageUI(content.transform.Find("ClerkImageUI1").gameObject);
        clerk2 = new ClerkImageUI(content.transform.Find("ClerkImageUI2").gameObject);

        content = content.GetComponentByChild<RectTransform>("MedalItemUI");
        icon_rank = content.GetComponentByChild<Image>("icon_rank");
        txt_rank = content.GetComponentByChild<Text>("txt_rank");

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        //发送界面暂停的遮罩
        EventData data = new EventData(EventEnum.PAUSE_GAME.ToString());
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        //发送界面回复的遮罩
        EventData data = new EventData(EventEnum.PLAY_GAME.ToString());
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    /// <summary>
    /// 添加监听事件
    /// </summary>
    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 移除监听事件
    /// </summary>
    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 点击确认
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        // Only notifies: this handler neither hides the screen nor removes subscribers, and it
        // does nothing if OnComplete has never been read.
        if(onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// 渲染界面
    /// </summary>
    private void RenderPanel(FairStoreEntityData _fsDA)
    {
        // Re-enabled on every render because an earlier result outside the top three may have
        // hidden it.
        txt_rank.transform.parent.gameObject.SetActive(true);
        txt_rank.text = "" + _fsDA.sellRank;
        switch(_fsDA.sellRank)
        {
            case 1:
                icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_1");
                break;
            case 2:
                icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_2");
                break;
            case 3:
                icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_3");
                break;
            // Any rank other than 1, 2 or 3 hides the whole medal block.
            default:
                txt_rank.transform.parent.gameObject.SetActive(false);
                break;
        }
        // Expects at least one clerk; the second clerk view is shown only when a second clerk
        // exists.
        clerk1.SetData(_fsDA.clerkList[0]);
        if(_fsDA.clerkList.Count > 1)
        {
            clerk2.ShowUI();
            clerk2.SetData(_fsDA.clerkList[1]);
        }
        else
        {
            clerk2.HideUI();
        }
        txt_content.text = "我们的销量：" + _fsDA.sellCount + "\n排名：第 " + _fsDA.sellRank + " ";

        // All three rewards are computed from the rank and the sales count alone.
        int rewardFame = FairFormulaUtility.FairRewardFame(_fsDA.sellRank, _fsDA.sellCount);
        int rewardCash = FairFormulaUtility.FairRewardMoney(_fsDA.sellRank, _fsDA.sellCount);
        int rewardCoin = FairFormulaUtility.FairRewardCoin(_fsDA.sellRank, _fsDA.sellCount);
        txt_fame.text = "+" + (rewardFame);
        txt_cash.text = "+" + (rewardCash);
        txt_coin.text = "+" + (rewardCoin);

        BaseSingle<FairManager>.GetInstance().rewardCoin = rewardCoin;
        BaseSingle<FairManager>.GetInstance().rewardFame = rewardFame;
        BaseSingle<FairManager>.GetInstance().addTurnoverExp = _fsDA.sellCount;
		// The stored money reward adds the sales count to the displayed cash: cash 200 with 35
		// sales stores 235 while the screen shows +200. The sales count is also stored as turnover
		// experience.
		BaseSingle<FairManager>.GetInstance().rewardMoney = rewardCash + _fsDA.sellCount;
    }
}
