/*
 * Records one business day's income items, derives tax from goods profit and a net turnover, and
 * accumulates profit per floor.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreIncomeData : BaseVO {

    // 營業日期.
    public int date;
    // 道具昨日收入.
    public int propsProfit;
    // 商店一楼昨日收入. key:層數; value:營業額
    public Dictionary<int, int> floorProfit;
    // 柜台租金收入.
    public int caseRent;
    // 楼层租金收入.
    public int floorRent;
    // 员工工资支出. 
    public int clerkSalary;

    public StoreIncomeData() { }

    // 計算稅額.
    public int tax {
        get {
            return GameFormulaUtility.GetProfitTax(propsProfit);
        }
    }

    // 總營業額.
    public int turnover {
        get {
            // clerkSalary is added rather than subtracted, and floorProfit is not included. Props
            // 1000, rents 200 and 100, clerkSalary -300 and tax 50 give 950.
            return propsProfit + caseRent + floorRent + clerkSalary - tax;
        }
    }

    public void AddFloorProfit(int floorIndex, int profit) {
        int profitValue = 0;
        // A floor with no entry starts from 0.
        this.floorProfit.TryGetValue(floorIndex, out profitValue);
        profitValue += profit;
        this.floorProfit[floorIndex] = profitValue;
    }
}
