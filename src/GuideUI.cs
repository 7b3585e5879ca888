/*
 * Shows the current guide's steps as a vertical list of reusable items, and redraws it whenever
 * UPDATE_GUIDE_VIEW fires while the view is visible. RenderPanel reads GameManager's current guide
 * data. It reuses or creates one item per content key and marks each one complete or not. It then
 * sizes the panel to the widest item and the row count, and hides any leftover items. When there
 * is no current guide, it asks UIManager to hide this view.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 指引UI
/// </summary>
public class GuideUI : BaseUI
{
	public const string UIName = "GuideUI";

	private RectTransform panel;

	private RectTransform itemCon;
	/// <summary>
	/// Pool of item views kept across renders. It only grows; surplus entries are hidden instead of
	/// removed.
	/// </summary>
	private List<GuideItemUI> itemList;

	public GuideUI(GameObject _assets)
		: base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		panel = this.GetComponentByChild<RectTransform>("panel");

		itemCon = panel.GetComponentByChild<RectTransform>("itemCon");
		itemList = new List<GuideItemUI>();
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();

		RenderPanel();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
	}

	protected override void AddListener()
	{
		// Added on show and removed on hide, so guide updates redraw the list only while the view
		// is open.
		eventMgr.AddListener("UPDATE_GUIDE_VIEW", OnUpdateGuideViewHanlde);
	}

	protected override void RemoveListener()
	{
		eventMgr.RemoveListener("UPDATE_GUIDE_VIEW", OnUpdateGuideViewHanlde);
	}

	private void OnUpdateGuideViewHanlde(EventData e)
	{
		RenderPanel();
	}

	/// <summary>
	/// 渲染面板
	/// </summary>
	private void RenderPanel()
	{
		GuideData guideDat = BaseSingle<GameManager>.GetInstance().CurrGuideData;
		// No active guide means there is nothing to list, so the view asks UIManager to hide
		// itself and skips the rest.
		if(guideDat == null)
		{
			BaseSingle<UIManager>.GetInstance().HideUI(UIName);
			return;
		}

		int index = 0;
		float maxWidth = 0;
		GuideItemUI item;
		Dictionary<int, string>.KeyCollection keys = guideDat.gVO.content.Keys;
		foreach (int key in keys)
		{
			if (index >= itemList.Count)
			{
				item = GuideItemUI.GetNewEntity();
				item.SetParent(itemCon);
				itemList.Add(item);
			}
			else
				item = itemList[index];

			item.ShowUI();
			item.SetContent(guideDat.gVO.content[key]);
			item.SetComplete(guideDat.IsGuideItemComplete(key));

			// Panel width tracks the widest item, read after SetContent so it reflects the new
			// text.
			if (item.GetWidth() > maxWidth) maxWidth = item.GetWidth();

			index++;
		}

		// 设置当前面板大小
		Vector2 vct2 = panel.sizeDelta;
		vct2.x = maxWidth;
		// Height is 24 per row plus 50. Three steps give 3 * 24 + 50 = 122.
		vct2.y = keys.Count * 24 + 50;
		panel.sizeDelta = vct2;

		// 超量
		if(itemList.Count > index)
		{
			for (int i = index; i < itemList.Count; i++)
			{
				itemList[i].HideUI();
			}
		}
	}
}
