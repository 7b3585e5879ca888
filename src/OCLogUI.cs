/*
 * Modal viewer for the lines held in OCLog.mLines. Showing it joins the lines with a blank line
 * between each, resizes the scroll content to fit, scrolls to the top and sends PAUSE_GAME. Hiding
 * it, including through the confirm button, sends PLAY_GAME.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OC记录UI
/// </summary>
public class OCLogUI : BaseUI
{
	public const string UIName = "OCLogUI";

	private Button btn_confirm;
	private ScrollRect Scroll;
	private RectTransform Content;
	private Text txt;

	public OCLogUI(GameObject _assets)
		: base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		btn_confirm = GetComponentByChild<Button>("btn_confirm");
		Scroll = GetComponentByChild<ScrollRect>("scrView");
		Content = Scroll.transform.GetComponentByChild<RectTransform>("txt_info");
		txt = Content.GetComponent<Text>();

		// Wired once at init, so the button stays connected across shows.
		btn_confirm.onClick.AddListener(OnCloseHandle);
	}

	public override void ShowUI()
	{
		base.ShowUI();

		RenderLog();

		EventData e = new EventData("PAUSE_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();
	}

	public override void HideUI()
	{
		base.HideUI();

		EventData e = new EventData("PLAY_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();
	}

	private void RenderLog()
	{
		string str = string.Empty;
		for (int i = 0, len = OCLog.mLines.Count; i < len; i++)
		{
			// Every line gets two newlines after it, including the last.
			str += OCLog.mLines[i] + "\n\n";
		}
		txt.text = str;

		Vector2 vec = Content.sizeDelta;
		// Content height follows the text's preferred height, so the scroll range covers the whole
		// log.
		vec.y = txt.preferredHeight;
		Content.sizeDelta = vec;

		// 回到顶部
		Scroll.verticalNormalizedPosition = 1;
	}

	private void OnCloseHandle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
	}
}
