/*
 * Plays the guide-completed screen and grants the step's rewards. ShowShowTipGuideDoneUI hides
 * every part of the panel, then a coroutine on the main GameRunner reveals it in timed stages:
 * first the panel, then one row per condition entry, then the description and rewards, and last
 * the continue button. Rewards are applied to GameManager as they are shown. Clicking the button
 * plays the closing animation, hides the window after one second and fires OnComplete. The game is
 * paused while the window is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

///显示新手指导完成界面
public class ShowTipGuideDoneUI : BaseUI
{
	private static ShowTipGuideDoneUI Instance;
	
	private static EventDispatcher<EventData> onCompleteDispatcher;
	
	public const string UIName = "ShowTipGuideDoneUI" ;
	
	private RectTransform panel;
	
	private Button btn;
	private Text txt_next;
	private RectTransform itemCon;
	private Text txt_desc;
	private RectTransform rewardCon;
	private Text txt_costCash;
	private Text txt_costCoin;
	
	
	private Animator animator;
	private Text txt_case;


	/// <summary>
	/// Pooled rows that grow to the largest condition count seen so far. RenderPanel hides them
	/// all, and rows are shown again only as needed.
	/// </summary>
	private List<ShowTipGuideDoneItemUI> itemList;
	
	
	public ShowTipGuideDoneUI(GameObject _assets): base(_assets)
	{
	}
	
	public static void ShowShowTipGuideDoneUI(GuideVO gVO)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
		Instance.RenderPanel(gVO);
	}

	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return onCompleteDispatcher; 
		}
	}
	
	
	protected override void InitUI()
	{
		base.InitUI();
		
		panel = GetComponentByChild<RectTransform>("panel");
		
		btn = UIUtility.GetComponentByChild<Button>(panel,"btn");
		txt_next = UIUtility.GetComponentByChild<Text>(panel,"txt_next");
		itemCon = UIUtility.GetComponentByChild<RectTransform>(panel,"itemCon");
		txt_desc = UIUtility.GetComponentByChild<Text>(panel,"txt_desc");
		rewardCon = UIUtility.GetComponentByChild<RectTransform>(panel,"rewardCon");
		txt_costCash = UIUtility.GetComponentByChild<Text>(rewardCon,"txt_costCash");
		txt_costCoin = UIUtility.GetComponentByChild<Text>(rewardCon,"txt_costCoin");
		
		
		animator = panel.GetComponent<Animator>();
		txt_case = UIUtility.GetComponentByChild<Text>(panel,"txt_case");


		itemList = new List<ShowTipGuideDoneItemUI>();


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
		EventData eda = new EventData("PLAY_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
	}
	
	protected override void AddListener()
	{
		RemoveListener();
		btn.onClick.AddListener(OnBtnConfirmClickHandle);
	}
	
	protected override void RemoveListener()
	{
		btn.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}
	
	private void OnBtnConfirmClickHandle()
	{
		GameRunner.CurrMainRunner.StartCoroutine(OverPanel());
	}
	
	//动画播放
	private void RenderPanel(GuideVO gVO)
	{
		// Every part starts hidden, so a reopened window does not flash the previous step's rows
		// and rewards.
		panel.gameObject.SetActive(false);
		animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/ShowTipGuideDoneUI_1");

		txt_desc.gameObject.SetActive(false);
		rewardCon.gameObject.SetActive(false);
		itemCon.gameObject.SetActive(false);
		txt_next.gameObject.SetActive(false);
		btn.gameObject.SetActive(false);
		txt_case.gameObject.SetActive(false);

		txt_costCoin.text = string.Empty;
		txt_costCash.text = string.Empty;
		foreach (ShowTipGuideDoneItemUI s in itemList)
		{
			s.HideUI();
		}
		
		GameRunner.CurrMainRunner.StartCoroutine(RunningPanel(gVO));
	}
	
	private IEnumerator RunningPanel(GuideVO gVO)
	{
		yield return new WaitForSeconds(0.5f);
		
		panel.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		
		itemCon.gameObject.SetActive(true);
		Dictionary<int,string> content = gVO.content;
		int index = 0;
		foreach (int i in content.Keys)
		{
			ShowTipGuideDoneItemUI item;
			// Creates a row only when the pool is too small. For example, with 2 pooled rows and 3
			// entries, rows 0 and 1 are reused and a third row is created.
			if(index >= itemList.Count)
			{
				item = ShowTipGuideDoneItemUI.GetNewEntity();
				item.SetParent(itemCon);
				itemList.Add(item);
			}
			else
			{
				item = itemList[index];
			}
			item.ShowUI();
			item.txt_content.text = content[i];
			index ++;
			// Each row appears 0.5 s after the previous one.
			yield return new WaitForSeconds(0.5f);
		}
		
		txt_desc.gameObject.SetActive(true);
		rewardCon.gameObject.SetActive(true);
		
		// Yielding the nested enumerator waits for every reward step to finish before the button
		// appears.
		yield return AddGuideReward(gVO);
		txt_next.gameObject.SetActive(true);
		btn.gameObject.SetActive(true);
	}
	
	//添加指导奖励
	private IEnumerator AddGuideReward(GuideVO gVO)
	{
		GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
		
		List<string> reward = gVO.reward;
		string rewardCase = string.Empty;
		foreach (string s in reward)
		{
			// Each reward has the form "type,value". For example, "1,500" adds 500 Money and shows
			// 500, and "2,30" adds 30 Coin. Only cash and coin rewards pause for 0.5 s.
			string[] arr = s.Split(',');
			switch(arr[0])
			{
			case "1":
				int num = int.Parse(arr[1]);
				gameMgr.Money += num;
				txt_costCash.text = num+string.Empty;
				txt_costCash.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				break;
			case "2":
				num = int.Parse(arr[1]);
				gameMgr.Coin += num;
				txt_costCoin.text = num+string.Empty;
				txt_costCoin.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				break;
			case "3":
				// Only the part before the first '_' is used as the case id. Each case reward adds
				// one to the stock and one line to the case list.
				string[] arr2 = arr[1].Split('_');
				StoreCaseInfoData sciDA = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(int.Parse(arr2[0]));
				rewardCase += sciDA.cVO.ColorName+"×1\n";
				// Marks the case as new only when none were held before this reward.
				if(sciDA.storeCount == 0)
				{
					sciDA.isNew = true;
				}
				sciDA.storeCount++;
				break;
			case "4":
				int sceneID = int.Parse(arr[1]);
				// Opens the scene and queues a new-scene buffer entry with the scene's config.
				// Scene 12 also adds a game function.
				gameMgr.GetOpenSceneList().Add(sceneID);


				EventData eda = new EventData("ADD_GAME_FUNCTION_BUFFER");
				eda.SetParameter("type",GameFunctionBufferType.newScene);
				eda.SetParameter("sVO",BaseSingle<ConfigManager>.GetInstance().GetSceneVO(sceneID));
				eda.Send();

				if(sceneID == 12)
				{
					gameMgr.AddGameFunction(GameFunctionType.新_火车站);
				}
				break;
			case "5":
				gameMgr.AddGameFunction(GameFunctionType.店铺路线);

				eda = new EventData("ADD_GAME_FUNCTION_BUFFER");
				eda.SetParameter("type",GameFunctionBufferType.bufferFun);
				// The queued delegate sends REFRESH_GAME_FUNCTION, then calls the continuation it
				// was passed.
				eda.SetParameter("fun",new GameFunctionBufferExecuteDelegate(
					(System.Action fun)=>{
						BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
						fun();
					}));
				eda.Send();
				break;
			case "6":
				gameMgr.AddGameFunction(GameFunctionType.外出);
				
				eda = new EventData("ADD_GAME_FUNCTION_BUFFER");
				eda.SetParameter("type",GameFunctionBufferType.bufferFun);
				eda.SetParameter("fun",new GameFunctionBufferExecuteDelegate(
					(System.Action fun)=>{
						BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
						fun();
					}));
				eda.Send();
				break;
			}
		}

		// Case rewards are shown as one block after the loop. The label is resized to its
		// preferred width and height so that every line fits.
		if(rewardCase != string.Empty)
		{
			txt_case.gameObject.SetActive(true);
			txt_case.text = rewardCase;
			Vector2 tempV = txt_case.rectTransform.sizeDelta;
			tempV.x = txt_case.preferredWidth;
			tempV.y = txt_case.preferredHeight;
			txt_case.rectTransform.sizeDelta = tempV;
		}
	}
	
	private IEnumerator OverPanel()
	{
		txt_case.gameObject.SetActive(false);
		// Swaps in the closing animation and waits one second for it before hiding the window.
		animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/ShowTipGuideDoneUI_2");
		yield return new WaitForSeconds(1);
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);

		// Fired after the window is hidden; its listeners are kept between showings.
		if(onCompleteDispatcher != null)
			onCompleteDispatcher.Dispatcher (null);
	}
}
