/*
 * Each store clerk action is a pooled object whose per-frame work sits in the fun delegate: each
 * Update call runs fun, and a behavior moves to its next step by swapping fun. GetBehavior reuses
 * a pooled instance of the requested type or builds one through GetNewBehavior, and
 * RecoveryBehavior files an instance back under its own type. MoveToPos installs MoveFun as fun;
 * on arrival the stored callback becomes fun, so the next step starts on the following Update.
 * ClerkFree ends an action by reporting the clerk idle and switching it to waiting.
 */
using UnityEngine;
using System.Collections.Generic;


/*
 * 营业员行为
 */
public class BaseStoreClerkBehavior {

	/// <summary>
	/// This is the key RecoveryBehavior files the instance under; a subclass that never sets it
	/// lands in the list of the enum's default value, not its own type.
	/// </summary>
	public StoreClerkBehaviorType type;

	protected StoreClerkEntity clerkEty;

	//行为处理函数
	protected System.Action fun;


	/// <summary>
	/// The movement state is shared by MoveToPos, MoveFun and RefreshMoveSpeed, and one instance
	/// tracks one move at a time, so a new MoveToPos replaces the previous target and callback.
	/// </summary>
	float targetX;

	/// <summary>
	/// Signed speed: positive moves right, and zero or negative moves left.
	/// </summary>
	float moveDir;

	Vector2 oriPos;

	System.Action callBackFun;

	public BaseStoreClerkBehavior(){

	}

	/// <summary>
	/// 对象池：按类型存放回收的行为，GetBehavior 再取出复用
	/// </summary>
	static Dictionary<StoreClerkBehaviorType,List<BaseStoreClerkBehavior>> behaviorPool = new Dictionary<StoreClerkBehaviorType, List<BaseStoreClerkBehavior>>();

	/// <summary>
	/// 类型对应的行为类；没有列出的类型得到什么都不做的基础行为
	/// </summary>
	public static BaseStoreClerkBehavior GetNewBehavior(StoreClerkBehaviorType type){
		switch (type) {
		case StoreClerkBehaviorType.wait:
			return new SCWaitBehavior ();
		case StoreClerkBehaviorType.payment:
			return new HotFix.SCPaymentBehavior ();
		case StoreClerkBehaviorType.shelves:
			return new HotFix.SCShelvesBehavior ();
		case StoreClerkBehaviorType.dischargeCargo:
			return new SCDischargeCargoBehavior ();
		case StoreClerkBehaviorType.buildingCase:
			return new SCBuildingCaseBehavior ();
		case StoreClerkBehaviorType.buildingFrontCase:
			return new SCBuildingFrontCaseBehavior ();
		case StoreClerkBehaviorType.newGay:
			return new SCNewGayBehavior ();
		case StoreClerkBehaviorType.fire:
			return new SCFireBehavior ();
		case StoreClerkBehaviorType.startWork:
			return new SCStartWorkBehavior ();
		case StoreClerkBehaviorType.stopWork:
			return new SCStopWorkBehavior ();
		case StoreClerkBehaviorType.mission:
			return new SCDoMissionBehavior ();
		case StoreClerkBehaviorType.startFair:
			return new SCStartFairBehavior ();
		case StoreClerkBehaviorType.stopFair:
			return new SCStopFairBehavior ();
		case StoreClerkBehaviorType.tired:
			return new SCTiredBehavior ();
		case StoreClerkBehaviorType.rest:
			return new SCRestBehavior ();
		case StoreClerkBehaviorType.smoke:
			return new SCSmokeBehavior ();
		default:
			return new BaseStoreClerkBehavior ();
		}
	}

	/// <summary>
	/// 取池里该类型的第一个行为，池空时新建
	/// </summary>
	public static BaseStoreClerkBehavior GetBehavior(StoreClerkBehaviorType type){
		List<BaseStoreClerkBehavior> list;
		// Each type gets its list on first use, in both GetBehavior and RecoveryBehavior, so the
		// pool needs no setup.
		if (!behaviorPool.TryGetValue (type, out list)) {
			list = new List<BaseStoreClerkBehavior> ();
			behaviorPool.Add (type, list);
		}
		BaseStoreClerkBehavior behavior;
		if (list.Count > 0) {
			// Takes from the front, so the oldest recycled instance is reused first; it keeps any
			// field its ExitBehavior did not clear.
			behavior = list [0];
			list.RemoveAt (0);
		} else {
			behavior = GetNewBehavior (type);
		}
		return behavior;
	}

