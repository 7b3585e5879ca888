using System.Collections.Generic;
using UnityEngine;

public class BaseFairClerkBehavior {

	public FairClerkBehaviorType type;

	protected FairClerkEntity clerkEty;
	protected System.Action fun;


	public BaseFairClerkBehavior(){
	}

	#region 行为池

	/// <summary>
	/// Pool shared by all fair clerks; instances are keyed by the type set in each subclass.
	/// </summary>
	static Dictionary<FairClerkBehaviorType,List<BaseFairClerkBehavior>> behaviorPool = new Dictionary<FairClerkBehaviorType, List<BaseFairClerkBehavior>>();

	/// <summary>
	/// 获取一个新的行为类
	/// </summary>
	/// <returns>The new behavior.</returns>
	/// <param name="type">Type.</param>
	private static BaseFairClerkBehavior GetNewBehavior(FairClerkBehaviorType type){
		switch(type){
		case FairClerkBehaviorType.wait:
			return new FCWaitBehavior();
		case FairClerkBehaviorType.payment:
			return new FCPaymentBehavior();
		case FairClerkBehaviorType.shelves:
			return new FCShelvesBehavior();
		case FairClerkBehaviorType.fixBox:
			return new FCFixBoxBehavior();
		case FairClerkBehaviorType.destructionBox:
			return new FCDestructionBoxBehavior();
		case FairClerkBehaviorType.defenseBox:
			return new FCDefenseBoxBehavior();
		case FairClerkBehaviorType.dizzy:
			return new FCDizzyBehavior();
		case FairClerkBehaviorType.robGuest:
			return new FCRobGuestBehavior();
		case FairClerkBehaviorType.defenseRobGuest:
			return new FCDefenseRobGuestBehavior();
		default:
			return new BaseFairClerkBehavior();
		}
	}


	/// <summary>
	/// 获取一个行为 没有就取 有就存
	/// </summary>
	/// <returns>The behavior.</returns>
	/// <param name="type">Type.</param>
	public static BaseFairClerkBehavior GetBehavior(FairClerkBehaviorType type){
		List<BaseFairClerkBehavior> typeList;
		if(!behaviorPool.TryGetValue(type,out typeList)){
			typeList = new List<BaseFairClerkBehavior> ();
			behaviorPool.Add(type,typeList);
		}
		BaseFairClerkBehavior behavior;
		// Reuses the oldest freed instance of the type, else builds a new one.
		if(typeList.Count > 0){
			behavior = typeList[0];
			typeList.RemoveAt(0);
		}else{
			behavior = GetNewBehavior(type);
		}
		return behavior;
	}

	/// <summary>
	/// 回收一个行为
	/// </summary>
	/// <param name="behavior">Behavior.</param>
	public static void RecoveryBehavior(BaseFairClerkBehavior behavior){
		List<BaseFairClerkBehavior> typeList;
		if(!behaviorPool.TryGetValue(behavior.type,out typeList)){
			typeList = new List<BaseFairClerkBehavior> ();
			behaviorPool.Add(behavior.type,typeList);
		}
		typeList.Add(behavior);
	}
	#endregion

	public virtual void Update(){
		if(fun != null){
			fun();
		}
	}

	public virtual void EnterBehavior(FairClerkEntity _clerkEty){
		clerkEty = _clerkEty;
	}

	public virtual void ExitBehavior(){
		clerkEty = null;
		fun = null;
	}

	/// <summary>
	/// 移动到后门
	/// </summary>
	/// <param name="_moveCallBackFun">Move call back fun.</param>
	protected void MoveToBackstage(System.Action _moveCallBackFun){
		// Layer 2 is in front of the stores; the nearest back door is at x 440 or -440. The doors
		// of layers 0 and 1 are the x values FairStoreEntity.SetClerkLayer puts a clerk at.
		if(clerkEty.layerIndex == 2){//在前场
			Vector2 pos = clerkEty.transform.anchoredPosition;
			if(pos.x > 0 && pos.x <= 440){
				MoveToPos(440,_moveCallBackFun);
			}else if(pos.x <= 0 && pos.x >= -440){
				MoveToPos(-440,_moveCallBackFun);
			}
		}else{
			int index = -1;
			// Odd store indexes sit mirrored to even ones, so the sign of the x target flips.
			if(clerkEty.storeIndex % 2 == 1){
				index = 1;
			}
			if(clerkEty.layerIndex == 0){
				MoveToPos(-440 * index,_moveCallBackFun);
			}else{
				MoveToPos(440 * index,_moveCallBackFun);
			}
		}
	}

	private float targetX;
	private float moveDir;
	private Vector2 oriPos;

	System.Action moveCallBackFun;
	/// <summary>
	/// Only x changes; y stays where the clerk already stands. A target equal to the current x
	/// runs the callback on the next update.
	/// </summary>
	protected void MoveToPos(float _targetX,System.Action _moveCallBackFun){
		targetX = _targetX;
		oriPos = clerkEty.transform.anchoredPosition;
		if(_targetX > oriPos.x){
			moveDir = clerkEty.moveSpeed;
		}else if(_targetX < oriPos.x){
			moveDir = -clerkEty.moveSpeed;
		}else{
			if(_moveCallBackFun != null){
				fun = _moveCallBackFun;
			}else{
				fun = null;
			}
			return;
		}
		moveCallBackFun = _moveCallBackFun;
		fun = MoveFun;
	}

	/// <summary>
	/// 刷新移动速率
	/// </summary>
	public void RefreshMoveSpeed(){
		if(moveDir > 0){
			moveDir = clerkEty.moveSpeed;
		}else{
			moveDir = -clerkEty.moveSpeed;
		}
	}

	private void MoveFun(){
		oriPos.x += Time.deltaTime * moveDir;
		// 到达目标：停在目标上，转去回调（没有回调就停下）
		if((moveDir > 0 && oriPos.x >= targetX) || (moveDir <= 0 && oriPos.x <= targetX)){
			oriPos.x = targetX;
			fun = moveCallBackFun;
			moveCallBackFun = null;
		}
		clerkEty.transform.anchoredPosition = oriPos;
	}
}
