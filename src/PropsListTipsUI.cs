/*
 * A tooltip panel for a prop that shows a popularity gauge, a star level and a percentage for each
 * audience type. There are two SetData overloads, one for store props and one for fair props. A
 * prop on sale reads heat and audience data from its case box, found by caseBoxPos through
 * MyStoreManager or FairManager. Otherwise the data comes from the PropsVO itself. Both overloads
 * then fill the same widgets, drawing the top audience type in green and the others in white.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropsListTipsUI:BaseUI {

	Dictionary<int, RectTransform> supportDic;
	private PopProcessUI popUI;
	private StarsConUI starsUI;

	public PropsListTipsUI(GameObject _assets):base(_assets){

	}

	public static PropsListTipsUI GetNewEntity()
	{
		GameObject assets = GameObject.Instantiate(Resources.Load<GameObject>("UI/PropsListTipsUI"));

		return new PropsListTipsUI(assets);
	}

	protected override void InitUI ()
	{
		base.InitUI ();

		RectTransform supportRT = GetComponentByChild<RectTransform> ("support");
		supportDic = new Dictionary<int, RectTransform> ();
		// Keys 1 to 4 map to children type1 to type4 and are looked up as audience type ids in the
		// audience dictionaries.
		for (int i = 1; i < 5; i++) {
			supportDic.Add (i, UIUtility.GetComponentByChild<RectTransform> (supportRT, "type" + i));
		}

		popUI = new PopProcessUI (transfrom.Find ("PopProcessUI").gameObject);
		starsUI = new StarsConUI (transfrom.Find ("starCon").gameObject);
	}

	public void SetData(StorePropsInfoData spiDA)
	{

		PropsVO _pVO=spiDA.pVO;

		Dictionary<int,int> audience;
		int topAudienceType;

		if (spiDA.IsOnSell) {

			StoreCaseBoxEntityData scbeDA = BaseSingle<MyStoreManager> .GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
			popUI.SetPop (scbeDA.Heat);
			audience = scbeDA.Audience;
			topAudienceType = scbeDA.TopAudienceType;

		} else {
			
			// When the prop is not on sale, the store overload adds this supplier-based value for
			// the prop's supplierID to the prop's own heat.
			int supPop = BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(_pVO.supplierID);
			popUI.SetPop (_pVO.heat + supPop);
			audience = _pVO.audience;
			topAudienceType = _pVO.topAudienceType;
		}


		starsUI.SetStarsCount (_pVO.level);
		// Count and level are both the prop level, so every star shown is lit.
		starsUI.SetStarsLevel (_pVO.level);

		#region 受欢迎程度
		RectTransform tmpType;
		int number;

		foreach (int key in supportDic.Keys) {

			tmpType = supportDic [key];
            
			// Audience types missing from the dictionary show 0%.
			if (audience.ContainsKey (key)) {
				number = audience [key];
			} else {
				number = 0;
			}

			UIUtility.GetComponentByChild<Text> (tmpType, "txt_score").text = number + "%";

			// The panel is reused between calls, so both colours are set on every row; otherwise a
			// row that was green from an earlier prop would stay green.
			if (key == topAudienceType) {
				UIUtility.GetComponentByChild<Text> (tmpType, "txt_score").color = Color.green;
				UIUtility.GetComponentByChild<Text> (tmpType, "txt_type").color = Color.green;
			} else {
				UIUtility.GetComponentByChild<Text> (tmpType, "txt_score").color = Color.white;
				UIUtility.GetComponentByChild<Text> (tmpType, "txt_type").color = Color.white;
			}
		}
		#endregion
	}
    //指定摊位
    public void SetData(FairPropsInfoData fpiDA)
    {
        PropsVO _pVO = fpiDA.pVO;

        Dictionary<int, int> audience;
        int topAudienceType;

        if (fpiDA.IsOnSell)
        {

			// Fair props on sale read their box from FairManager by caseBoxPos.
			FairStoreBoxEntityData scbeDA = BaseSingle<FairManager>.GetInstance().GetFairCaseBoxData(fpiDA.caseBoxPos);
            popUI.SetPop(scbeDA.Heat);
            audience = scbeDA.Audience;
            topAudienceType = scbeDA.TopAudienceType;

        }
        else
        {
           
            // Unlike the store overload, a fair prop that is not on sale uses its raw heat with no
            // supplier value added.
            popUI.SetPop(_pVO.heat);
            audience = _pVO.audience;
            topAudienceType = _pVO.topAudienceType;
        }


        starsUI.SetStarsCount(_pVO.level);
        starsUI.SetStarsLevel(_pVO.level);

        #region 受欢迎程度
        RectTransform tmpType;
        int number;

        foreach (int key in supportDic.Keys)
        {

            tmpType = supportDic[key];

            if (audience.ContainsKey(key))
            {
                number = audience[key];
            }
            else
            {
                number = 0;
            }

            UIUtility.GetComponentByChild<Text>(tmpType, "txt_score").text = number + "%";

            if (key == topAudienceType)
            {
                UIUtility.GetComponentByChild<Text>(tmpType, "txt_score").color = Color.green;
                UIUtility.GetComponentByChild<Text>(tmpType, "txt_type").color = Color.green;
            }
            else
            {
                UIUtility.GetComponentByChild<Text>(tmpType, "txt_score").color = Color.white;
                UIUtility.GetComponentByChild<Text>(tmpType, "txt_type").color = Color.white;
            }
        }
        #endregion
    }
}
