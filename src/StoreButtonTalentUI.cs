/*
 * Shows the store talent planning progress on the store button and flags new plans. RenderView
 * either hides the progress bar and waits for the "START_STPRE_PLANNING" event, or shows the bar
 * and follows gameMgr.onGameTimeChange. Each time tick refills the bar; once it is full and
 * TalentManager.FinishStoreTalent returns true, the handler unsubscribes and renders again.
 * OpenStore starts this cycle and CloseStore removes both listeners. RenderView also switches on
 * the ani_new animation when any store plan is marked isNew.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreButtonTalentUI : BaseUI
{
    GameObject obj;
    Image sld;
    GameObject ani_new;
    GameManager gameMgr;
    public StoreButtonTalentUI(GameObject _assets)
        : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        obj = transfrom.Find("sld").gameObject;
        sld = UIUtility.GetComponentByChild<Image>(obj.transform, "sld");
        ani_new = transfrom.Find("ani_new").gameObject;
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    public void OpenStore()
    {
        RenderView();
    }

    public void CloseStore()
    {
        RemoveListener();
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    protected override void RemoveListener()
    {
        // Both listeners are removed so neither keeps firing after the store closes.
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);//移除可能存在的侦听
        eventMgr.RemoveListener("START_STPRE_PLANNING", OnStartStorePlanningHandle);
    }

    private void RenderView()
    {
        TalentData tData = gameMgr.CurrTalentData;
        // A null talent means nothing is being planned, so the bar stays hidden until the planning
        // event arrives.
        if (tData == null)
        {
            obj.SetActive(false);
            eventMgr.AddListener("START_STPRE_PLANNING", OnStartStorePlanningHandle);
        }
        else
        {
            obj.SetActive(true);
            float totalTime = tData.tVO.time;
            // The fill is the elapsed fraction of the planning time. With tVO.time 100,
            // completeTime 150 and GameTime 120, (150 - 120) / 100 = 0.3, so fillAmount becomes
            // 0.7.
            float timeOffSet = (tData.completeTime - gameMgr.GameTime) / totalTime;
            timeOffSet = 1-timeOffSet;
            sld.fillAmount = timeOffSet;
            gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        }

        //检查是否有标识新的图纸
        int newPlanCnt = 0;
        List<PlanData> storePlanList = new List<PlanData>(gameMgr.GetStorePlanDic().Values);
        foreach (PlanData pData in storePlanList)
        {
            if (pData.isNew)
            {
                newPlanCnt++;
            }
        }

        //有新图纸则播放标识动画
        if (newPlanCnt > 0)
        {
            ani_new.SetActive(true);
        }
        else
        {
            ani_new.SetActive(false);
        }
        
    }

    /// <summary>
    /// 规划冷却时间变化
    /// </summary>
    private void OnGameTimeChangeHandle(EventData e)
    {
        TalentData tData = gameMgr.CurrTalentData;
        float totalTime = tData.tVO.time;
        float timeOffSet = (tData.completeTime - gameMgr.GameTime) / totalTime;
        timeOffSet = 1 - timeOffSet;
        sld.fillAmount = timeOffSet;

        // Image clamps fillAmount to the range 0..1, so this test passes once game time reaches
        // completeTime.
        if (sld.fillAmount >= 1)
        {
            // If finishing fails, the listener stays attached and the check repeats on the next
            // time change.
            if (BaseSingle<TalentManager>.GetInstance().FinishStoreTalent())
            {
                gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);

                RenderView();
            }
        }
    }

    /// <summary>
    /// 开始规划
    /// </summary>
    private void OnStartStorePlanningHandle(EventData e)
    {
        // This listener fires only once: it is removed first, and the bar is then driven by the
        // time listener instead.
        eventMgr.RemoveListener("START_STPRE_PLANNING", OnStartStorePlanningHandle);

        obj.SetActive(true);
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        TalentData tData = gameMgr.CurrTalentData;
        float totalTime = tData.tVO.time;
        float timeOffSet = (tData.completeTime - gameMgr.GameTime) / totalTime;
        timeOffSet = 1 - timeOffSet;
        sld.fillAmount = timeOffSet;
    }
}
