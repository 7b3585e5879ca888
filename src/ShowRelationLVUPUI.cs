/*
 * Shows the supplier relationship level-up in three stages. Conversation 103 plays with the
 * supplier, then this panel opens on the pop layer, and on confirm a conversation from entry 104
 * plays, whose completion dispatches OnComplete. RenderPanel stores the supplier id and both
 * levels in fields that the confirm handler and the StarShine coroutine read later, so it must run
 * before either of them. The panel lists props unlocked at the new level, draws one star per
 * relation level, and blinks the newly gained stars until HideUI stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowRelationLVUPUI : BaseUI 
 
{
	private static ShowRelationLVUPUI Instance;

	private static EventDispatcher<EventData> onCompleteDispatcher;

	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (onCompleteDispatcher == null) 
			{
				onCompleteDispatcher = new EventDispatcher<EventData> ();
			}
			return onCompleteDispatcher;
		}
	}

	public new const string UIName = "ShowRelationLVUPUI";

	private Button btn_confirm;
	private Text txt_desc;
	private Text txt_unlock;

	private Text txt_name;							//供应商姓名
	private RectTransform starCon;		//星级的合集
	private Image star;									//星
	private NpcHeadItemUI npcUI;				//供应商头像
	private int currLV;									//当前等级
	private int preLV;									//之前等级
	private List<Image> starList;
	/// <summary>
	/// Created once in InitUI and reused on every showing, so its step counter carries over between
	/// runs.
	/// </summary>
	private IEnumerator starShineEnumerator;
	private int sID;									//供应商ID
	
	public ShowRelationLVUPUI(GameObject _assets) : base(_assets)
	{
	}

	public static void ShowShowRelationLVUPUI(int perLV, int currLV, int sID)
	{
		//对话
		SupplierVO supplVO = ConfigManager.GetInstance().GetSupplierVO(sID);
		int convID = 103; //供应商星级升级 - 对话 [星级]
		ConversationUI.ShowConversationUI (supplVO, convID);
		
		ConversationUI.OnComplete.AddListener ((EventData eda2)=> {
			UIManager.GetInstance ().HideUI (ConversationUI.UIName);
			ConversationUI.OnComplete.RemoveAllListener ();
			UIManager.GetInstance ().ShowUI (ShowRelationLVUPUI.UIName, UIManager.GetInstance ().PopLayer);
			// The levels and id are captured here and passed to RenderPanel only after the opening
			// conversation ends.
			Instance.RenderPanel (perLV, currLV, sID);
		});
	}

	
	protected override void InitUI ()
	{
		base.InitUI ();
		RectTransform pnl_content = GetComponentByChild<RectTransform>("panel");

		btn_confirm = UIUtility.GetComponentByChild<Button> (pnl_content, "btn_confirm");
		//星
		starCon = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "pnl_content");
		txt_name = UIUtility.GetComponentByChild<Text> (starCon, "txt_name");
		// Until this line starCon held pnl_content and was used only to find txt_name; from here
		// on it is the star container.
		starCon = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "starCon");
		star = UIUtility.GetComponentByChild<Image> (starCon, "star");

		//头像
		RectTransform npcUIRectTransform = pnl_content.Find ("NPC") as RectTransform;
		// The head item takes the place of the NPC placeholder: it gets the placeholder's parent,
		// anchors and position, and then the placeholder is destroyed.
		npcUI = NpcHeadItemUI.GetNewEntity ();
		npcUI.transfrom.SetParent(pnl_content);
		npcUI.transfrom.anchorMax = npcUIRectTransform.anchorMax;
		npcUI.transfrom.anchorMin = npcUIRectTransform.anchorMin;
		npcUI.transfrom.anchoredPosition = npcUIRectTransform.anchoredPosition;
		GameObject.Destroy(npcUIRectTransform.gameObject);


		//对话内容
		pnl_content = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "pnl_content");
		pnl_content = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "ani_mask");
		txt_desc = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_desc");
		txt_unlock = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_unlock");

		starList = new List<Image> ();
		starShineEnumerator = StarShine ();
		Instance = this;
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();
		
		EventData e = new EventData (EventEnum.PAUSE_GAME.ToString ());
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();
	}
	
	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
		
		EventData e = new EventData (EventEnum.PLAY_GAME.ToString ());
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();

		// Stops the blinking; the stars keep whichever state StarShine's last step left them in.
		GameRunner.CurrMainRunner.StopCoroutine (starShineEnumerator);
	}
	
	protected override void AddListener ()
	{
		RemoveListener ();
		btn_confirm.onClick.AddListener (OnBtnConfirmClickHandle);
	}
	
	protected override void RemoveListener ()
	{
		btn_confirm.onClick.RemoveListener (OnBtnConfirmClickHandle);
	}
	
	void OnBtnConfirmClickHandle()
	{
		// The panel hides itself before the unlock conversation starts, and that also stops the
		// blinking.
		UIManager.GetInstance ().HideUI (ShowRelationLVUPUI.UIName);

		//供应商解锁剧情对话 - 解锁
		SupplierVO supplVO = ConfigManager.GetInstance().GetSupplierVO(sID);
		ConvContentVO cVO = ConfigManager.GetInstance ().GetConvContentVO (104);
		SceneVO sGysVO = ConfigManager.GetInstance().GetSceneVO(supplVO.location);
		List<string> con = cVO.GetRandomConvContent ();
		// The replacements go into a copy, so the list returned by GetRandomConvContent is left
		// unchanged.
		List<string> list = new List<string>(con);
		for(int i=0;i<list.Count;i++)
		{
			// Example: "[location]" in a line becomes the name of the scene at the supplier's
			// location.
			list[i] = list[i].Replace("[location]",sGysVO.name);
		}
		ConversationUI.ShowConversationUI (supplVO, list);

		ConversationUI.OnComplete.AddListener ((EventData eda2)=> {
			UIManager.GetInstance ().HideUI (ConversationUI.UIName);
			ConversationUI.OnComplete.RemoveAllListener ();
			
			if(onCompleteDispatcher != null)
			{
				onCompleteDispatcher.Dispatcher(null);
			}
		});
	}

	void RenderPanel(int _perLV, int _currLV, int _sID)
	{
		// Stored for later reads by OnBtnConfirmClickHandle (sID) and StarShine (preLV, currLV).
		sID = _sID;
		currLV = _currLV;
		preLV = _perLV;

		//基本信息
		SupplierData supplDA = GameManager.GetInstance().GetSupplier(sID);
		SupplierVO supplVO = ConfigManager.GetInstance().GetSupplierVO(sID);
		npcUI.SetData (supplVO);
		npcUI.SetName ("供应商");
		txt_name.text = supplVO.name;
		txt_desc.text = "累计销售 <color=#00ff00>" + supplDA.sellCount + "</color> 件商品，亲密度上升！";
		List<PropsVO> pvList = ConfigManager.GetInstance ().GetPropsWithSupplier(sID);
		string unlockStr = string.Empty;
		foreach(PropsVO pv in pvList)
		{
			// A prop is announced only when its relation level equals the new level exactly. For
			// example, with currLV 3, props with relation 3 are listed but not those with relation
			// 2, and the listed ids are also added to the supplier's newList.
			if(pv.relation == currLV)
			{
				unlockStr += pv.ColorName + " 解锁！\n";
				supplDA.newList.Add(pv.id);
			}
		}
		txt_unlock.text = unlockStr;

		//星级
		for(int i=0;i < supplVO.relation.Count;i++)
		{
			Image star1;
			// Stars are cloned from the template only when the list is too short, so later
			// showings reuse earlier clones. One star is drawn per entry in supplVO.relation.
			if(i >= starList.Count)
			{
				star1 = GameObject.Instantiate(star.gameObject).GetComponent<Image> ();
				star1.transform.SetParent(starCon);
				star1.transform.localScale = Vector3.one;
				star1.gameObject.SetActive(true);
				starList.Add(star1);
			}else
			{
				star1 = starList[i];
			}
			
			// Stars above currLV are grey; with currLV 3, stars 1 to 3 are lit and 4 onward are grey.
			if(i+1 > currLV)
			{ 
				star1.material = Resources.Load<Material>("Shader/DefaultGray");
			}else
			{
				star1.material = null;
			}
		}

		// Resumes the shared enumerator. Because it is never recreated, a later showing continues
		// the same step count.
		GameRunner.CurrMainRunner.StartCoroutine (starShineEnumerator);
	}

	IEnumerator StarShine()
	{
		int step = 0;
		while(true)
		{
			// Even steps turn the gained stars grey and odd steps restore them, switching every
			// half second. For example, preLV 2 and currLV 4 blink indexes 2 and 3, which are
			// stars three and four.
			if(step % 2 == 0)
			{
				for(int i = preLV;i < currLV; i++)
				{
					starList[i].material = Resources.Load<Material>("Shader/DefaultGray");
				}
			}else
			{
				for(int i = preLV;i < currLV; i++)
				{
					starList[i].material =null;
				}
			}
			step++;
			yield return new WaitForSeconds (0.5f);
		}
	}
}
