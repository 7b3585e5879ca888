/*
 * Lets the player fill two clerk slots before a fair: tapping a slot opens ClerkListUI in fair
 * mode, and the chosen clerk goes into that slot. After each change the slots are copied into
 * FairManager.attendClerkList, and the corp button is enabled when at least one slot holds a
 * clerk. Pressing the button fires OnSelectComplete. ShowUI re-initializes both slots and disables
 * the button.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 集市筹备界面
/// </summary>
public class FairPrepareUI : BaseUI
{
	static EventDispatcher<EventData> onSelectCompleteDispatcher;
    /// <summary>
    /// 选择员工完成后发起事件
    /// </summary>
	public static EventDispatcher<EventData> OnSelectComplete
	{
		get
		{
            // Created on first read; OnBtnCorpClickHandle dispatches nothing if no code has read
            // OnSelectComplete.
            if (onSelectCompleteDispatcher == null)
			{
                onSelectCompleteDispatcher = new EventDispatcher<EventData>();
			}
            return FairPrepareUI.onSelectCompleteDispatcher;
		}
	}
    /// <summary>
    /// UI名字
    /// </summary>
    public const string UIName = "FairPrepareUI";
    Button btn_corp;
    Button btn_help;
    FairPrepareItemUI clerk1;
    FairPrepareItemUI clerk2;
    
	public FairPrepareUI(GameObject _assets)
      : base(_assets)
	{
	}

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        btn_corp = UIUtility.GetComponentByChild<Button>(panel, "btn_corp");
        RectTransform bg = UIUtility.GetComponentByChild<RectTransform>(panel, "bg");
        btn_help = UIUtility.GetComponentByChild<Button>(bg, "btn_help");
        RectTransform clerklist = UIUtility.GetComponentByChild<RectTransform>(panel, "clerklist");
        clerk1 = new FairPrepareItemUI(clerklist.Find("clerk1").gameObject);
        clerk2 = new FairPrepareItemUI(clerklist.Find("clerk2").gameObject);
        // Slot listeners are added once here rather than in AddListener, so they persist across
        // ShowUI and HideUI.
        AddClerkItemListener(clerk1);
        AddClerkItemListener(clerk2);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        InitClerkItem();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_corp.onClick.AddListener(OnBtnCorpClickHandle);
        btn_help.onClick.AddListener(OnBtnHelpClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_corp.onClick.RemoveListener(OnBtnCorpClickHandle);
        btn_help.onClick.RemoveListener(OnBtnHelpClickHandle);
    }

    void OnBtnCorpClickHandle()
    {
        // Checks FairManager's list rather than the button state, so the event fires only while at
        // least one clerk is recorded as attending.
        if (BaseSingle<FairManager>.GetInstance().attendClerkList.Count > 0)
        {
            if (onSelectCompleteDispatcher != null)
            {
                onSelectCompleteDispatcher.Dispatcher();
            }
        }
    }

    void OnBtnHelpClickHandle()
    {

    }

    void InitClerkItem()
    {
        clerk1.InitItem();
        clerk2.InitItem();
        // The button starts disabled each time the screen opens, until a clerk choice runs
        // RefreshBtnCorpState.
        btn_corp.interactable = false;
    }

    void AddClerkItemListener(FairPrepareItemUI item)
    {
        // The lambda captures item, so each slot's handler writes into its own slot.
        item.OnClick.AddListener((e) =>
        {
            ClerkListUI.ShowClerkListUI(ClerkListMode.fair, string.Empty, string.Empty);
            ClerkListUI.OnSelectComplete.AddListener(e2 =>
            {
                BaseSingle<UIManager>.GetInstance().HideUI("ClerkListUI");
                ClerkData cda = (ClerkData)e2.GetParameter<ClerkData>("clerkDA");
                // Choosing the clerk already in this slot changes nothing; otherwise any other
                // slot holding that clerk is re-initialized before this slot takes it.
                if (item.clerkDA != cda)
                {
                    if (clerk1.clerkDA == cda)
                    {
                        clerk1.InitItem();
                    }
                    if (clerk2.clerkDA == cda)
                    {
                        clerk2.InitItem();
                    }
                    item.SetData(cda);
                    RefreshBtnCorpState();
                    RefreshAttendClerkList();
                }
            });
        });
    }

    void RefreshBtnCorpState()
    {
        if (clerk1.clerkDA == null && clerk2.clerkDA == null)
        {
            btn_corp.interactable = false;
        }
        else
        {
            btn_corp.interactable = true;
        }
    }

    void RefreshAttendClerkList()
    {
        List<ClerkData> attendClerkList = BaseSingle<FairManager>.GetInstance().attendClerkList;
        // Rebuilt from scratch in slot order, clerk1 then clerk2, so the list holds zero to two
        // entries matching the filled slots.
        attendClerkList.Clear();
        if (clerk1.clerkDA != null)
        {
            attendClerkList.Add(clerk1.clerkDA);
        }
        if (clerk2.clerkDA != null)
        {
            attendClerkList.Add(clerk2.clerkDA);
        }
    }
}
