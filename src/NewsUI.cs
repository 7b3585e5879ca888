/*
 * Shows a paged news dialog with a typewriter effect. ShowNewsUI opens the window through
 * UIManager and fills it. Each string in the page list is revealed character by character by a
 * GameRunner. The first click reveals the whole page and the next click moves on, and when the
 * pages run out the window hides itself. Showing pauses the game, and hiding resumes it, then
 * fires and clears OnHide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

///通知对话窗口（世界报）
public class NewsUI : BaseUI
{
	private static NewsUI Instance;

	/// <summary>
	/// Static and one-shot: HideUI fires it and then removes all its listeners, so callers must
	/// subscribe again for each showing.
	/// </summary>
	private static EventDispatcher<EventData> onHideDispatcher;

	public const string UIName = "NewsUI" ;
	
	private Text txt_title;
	private Text txt_next;
	private Text txt_content;
	private Button btn;

	private List<string> talkList;

	private GameRunner runner;
	
	private int strIndex;
	private string currStr;
	private float strInterval;
	
	private System.Action clickFun;

	public NewsUI(GameObject _assets): base(_assets)
	{
	}

	public static void ShowNewsUI(NewsVO data)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
		Instance.SetData(data);
	}

	public static EventDispatcher<EventData> OnHide
	{
		get
		{
			if (onHideDispatcher == null)
			{
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher; 
		}
	}


	protected override void InitUI()
	{
		base.InitUI();

		txt_content = GetComponentByChild<Text>("txt_content");
		txt_title = GetComponentByChild<Text>("txt_title");
		txt_next = GetComponentByChild<Text>("txt_next");
		btn = GetComponentByChild<Button>("btn");
		runner = new GameRunner(OnRunnerHnalde, 0f, 0f);
		Instance = this;
	}
	
	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
		EventData eda = new EventData("PAUSE_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
	}
	
	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
		// Drops the pending click action so that a stale click does nothing after hiding.
		clickFun = null;

		if (onHideDispatcher != null)
		{
			onHideDispatcher.Dispatcher (null);
			onHideDispatcher.RemoveAllListener ();
		}
		EventData eda = new EventData("PLAY_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
	}

	protected override void AddListener()
	{
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHandle);
	}
	
	protected override void RemoveListener()
	{
		btn.onClick.RemoveListener(OnBtnClickHandle);
	}
	
	private void OnBtnClickHandle()
	{
		if(clickFun != null)
			clickFun();
	}

	private void SetData(NewsVO vo)
	{
		txt_title.text = vo.title;
		SetTalkContent(vo.contentList);
	}


    /** 设置对话内容 */
    public void SetTalkContent(List<string> tl)
    {
        // 拷贝列表
        talkList = new List<string>(tl);
		// 显示对话内容
		SetNextTalkString();
    }

	/** 显示下一条对话内容 */
	private void SetNextTalkString()
	{
		//如果没有了下一段文字则结束对话
		if (talkList.Count <= 0)
		{
			BaseSingle<UIManager>.GetInstance().HideUI(UIName);
			return;
		}

		// Pages are taken from the front of the copy made in SetTalkContent and removed from it,
		// so the caller's list is left untouched.
		currStr = talkList[0];
		talkList.RemoveAt(0);
		
		strIndex = 0;
		runner.Start();
		
		// The first click after this skips the typing and shows the full page.
		clickFun = ShowAllStr;
		txt_content.text = string.Empty;
		txt_next.gameObject.SetActive(false);
	}

	private void ShowAllStr()
	{
		txt_content.text = currStr;
		
		runner.Stop();
		clickFun = SetNextTalkString;
		txt_next.gameObject.SetActive(true);
	}
	
	private void OnRunnerHnalde(float t)
	{
		// Advances at most one step per call, once 0.01 s has passed, so on slow frames the typing
		// runs at frame rate instead.
		strInterval -= Time.deltaTime;
		if(strInterval <= 0)
		{
			strInterval = 0.01f;
			strIndex ++;
			if(strIndex >= currStr.Length)
			{
				ShowAllStr();
			}
			else
			{
				// A rich-text tag is jumped over up to its second '>', so the opening tag, the
				// text and the closing tag appear together. For example, in "a<b>hi</b>c" strIndex
				// goes from 1 to 10, and the text shows "a<b>hi</b>" at once, never a half-written
				// tag.
				if(currStr.Substring(strIndex,1) == "<")
				{
					int l = 2;
					while(l > 0)
					{
						if(currStr.Substring(strIndex,1) == ">")
						{
							l--;
						}
						strIndex++;
						if(strIndex >= currStr.Length)
						{
							ShowAllStr();
							return;
						}
					}
				}
				string s = currStr.Substring(0,strIndex);
				txt_content.text = s;
			}
		}
	}
}
