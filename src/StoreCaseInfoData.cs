/*
 * Tracks how many cases of one type the store owns and which slots they occupy. The id setter
 * loads the CaseVO.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreCaseInfoData : BaseVO {

    // 箱子string表數據
    public CaseVO cVO;
    // 箱子數量.
    public int storeCount;

    // 當前框內的道具位置
    // 位置Key: floorIndex,caseIndex,boxIndex 
    public List<string> casePosList;

    public bool isNew;
    
    public StoreCaseInfoData() { }

    public new int id {
        get {
            return base.id;
        }
        set {
            this.cVO = ConfigManager.GetInstance().GetCaseVO(value);
            base.id = value;
        }
    }

    public void SetCase(string pos) {
        // A position already listed is ignored, so each slot string is counted once.
        int index = this.casePosList.IndexOf(pos);
        if (index == -1) {
            // 增加
            this.casePosList.Add(pos);
        }
    }

    public void UnSetCase(string pos) {
        this.casePosList.Remove(pos);
    }

    public int RemainCount {
        get {
            // Owned minus placed, so storeCount 3 with two positions gives 1. Nothing clamps the
            // result at zero.
            return storeCount - casePosList.Count;
        }
    }

    public override void CleanUp() {
        base.CleanUp();
        this.casePosList.Clear();
        this.casePosList = null;
    }
}
