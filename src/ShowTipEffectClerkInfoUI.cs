/*
 * Shows a clerk's detail panel: six attributes, each rendered as a colour-tagged score with a rank
 * label, and a row of skill slots. InitUI resolves the six attribute rows by child name. It also
 * builds a pool of six skill items under the skills content container, hidden at first. SetData
 * rewrites every score and rank and reuses that pool, showing only as many slots as the clerk's
 * skill capacity allows and hiding the rest. It can therefore be called again for different clerks
 * without creating new objects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShowTipEffectClerkInfoUI : BaseUI{

    private Text txt_speedScore;
    private Text txt_speedRank;

    private Text txt_cashierScore;
    private Text txt_cashierRank;

    private Text txt_eloqScore;
    private Text txt_eloqRank;
    
    private Text txt_arrangeScore;
    private Text txt_arrangeRank;

    private Text txt_carryScore;
    private Text txt_carryRank;
        
    private Text txt_restockScore;
    private Text txt_restockRank;

    /// <summary>
    /// Parent for the pooled skill items; they are attached here once in InitUI.
    /// </summary>
    private RectTransform skillCon;
    /// <summary>
    /// Pool of six entries; SetData indexes it 0 to 5, so its loop bound must match the count
    /// created in InitUI.
    /// </summary>
    private List<ClerkSkillItemUI> skillList;

    public ShowTipEffectClerkInfoUI(GameObject _assets) : base(_assets) {
        
    }
    
    protected override void InitUI() {
        base.InitUI();

        // Every attribute row uses the same child names txt_rank and txt_score, so only the row
        // name differs.
        RectTransform speedRTF = GetComponentByChild<RectTransform>("speed");
        txt_speedRank = speedRTF.GetComponentByChild<Text>("txt_rank");
        txt_speedScore = speedRTF.GetComponentByChild<Text>("txt_score");
        
        RectTransform cashierRTF = GetComponentByChild<RectTransform>("cashier");
        txt_cashierRank = cashierRTF.GetComponentByChild<Text>("txt_rank");
        txt_cashierScore = cashierRTF.GetComponentByChild<Text>("txt_score");

        RectTransform eloqRTF = GetComponentByChild<RectTransform>("eloq");
        txt_eloqRank = eloqRTF.GetComponentByChild<Text>("txt_rank");
        txt_eloqScore = eloqRTF.GetComponentByChild<Text>("txt_score");
        
        RectTransform arrangeRTF = GetComponentByChild<RectTransform>("arrange");
        txt_arrangeRank = arrangeRTF.GetComponentByChild<Text>("txt_rank");
        txt_arrangeScore = arrangeRTF.GetComponentByChild<Text>("txt_score");

        RectTransform carryRTF = GetComponentByChild<RectTransform>("carry");
        txt_carryRank = carryRTF.GetComponentByChild<Text>("txt_rank");
        txt_carryScore = carryRTF.GetComponentByChild<Text>("txt_score");

        RectTransform restockRTF = GetComponentByChild<RectTransform>("restock");
        txt_restockRank = restockRTF.GetComponentByChild<Text>("txt_rank");
        txt_restockScore = restockRTF.GetComponentByChild<Text>("txt_score");

        RectTransform skillsRTF = GetComponentByChild<RectTransform>("skills");
        skillCon = skillsRTF.GetComponentByChild<RectTransform>("content");
        skillList = new List<ClerkSkillItemUI>();
        ClerkSkillItemUI item;
        // Items are hidden right after creation so no empty slot shows before the first SetData.
        for (int i = 0; i < 6; i++) {
            item = ClerkSkillItemUI.GetNewEntity();
            item.SetParent(skillCon);
            item.HideUI();
            skillList.Add(item);
        }
    }

    public void SetData(ClerkData cDA) {
        // The numeric score is passed twice: once as the value that picks the colour, and once,
        // converted to a string, as the text to wrap.
        string showS = ClerkFormulaUtility.AddClerkScoreRankColor(cDA.speed, cDA.speed + string.Empty);
        txt_speedScore.text = showS;
        // sizeDelta is a Vector2 read here into a Vector3 and written back, which keeps only x and
        // y. Setting x to preferredWidth sizes the rect to the width of the score text just
        // assigned.
        Vector3 deltaSize = txt_speedScore.rectTransform.sizeDelta;
        deltaSize.x = txt_speedScore.preferredWidth;
        txt_speedScore.rectTransform.sizeDelta = deltaSize;
        // The same four steps repeat for each of the other five attributes below.
        txt_speedRank.text = ClerkFormulaUtility.ClerkScoreRank(cDA.speed);

        showS = ClerkFormulaUtility.AddClerkScoreRankColor(cDA.cashier, cDA.cashier + string.Empty);
        txt_cashierScore.text = showS;
        deltaSize = txt_cashierScore.rectTransform.sizeDelta;
        deltaSize.x = txt_cashierScore.preferredWidth;
        txt_cashierScore.rectTransform.sizeDelta = deltaSize;
        txt_cashierRank.text = ClerkFormulaUtility.ClerkScoreRank(cDA.cashier);
        
        showS = ClerkFormulaUtility.AddClerkScoreRankColor(cDA.eloq, cDA.eloq + string.Empty);
        txt_eloqScore.text = showS;
        deltaSize = txt_eloqScore.rectTransform.sizeDelta;
        deltaSize.x = txt_eloqScore.preferredWidth;
        txt_eloqScore.rectTransform.sizeDelta = deltaSize;
        txt_eloqRank.text = ClerkFormulaUtility.ClerkScoreRank(cDA.eloq);
        
        showS = ClerkFormulaUtility.AddClerkScoreRankColor(cDA.arrange, cDA.arrange + string.Empty);
        txt_arrangeScore.text = showS;
        deltaSize = txt_arrangeScore.rectTransform.sizeDelta;
        deltaSize.x = txt_arrangeScore.preferredWidth;
        txt_arrangeScore.rectTransform.sizeDelta = deltaSize;
        txt_arrangeRank.text = ClerkFormulaUtility.ClerkScoreRank(cDA.arrange);
        
        showS = ClerkFormulaUtility.AddClerkScoreRankColor(cDA.carry, cDA.carry + string.Empty);
        txt_carryScore.text = showS;
        deltaSize = txt_carryScore.rectTransform.sizeDelta;
        deltaSize.x = txt_carryScore.preferredWidth;
        txt_carryScore.rectTransform.sizeDelta = deltaSize;
        txt_carryRank.text = ClerkFormulaUtility.ClerkScoreRank(cDA.carry);
        
        showS = ClerkFormulaUtility.AddClerkScoreRankColor(cDA.restock, cDA.restock + string.Empty);
        txt_restockScore.text = showS;
        deltaSize = txt_restockScore.rectTransform.sizeDelta;
        deltaSize.x = txt_restockScore.preferredWidth;
        txt_restockScore.rectTransform.sizeDelta = deltaSize;
        txt_restockRank.text = ClerkFormulaUtility.ClerkScoreRank(cDA.restock);
        
        ClerkSkillItemUI item;
        // Example: skillMaxCount 4 with two skills fills slots 0 and 1 with those skills, gives
        // slots 2 and 3 the value -1, and hides slots 4 and 5; a capacity above six still shows
        // only six slots.
        for (int i = 0; i < 6; i++) {
            item = skillList[i];
            if (i < cDA.skillMaxCount) {
                if (i < cDA.skills.Count) {
                    item.setData(cDA.skills[i]);
                } else {
                    // -1 is passed for a slot the clerk can hold but has not filled.
                    item.setData(-1);
                }

                item.ShowUI();
                // Selection is cleared on every refresh so a highlight from a previous clerk does
                // not carry over.
                item.SetSelect(false);
            } else {
                item.HideUI();
            }
        }
    }
}
