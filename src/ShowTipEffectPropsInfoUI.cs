/*
 * Fills a tooltip for a props item. It shows profit, floor popularity, four audience bars with the
 * top audience type highlighted, and how many of the item's combos have been taken. InitUI caches
 * the labels and maps keys 1 to 4 to the type children of support. SetData reads every value from
 * the PropsVO and from the combo lookups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowTipEffectPropsInfoUI : BaseUI
{
	Text txt_profit;
	Text txt_combo;
	Text txt_attrib;


	Dictionary<int,RectTransform> supportDic;
	public ShowTipEffectPropsInfoUI(GameObject _assets):base(_assets)
	{
	}
	protected override void InitUI ()
	{
		base.InitUI ();

		RectTransform rt = GetComponentByChild<RectTransform>("stat_profit");
		txt_profit = rt.GetComponentByChild<Text> ("txt_content");
		rt = GetComponentByChild<RectTransform>("stat_combo");
		txt_combo = rt.GetComponentByChild<Text> ("txt_content");
		rt = GetComponentByChild<RectTransform>("stat_attrib");
		txt_attrib = rt.GetComponentByChild<Text> ("txt_content");

		rt = GetComponentByChild<RectTransform>("support");
		supportDic = new Dictionary<int, RectTransform> ();
		for(int i=1;i<5;i++)
		{
			supportDic.Add (i,rt.GetComponentByChild<RectTransform>("type" + i));
		}
	}

	public void SetData(PropsVO pVO)
	{



		txt_profit.text = "<color=#00ff00>"+pVO.profit + "</color>";
		txt_attrib.text = "<color=#00ff00>本层人气+" +pVO.pop+"</color>";

		int v;

			foreach(int i in supportDic.Keys)
			{
				RectTransform rt = supportDic[i];
				// Unlike the case tooltip, there is no fallback here for an audience entry that is
				// missing.
				v = pVO.audience [i];
				// Only the type that matches topAudienceType gets a green label. The others are
				// white.
				if(i==pVO.topAudienceType)
				{
					rt.GetComponentByChild<Text>("txt_type").color = Color.green;

				}
				else
				{
					rt.GetComponentByChild<Text>("txt_type").color = Color.white;

				}
				rt.GetComponentByChild<Text>("txt_score").text = v + "%";
				rt = rt.GetComponentByChild<RectTransform>("img_progress");
				Vector3 size = rt.localScale;
				size.x = v/100.0f;
				rt.localScale = size;
			}
		// The combo text is taken over total, for example 2/5. Total stays 0 when the config
		// returns no combo list for this id.
		int take =StoreUtility.GetTakePropsComboCount(pVO.id);
		int total = 0;
		var list =  BaseSingle<ConfigManager>.GetInstance().GetPropsComboDicWithPID(pVO.id);
		if(list!=null)
		{
			total = list.Count;
		}
		txt_combo.text ="<color=#00ff00>"+ take+"/"+total+"</color>";
	}


}
