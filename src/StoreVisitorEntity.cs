/*
 * One visitor on screen: it owns the visitor image and a talk bubble and runs one pooled behavior
 * at a time. Per-frame Update calls go through a single multicast delegate that combines the
 * behavior's Update with the talk timer. StoreVisitorMgr handles placement and recycling, so layer
 * changes and Recovery go through mgr.
 */
using System;
using UnityEngine;

public class StoreVisitorEntity
{
	public StoreVisitorMgr mgr;
	public VisitorImageUI assets;
	private TalkUI talkUI;
	public StoreVisitorEntityData data;
	private float talkTime;
	private BaseStoreVisitorBehavior currBehavior;
	/// <summary>
	/// Setting moveSpeed makes the current behavior refresh.
	/// </summary>
	private float _moveSpeed = 200f;
	public int visitorType;
	public int layerIndex;
	public int floorIndex;

	private Action behaviorFun;

	public StoreVisitorEntity(StoreVisitorEntityData _data, StoreVisitorMgr _mgr ) 
	{
		data = _data;
		mgr = _mgr;

		VisitorVO vVO = data.sviDA.vVO;

		assets = VisitorImageUI.GetNewEntity();
		assets.SetImage(vVO.icon);

		talkUI = TalkUI.GetNewEntity();
		talkUI.SetParent(assets.transfrom);
		talkUI.transfrom.localScale = Vector3.one;
		talkUI.transfrom.anchoredPosition = new Vector2(-50, 130);
		talkUI.HideUI();

		visitorType = vVO.type;
	}

	//改变状态
	public void ChangeBehavior(StoreVisitorBehaviorType type) 
	{
		if (currBehavior != null) 
		{
			// Asking for the current type keeps the running behavior.
			if (currBehavior.type == type) 
			{
				return;
			}
			// The old behavior is unhooked, exited and returned to the pool before the new one is
			// fetched and entered, so only one behavior's Update runs.
			behaviorFun -= currBehavior.Update;

			currBehavior.ExitBehavior();
			BaseStoreVisitorBehavior.RecoveryBehavior(currBehavior);

		}

		currBehavior = BaseStoreVisitorBehavior.GetBehavior(type);
		behaviorFun += currBehavior.Update;
		currBehavior.EnterBehavior(this);
		
	}

	//改变所处楼层或所处楼层之外的位置层次，用于逛店时计算位置以及其他基于楼层的逻辑处理
	public void ChangeLayer(int _floor, int _layer) 
	{
		mgr.SetVisitorLayer(this, _floor, _layer);
	}

	//获取状态处理
	public BaseStoreVisitorBehavior GetBehavior() 
	{
		return currBehavior;
	}

	//获取道具在左边或右边
	public float GetPropsPosX(StoreCaseBoxEntityData boxEtyDA)
	{
		float caseOffX = boxEtyDA.itemUI.transfrom.anchoredPosition.x;

		// Even case indexes shift the position 330 to the left.
		if (boxEtyDA.caseIndex % 2 == 0) 
		{
			caseOffX -= 330;
		}

		return caseOffX;
	}

	//获取陈列柜在左偏移还是右偏移
	public float GetCasePosX(int caseIndex) 
	{
		// Even index gives -150 and odd gives 150; e.g. caseIndex 3 gives 150.
		int mod = caseIndex % 2;

		if (mod == 0) 
		{
			return -150;
		} 
		else 
		{
			return 150;
		}
	}

	//参数传入 true 翻转为左，false翻转为右侧
	public void SetFlipX(bool boo) 
	{
		Vector3 scale = this.assets.img_icon.transform.localScale;
		if (boo) 
		{
			scale.x = -Mathf.Abs(scale.x);
		} 
		else 
		{
			scale.x = Mathf.Abs(scale.x);
		}

		this.assets.img_icon.transform.localScale = scale;
	}

	public void Recovery() 
	{
		mgr.RecoveryVisitor(this);
	}

	public void Update() 
	{
		if (behaviorFun != null) 
		{
			this.behaviorFun();
		}
	}

	public void ShowTalk(String str)
	{
		if (IsShowLayer) 
		{
			this.talkUI.SetTalkString(str);
			this.talkUI.ShowUI();
			// The bubble stays for one second, counted down in WaitTalkOver.
			this.talkTime = 1;
			// Removing before adding means a second ShowTalk only restarts the time and does not
			// register the timer twice.
			behaviorFun -= this.WaitTalkOver;
			behaviorFun += this.WaitTalkOver;
		}
	}

	private void WaitTalkOver()
	{
		this.talkTime -= Time.deltaTime;
		if (this.talkTime <= 0)
		{
			this.talkUI.HideUI();
			behaviorFun -= this.WaitTalkOver;
		}
	}

	public void SetParent(RectTransform parent) {
		this.assets.SetParent(parent);
		this.assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
	}

	public bool IsShowLayer 
	{
		get 
		{
			// Floors 0 and 6 always count as shown; any other floor only when it is
			// MyStoreManager's current floor.
			return floorIndex == 0 || floorIndex == 6 || floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex;
		}
	}

	#region 外部接口
	/// <summary>
	/// 获取UI对象
	/// </summary>
	/// <value>The transform.</value>
	public RectTransform transform
	{
		get{return this.assets.transfrom;}
	}
	#endregion

	/// <summary>
	/// 移动速度
	/// </summary>
	public float moveSpeed
	{
		get
		{
			return this._moveSpeed;
		}
		set
		{
			this._moveSpeed = value;

			if (currBehavior != null) 
			{
				this.currBehavior.RefreshMoveSpeed();
			}
		}
	}

	public void CleanUp() 
	{
		talkUI.CleanUp();
		talkUI = null;
		assets.CleanUp();
		assets = null;

		// A running behavior is exited and pooled before the data is cleaned up.
		if (currBehavior != null) 
		{
			this.currBehavior.ExitBehavior();
			BaseStoreVisitorBehavior.RecoveryBehavior(currBehavior);
			this.currBehavior = null;
		}

		mgr = null;
		data.CleanUp();
		data = null;

		behaviorFun = null;
	}
}
