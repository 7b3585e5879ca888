/*
 * Opens store visitors and keeps a per-type list of the open ones for random picks.
 * InitStoreVisitor opens every visitor whose config condition is -1, then calls
 * ClassifyStoreVisitor, which rebuilds the type lists from the game manager's visitor data. The
 * random getters read only those lists, so a visitor opened later can be picked only after the
 * lists are rebuilt.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class VisitorManager : BaseSingle<VisitorManager>
{

    public Dictionary<int, List<StoreVisitorInfoData>> visitorTypeDic;

    public VisitorManager()
    {

    }

    /// <summary>
    /// 初始化商店客源
    /// </summary>
    public void InitStoreVisitor()
    {
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        Dictionary<int, VisitorVO> vVODic = BaseSingle<ConfigManager>.GetInstance().visitorDic;
        StoreVisitorInfoData svi1;
        //查找表格，找到初始化客源
        foreach (VisitorVO vVO in vVODic.Values)
        {
            svi1 = gm.GetStoreVisitorInfoData(vVO.id);
            if(vVO.condition == -1)
            {
                AddNewVisitor(svi1);
            }
        }
        ClassifyStoreVisitor();
    }

    public void ClassifyStoreVisitor()
    {
        // Rebuilt from scratch on each call. Every type present gets a list, which stays empty
        // when none of its visitors is open.
        visitorTypeDic = new Dictionary<int, List<StoreVisitorInfoData>>();

        List<StoreVisitorInfoData> sviList;
        Dictionary<int, StoreVisitorInfoData> sviDic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();

        foreach (StoreVisitorInfoData sviDA in sviDic.Values)
        {
            if (!visitorTypeDic.TryGetValue(sviDA.vVO.type, out sviList))
            {
                sviList = new List<StoreVisitorInfoData>();
                visitorTypeDic.Add(sviDA.vVO.type, sviList);
            }
            
            if(sviDA.isOpen)
            {
                sviList.Add(sviDA);
            }
        }
    }

    public void AddNewVisitor(int id)
    {
        StoreVisitorInfoData sviDA = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoData(id);
        AddNewVisitor(sviDA);
    }

    /// <summary>
    /// Opening clears the visitor's tasks and recreates one closed task per taskDic entry, using
    /// that entry's value as the feedback, so reopening discards earlier task state.
    /// </summary>
    public void AddNewVisitor(StoreVisitorInfoData sviDA)
    {
        sviDA.isOpen = true;
        sviDA.isNew = true;
        sviDA.taskList.Clear();

        //获得任务
        Dictionary<int, int> taskDic = sviDA.vVO.taskDic;
        TaskData taskDA;
        foreach (int id in taskDic.Keys)
        {
            taskDA = new TaskData();
            taskDA.id = id;
            taskDA.feedback = taskDic[id];
            taskDA.isOpen = false;
            sviDA.taskList.Add(taskDA);
        }
    }

    public StoreVisitorInfoData GetRandomVisitorWithType(int type)
    {
        List<StoreVisitorInfoData> sviList;
        // Returns null when the type has no list or no open visitor.
        if (visitorTypeDic.TryGetValue(type, out sviList) && sviList.Count > 0)
        {
            return sviList[UnityEngine.Random.Range(0, sviList.Count)];
        }

        return null;
    }

    public int GetRandomVisitorIdWithType(int type)
    {
        List<StoreVisitorInfoData> sviList;
        // Returns 0 in those same cases.
        if (visitorTypeDic.TryGetValue(type, out sviList) && sviList.Count > 0)
        {
            return sviList[UnityEngine.Random.Range(0, sviList.Count)].id;
        }

        return 0;
    }
}
