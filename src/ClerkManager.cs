/*
 * Resolves clerk missions and the nightly and periodic upkeep of every clerk. CompleteClerkMission
 * sends each mission type to one private handler. That handler rolls a result from the clerk's
 * ability and may add a reward event to a shared list. The manager then adds the success or
 * failure event, any level-up event and a final completion function, and sends them all in that
 * order. RecoveryClerkHp and RefreshClerkState walk the game manager's clerk dictionary and count
 * bad refreshes in a row. At three they raise fatigue feedback, or start a raise-request
 * conversation and dialog that can remove the clerk.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 员工管理类
/// </summary>
public class ClerkManager : BaseSingle<ClerkManager>
{

    #region 员工官方商店任务相关

    /// <summary>
    /// 完成挖人任务
    /// </summary>
    public void CompleteClerkMission(ClerkData clerkDA, ClerkMissionVO cmVO)
    {
        // Every event for this completion is gathered here and sent together at the end, so the
        // order in which events are added is the order in which they are sent.
        List<EventData> eventList = new List<EventData>();

        EventData eventDA = null;
        // Stays false for a type outside 1 to 5, so such a mission is reported as a failure but
        // still queues the completion function.
        bool isSuccese = false;
        //1改变员工癖好
        if (cmVO.type == 1)
        {
            // Type 1 always succeeds and adds no reward event of its own.
            isSuccese = Complete改变员工癖好Mission(clerkDA, eventList);
        }
        //2挖掘优秀人才
        else if (cmVO.type == 2)
        {
            isSuccese = Complete挖掘优秀人才Mission(clerkDA, cmVO, eventList);
        }
        //3签约明星商品
        else if (cmVO.type == 3)
        {
            isSuccese = Complete签约明星商品Mission(clerkDA, cmVO, eventList);
        }
        //4寻找高级设施
        else if (cmVO.type == 4)
        {
            isSuccese = Complete寻找高级设施Mission(clerkDA, cmVO, eventList);
        }
        //5扩展客源
        else if (cmVO.type == 5)
        {
            isSuccese = Complete扩展客源Mission(clerkDA, cmVO, eventList);
        }

        if (isSuccese)
        {
            eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
            eventDA.SetParameter("clerkDA", clerkDA);
            eventDA.SetParameter("cmVO", cmVO);
            eventDA.SetParameter("type", GameFunctionBufferType.clerkMissionSuccess);
            eventList.Add(eventDA);
        }
        else
        {
            eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
            eventDA.SetParameter("clerkDA", clerkDA);
            eventDA.SetParameter("cmVO", cmVO);
            eventDA.SetParameter("type", GameFunctionBufferType.clerkMissionFail);
            eventList.Add(eventDA);
        }
        // Each handler adds at most one reward event, and it does so before the result event is
        // added. Reversing the list therefore puts the success or failure event first, with the
        // reward right after it. The level-up and completion events are appended after the
        // reversal, so they stay at the end.
        eventList.Reverse();

        // Experience is gained only below level 6 and never from type 1 missions. The level itself
        // is not changed here; reaching the threshold that GetLevelUpExp gives for the current
        // level only queues a level-up event carrying the clerk.
        if (clerkDA.lv < 6 && cmVO.type != 1)
        {
            clerkDA.exp += ClerkFormulaUtility.ClerkMissionCompleteExp();

            if (clerkDA.exp >= ClerkFormulaUtility.GetLevelUpExp(clerkDA.lv))
            {
                eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
                eventDA.SetParameter("type", GameFunctionBufferType.clerkLVUP);
                eventDA.SetParameter("clerkDA", clerkDA);
                eventList.Add(eventDA);
            }
        }

        eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
        eventDA.SetParameter("type", GameFunctionBufferType.bufferFun);
        // CLERK_MISSION_COMPLETE is sent from inside this queued function rather than directly,
        // and only then is the continuation fun that the buffer passed in called.
        eventDA.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate(System.Action fun)
        {
            //发送任务完成事件
            BaseSingle<EventManager>.GetInstance().Send("CLERK_MISSION_COMPLETE");
            fun();
        });
        eventList.Add(eventDA);

        //发送所有事件
        foreach (EventData ed in eventList)
        {
            ed.Send();
        }
        eventList.Clear();
    }

    /// <summary>
    /// 1改变员工癖好
    /// </summary>
    private bool Complete改变员工癖好Mission(ClerkData clerkDA, List<EventData> tipList)
    {
        return true;
    }

    /// <summary>
    /// 2挖掘优秀人才
    /// </summary>
    private bool Complete挖掘优秀人才Mission(ClerkData clerkDA, ClerkMissionVO cmVO, List<EventData> tipList)
    {
        // The clerk's value for the ability named by the mission selects the rate table.
        // GetRandomDicKey then picks an education type from it, and a key of 0 counts as failure
        // with no new clerk.
        int abilityValue = ClerkFormulaUtility.GetClerkAbilityWithTypeName(clerkDA, cmVO.ability);
        Dictionary<int, int> rateDic = ClerkFormulaUtility.Get挖掘优秀人才Rate(abilityValue);

        //获得最终出现员工的学历
        int eduType = GameFormulaUtility.GetRandomDicKey(rateDic);

        if (eduType == 0)
        {
            return false;
        }

        // The new clerk only travels in the newClerk event; nothing here puts it into the game's
        // clerk dictionary.
        ClerkData newClerkDA = ClerkFormulaUtility.CreateClerkDataWithEduType(eduType);

        EventData eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
        eventDA.SetParameter("type", GameFunctionBufferType.newClerk);
        eventDA.SetParameter("clerkDA", newClerkDA);
        tipList.Add(eventDA);
        return true;
    }

    /// <summary>
    /// 3签约明星商品
    /// </summary>
    private bool Complete签约明星商品Mission(ClerkData clerkDA, ClerkMissionVO cmVO, List<EventData> tipList)
    {
        int abilityValue = ClerkFormulaUtility.GetClerkAbilityWithTypeName(clerkDA, cmVO.ability);
        Dictionary<int, int> rateDic = ClerkFormulaUtility.Get签约明星商品Rate(abilityValue);

        //签约商品的难度1-5
        int supplierLevel = GameFormulaUtility.GetRandomDicKey(rateDic);

        // A key of 0 from the rate table means failure; any other key is the supplier level used
        // to fetch candidate products.
        if (supplierLevel == 0)
        {
            return false;
        }

        List<PropsVO> pVOList = BaseSingle<ConfigManager>.GetInstance().GetPropsWithNoSupplierLevel(supplierLevel);
        //随机取一个商品，如果得到的商品已经签约了，就依次向后找
        while (pVOList.Count > 0)
        {
            // Each pick is removed from the list, so every product is tried at most once. When all
            // of them are already signed, the loop ends and the mission fails.
            PropsVO p = pVOList[UnityEngine.Random.Range(0, pVOList.Count)];
            pVOList.Remove(p);
            StorePropsInfoData pDA = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(p.id);
            if (pDA.isSign != true)
            {
                //成功签约
                EventData eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
                eventDA.SetParameter("type", GameFunctionBufferType.newProps);
                eventDA.SetParameter("pVO", pDA.pVO);
                tipList.Add(eventDA);

                // The props data is marked both signed and new, so a later run of this mission
                // skips this product.
                pDA.isNew = true;
                pDA.isSign = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 4寻找高级设施
    /// </summary>
    private bool Complete寻找高级设施Mission(ClerkData clerkDA, ClerkMissionVO cmVO, List<EventData> tipList)
    {
        int abilityValue = ClerkFormulaUtility.GetClerkAbilityWithTypeName(clerkDA, cmVO.ability);
        Dictionary<int, int> rateDic = ClerkFormulaUtility.Get寻找高级设施Rate(abilityValue);

        //商店级别1-6
        int caseLevel = GameFormulaUtility.GetRandomDicKey(rateDic);

        // A key of 0 fails the mission; any other key is a case level, and one case of that level
        // is chosen at random.
        if (caseLevel == 0)
        {
            return false;
        }
        List<CaseVO> cVOList = BaseSingle<ConfigManager>.GetInstance().GetCaseListWithLevel(caseLevel);
        CaseVO cVO = cVOList[UnityEngine.Random.Range(0, cVOList.Count)];
        StoreCaseInfoData caseDA = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(cVO.id);

        // isNew is raised only when the first copy arrives. For example, a storeCount of 0 becomes
        // 1 with isNew set, while a count of 2 just becomes 3.
        if (caseDA.storeCount == 0)
        {
            caseDA.isNew = true;
        }

        caseDA.storeCount++;

        EventData eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
        eventDA.SetParameter("type", GameFunctionBufferType.newCase);
        eventDA.SetParameter("caseVO", caseDA.cVO);
        tipList.Add(eventDA);

        return true;
    }

    /// <summary>
    /// 5扩展客源
    /// </summary>
    private bool Complete扩展客源Mission(ClerkData clerkDA, ClerkMissionVO cmVO, List<EventData> tipList)
    {
        int abilityValue = ClerkFormulaUtility.GetClerkAbilityWithTypeName(clerkDA, cmVO.ability);
        Dictionary<int, int> rateDic = ClerkFormulaUtility.Get扩展客源Rate(abilityValue);

        //要开启的客源类型1-6
        int visitorLevel = GameFormulaUtility.GetRandomDicKey(rateDic);

        // A key of 0 fails the mission before any visitor is looked up.
        if (visitorLevel == 0)
        {
            return false;
        }

        Dictionary<int, StoreVisitorInfoData> svDic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        // Candidates come from the config list for condition -2. A candidate counts as already
        // open when its id is a key of the store visitor dictionary.
        List<VisitorVO> vVOList = BaseSingle<ConfigManager>.GetInstance().GetVisitorWithCondition(-2);

        //一次只开启一种
        while (vVOList.Count > 0)
        {
            //随机取一个顾客，如果得到的顾客已经开启，就依次向后找
            VisitorVO vVO = vVOList[UnityEngine.Random.Range(0, vVOList.Count)];
            vVOList.Remove(vVO);

            // Only the first candidate drawn that is not yet open gets opened, through
            // VisitorManager.AddNewVisitor, so one mission opens at most one visitor.
            if (svDic.ContainsKey(vVO.id) != true)
            {
                BaseSingle<VisitorManager>.GetInstance().AddNewVisitor(vVO.id);

                EventData eventDA = new EventData("ADD_GAME_FUNCTION_BUFFER");
                eventDA.SetParameter("type", GameFunctionBufferType.newVisitor);
                eventDA.SetParameter("vVO", vVO);
                tipList.Add(eventDA);

                return true;
            }
        }

        return true;
    }
    #endregion

    /// <summary>
    /// 恢复员工体力值
    /// </summary>
    public void RecoveryClerkHp()
    {
        // The fatigue check reads hp before the overnight gain. Three calls in a row with hp at or
        // below 0 take tiredFeedback to -3, and that call and each later one while hp stays
        // non-positive adds fatigue feedback. Any call with positive hp resets the count to 0.
        Dictionary<int, ClerkData> clerkDic = BaseSingle<GameManager>.GetInstance().GetClerkDic();

        foreach (ClerkData clerkDA in clerkDic.Values)
        {
            //体力小于或者等于0则累计疲劳
            if (clerkDA.hp <= 0)
            {
                clerkDA.tiredFeedback--;
                if (clerkDA.tiredFeedback <= -3)
                {
                    BaseSingle<FeedbackManager>.GetInstance().Add员工疲劳Feedback(clerkDA.headAssets);
                }
            }
            else
            {
                clerkDA.tiredFeedback = 0;
            }

            // The overnight gain is added and the sum is clamped to 0 to 1000; for example, 950
            // plus a gain of 100 is stored as 1000.
            int hp = clerkDA.hp + ClerkFormulaUtility.Get过夜增加体力(clerkDA);
            clerkDA.hp = Mathf.Clamp(hp, 0, 1000);
        }
    }

    /// <summary>
    /// 刷新员工状态
    /// </summary>
    public void RefreshClerkState()
    {
        // A clerk is underpaid when salary is below 80 percent of defaultSalary, truncated to an
        // int. With defaultSalary 1000 the bound is 800, so a salary of 799 counts and 800 does
        // not.
        Dictionary<int, ClerkData> clerkDic = BaseSingle<GameManager>.GetInstance().GetClerkDic();

        foreach (ClerkData clerkDA in clerkDic.Values)
        {
            //工资不足则涨工资
            if (clerkDA.salary < (int)(clerkDA.defaultSalary * 0.8f))
            {
                // Underpaid refreshes count down. At -1 and -2 owed-pay feedback is added. At -3
                // or below the raise request starts and the mood and ability refresh is skipped
                // for that clerk. A refresh with sufficient pay leaves the counter as it is.
                clerkDA.salaryFeedback--;
                if (clerkDA.salaryFeedback <= -3)
                {
                    //涨工资，当不同意自动离职
                    ApplyForAPayIncrease(clerkDA);
                    continue;
                }
                else
                {
                    BaseSingle<FeedbackManager>.GetInstance().Add员工欠薪Feedback(clerkDA.headAssets);
                }
            }
            //刷新心情指数
            clerkDA.RefreshMoodTendency();

            //刷新员工的状态属性提升
            clerkDA.RefresStateAbliltyPlus();

        }
    }

    //涨工资的联系会话
    private void ApplyForAPayIncrease(ClerkData cDA)
    {
        //对话联系
        EventData eda = new EventData("ADD_GAME_FUNCTION_BUFFER");
        // The whole exchange runs inside one buffered function: the request conversation, then the
        // yes/no dialog, then the reply conversation. The continuation fun is called only at the
        // end of that chain.
        eda.SetParameter("type", GameFunctionBufferType.bufferFun);
        eda.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate(System.Action fun)
        {
            // Conversation 130 holds the request. Its lines are copied before [defaultSalary] is
            // replaced, so the list returned by GetRandomConvContent is not altered.
            ConvContentVO ccVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(130);
            List<string> strList = ccVO.GetRandomConvContent();
            //当前工资
            strList = new List<string>(strList);
            for (int i = 0; i < strList.Count; i++)
            {
                string txt = strList[i];
                txt = txt.Replace("[defaultSalary]", cDA.defaultSalary + string.Empty);
                strList[i] = txt;
            }

            ConversationUI.ShowConversationUI(cDA, strList);
            // OnComplete is a shared static dispatcher, so each stage removes all listeners as
            // soon as it fires. Otherwise this handler would run again when the next conversation
            // in the chain ends.
            ConversationUI.OnComplete.AddListener(delegate(EventData eda2)
            {
                BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
                ConversationUI.OnComplete.RemoveAllListener();


                // Shows confirm and cancel with no close button and the two labels given last; the
                // message shows the current salary and the requested defaultSalary.
                DialogUI.ShowDialog("消息", "你的员工" + cDA.ColorName + "要求加薪:" + cDA.salary + "→<color=#00ff00>" + cDA.defaultSalary + "</color>", new Action<DialogUIResult>(delegate(DialogUIResult obj)
                {
                    if (obj == DialogUIResult.Confirm)
                    {
                        // Accepting sets pay to defaultSalary, resets the underpaid counter and
                        // picks reply conversation 131.
                        cDA.salary = cDA.defaultSalary;
                        cDA.salaryFeedback = 0;
                        ccVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(131);
                    }
                    else
                    {
                        // Refusing marks the clerk fired, sends FIRE_CLERK, removes the clerk
                        // through the game manager and picks reply conversation 132. Here eda
                        // reuses the captured outer variable, whose buffer event was already sent
                        // when the request began.
                        cDA.isFire = true;
                        eda = new EventData("FIRE_CLERK");
                        eda.SetParameter("clerkDA", cDA);
                        eda.Send();
                        eda.CleanUp();
                        BaseSingle<GameManager>.GetInstance().RemoveClerk(cDA);
                        ccVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(132);

                    }

                    ConversationUI.ShowConversationUI(cDA, ccVO.GetRandomConvContent());

                    ConversationUI.OnComplete.AddListener(delegate(EventData eda3)
                    {
                        BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
                        ConversationUI.OnComplete.RemoveAllListener();

                        // The continuation runs only after the reply conversation has been
                        // dismissed.
                        fun();
                    });
                }), true, false, "同意加薪", "滚！");
            });
        });

        // Only the buffer entry is sent here; nothing is shown until that entry runs.
        eda.Send();
    }
}