	/// <summary>
	/// 按行为自己的 type 回收，所以子类要在构造里设好 type
	/// </summary>
	public static void RecoveryBehavior(BaseStoreClerkBehavior behavior){
		List<BaseStoreClerkBehavior> list;
		if (!behaviorPool.TryGetValue (behavior.type, out list)) {
			list = new List<BaseStoreClerkBehavior> ();
			behaviorPool.Add (behavior.type, list);
		}
		list.Add (behavior);
	}

	public virtual void Update () {
		if (fun != null) {
			fun();
		}
	}

	public virtual void EnterBehavior(StoreClerkEntity _clerkEty){
		clerkEty = _clerkEty;
	}

	/// <summary>
	/// 清掉店员和移动回调，回收后的行为不再指向上一个店员
	/// </summary>
	public virtual void ExitBehavior(){
		clerkEty = null;
		fun = null;
		callBackFun = null;
	}

	/// <summary>
	/// 在街上（第6层）走到 x = 440；其它层走到较近的一边，+440 或 -440
	/// </summary>
	protected void MoveToBackstage(System.Action _moveCallBackFun){
		if(clerkEty.layerIndex == 6){
			MoveToPos(440,_moveCallBackFun);
		}else{
			// This local shadows the oriPos field, so the movement state is not touched here. A
			// clerk beyond ±440 on a non-street layer matches neither branch: no move starts and
			// fun is left as it was.
			Vector2 oriPos = clerkEty.transform.anchoredPosition;
			if (oriPos.x > 0 && oriPos.x <= 440){
				MoveToPos(440,_moveCallBackFun);
			}else if(oriPos.x <= 0 && oriPos.x >= -440){
				MoveToPos(-440,_moveCallBackFun);
			}
		}
	}

	/// <summary>
	/// 以店员的移动速度水平走到 _targetX
	/// </summary>
	protected void MoveToPos(float _targetX,System.Action _moveCallBackFun){
		MoveToPos (_targetX, _moveCallBackFun, clerkEty.moveSpeed);
	}

	/// <summary>
	/// 以给定速度水平走到 _targetX；moveDir 带速度和方向，到达后回调从下一次 Update 开始执行
	/// </summary>
	protected void MoveToPos(float _targetX,System.Action _moveCallBackFun,float _speed){
		targetX = _targetX;
		oriPos = clerkEty.transform.anchoredPosition;
		// An equal x takes the else branch with a negative moveDir. Example: at 440 with target
		// 440, the first MoveFun steps to slightly below 440, sees x <= target, clamps to 440 and
		// hands over to the callback.
		if (_targetX > oriPos.x) {
			moveDir = _speed;
		}else{
			moveDir = -_speed;
		}
		// The callback may be null; on arrival fun then becomes null and the behavior idles.
		callBackFun = _moveCallBackFun;
		fun = MoveFun;
	}

	void MoveFun(){
		// Example: speed 200 and deltaTime 0.02 give 4-unit steps; from x 0 toward 10 the third
		// step reaches 12 and is clamped to 10.
		oriPos.x += Time.deltaTime * moveDir;
		// 到达目标：停在目标上，转去回调（没有回调就停下）
		if ((moveDir > 0 && oriPos.x >= targetX) || (moveDir <= 0 && oriPos.x <= targetX)) {
			oriPos.x = targetX;
			fun = callBackFun;
			callBackFun = null;
		}
		clerkEty.transform.anchoredPosition = oriPos;
	}

	/// <summary>
	/// 保持方向，换成店员的新速度
	/// </summary>
	public void RefreshMoveSpeed(){
		// Only the sign of the old value is kept, and a zero moveDir counts as leftward.
		if (moveDir > 0) {
			moveDir = clerkEty.moveSpeed;
		} else {
			moveDir = - clerkEty.moveSpeed;
		}
	}

	/// <summary>
	/// 店员空闲：交回调度登记，并转入等待行为
	/// </summary>
	protected void ClerkFree(){
		// ExitBehavior 会清掉 clerkEty，先留住
		StoreClerkEntity ety = clerkEty;
		ety.mgr.executeMgr.ClerkFree (ety);
		ety.ChangeBehavior (StoreClerkBehaviorType.wait);
	}
}
