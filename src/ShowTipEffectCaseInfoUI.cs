/*
 * Fills a tooltip for a facility case. It shows the upkeep, the description, either a stock line
 * or a floor popularity line, four audience-type bars and an effect-range widget. InitUI must run
 * before SetData. It caches the stat labels, builds a CaseEffectRangeUI under the effRangeItemUI
 * node, and maps keys 1 to 4 to the type children of support. SetData walks those keys, reading
 * each audience percentage and any feedback bonus from the CaseVO.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowTipEffectCaseInfoUI : BaseUI
{
	
	GameObject stat_stock;



	Text txt_stock;
	Text txt_salaryPrice;

	GameObject stat_pop;
	Text txt_pop;
	Text txt_desc;


	Dictionary<int,RectTransform> supportDic;
	CaseEffectRangeUI effectRangeUI;

	public ShowTipEffectCaseInfoUI(GameObject _assets):base(_assets)
	{
	}
	protected override void InitUI ()
	{
		base.InitUI ();

		RectTransform rt = GetComponentByChild<RectTransform>("stat_salary");
		txt_salaryPrice = rt.GetComponentByChild<Text> ("txt_content");
		rt = GetComponentByChild<RectTransform>("stat_pop");
		stat_pop = rt.gameObject;
		txt_pop = rt.GetComponentByChild<Text> ("txt_content");
		rt = GetComponentByChild<RectTransform>("stat_stock");
		stat_stock = rt.gameObject;
		txt_stock = rt.GetComponentByChild<Text> ("txt_content");
		rt = GetComponentByChild<RectTransform>("stat_effRange");
		rt = rt.GetComponentByChild<RectTransform>("effRangeItemUI");
		// A new range widget is instantiated for each tooltip and parented to the placeholder. It
		// is reset to zero position and unit scale so it sits at the placeholder's origin.
		effectRangeUI = CaseEffectRangeUI.GetNewEntity ();
		effectRangeUI.SetParent(rt);
		effectRangeUI.transfrom.anchoredPosition = Vector2.zero;
		effectRangeUI.transfrom.localScale = Vector3.one;


		rt = GetComponentByChild<RectTransform>("support");
		supportDic = new Dictionary<int, RectTransform> ();
		// Keys 1 to 4 inclusive. SetData iterates only these.
		for(int i=1;i<5;i++)
		{
			supportDic.Add (i,rt.GetComponentByChild<RectTransform>("type" + i));
		}
		txt_desc = GetComponentByChild<Text> ("txt_desc");
	}

	public void SetData(CaseVO caseVO)
	{
		
		txt_salaryPrice.text = caseVO.maintain + string.Empty;
		txt_desc.text = caseVO.desc;


		// Types 1 and 17 show stock parsed from effect: the second comma-separated field is split
		// on ^, so "a,5^2" shows 5×2. That field must exist and contain a ^ for the indexing to
		// succeed.
		if (caseVO.type == 1 || caseVO.type == 17) {
			stat_stock.SetActive (true);
			stat_pop.SetActive (false);
			string[] strs = caseVO.effect.Split (',');
			strs=strs[1].Split ('^');
			txt_stock.text = "<color=#00ff00>" +strs[0]+ "×"+strs[1]+ "</color>";

		} else {
			stat_stock.SetActive (false);
			stat_pop.SetActive (true);
			// A positive popularity gets an explicit plus, a negative one carries its own minus
			// sign, and zero shows the no-bonus text.
			if(caseVO.addPop>0)
			{
				txt_pop.text = "<color=#00ff00>本层人气+" + caseVO.addPop + "</color>";
			}
			else if(caseVO.addPop<0)
			{
				txt_pop.text = "<color=#00ff00>本层人气" + caseVO.addPop + "</color>";
			}
			else
			{
				txt_pop.text = "无加成";
			}
		}
		
		int v;
		int feedback;

		foreach(int i in supportDic.Keys)
		{
			RectTransform rt = supportDic[i];

			// An audience type that is missing from audience counts as 0%.
			if(caseVO.audience.ContainsKey(i))
			{
				v = caseVO.audience [i];
			}
			else
			{
				v = 0;
			}
			// When a feedback entry exists, it is shown as +value and the tips label is hidden.
			// Without one, the tips label is shown instead.
			if(caseVO.audFeedback.TryGetValue(i,out feedback))
			{
				rt.Find("txt_tips").gameObject.SetActive(false);
				rt.Find("txt_feedback").gameObject.SetActive(true);
				rt.GetComponentByChild<Text>("txt_feedback").text = "+"+ feedback;
			}
			else
			{
				rt.Find("txt_tips").gameObject.SetActive(true);
				rt.Find("txt_feedback").gameObject.SetActive(false);

			}

		
			rt.GetComponentByChild<Text>("txt_score").text = v + "%";
			// rt now points to the progress bar, whose x scale is the percentage divided by 100,
			// so 45 gives 0.45.
			rt = rt.GetComponentByChild<RectTransform>("img_progress");
			Vector3 size = rt.localScale;
			size.x = v/100.0f;
			rt.localScale = size;
		}


		effectRangeUI.SetRange (caseVO.effRange);

	}


}
