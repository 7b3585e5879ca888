/*
 * Pools visitor behaviors by type and supplies the horizontal walking that concrete behaviors
 * build on. A behavior keeps its current per-frame step in fun, which Update calls. MoveToPos
 * points fun at MoveFun, and when the target x is reached MoveFun swaps fun to the caller's
 * callback so the next frame runs it. MoveToBackstage picks that target from the visitor's layer
 * and store index; pooling works as for store behaviors.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseFairVisitorBehavior {

	public FairVisitorBehaviorType type;

	protected FairVisitorEntity visitorEty;
	protected System.Action fun;


	public BaseFairVisitorBehavior(){
	}

	#region 行为池

	static Dictionary<FairVisitorBehaviorType,List<BaseFairVisitorBehavior>> behaviorPool = new Dictionary<FairVisitorBehaviorType, List<BaseFairVisitorBehavior>>();
	
	/// <summary>
	/// 获取一个新的行为类
	/// </summary>
	/// <returns>The new behavior.</returns>
	/// <param name="type">Type.</param>
	private static BaseFairVisitorBehavior GetNewBehavior(FairVisitorBehaviorType type){
		// Four types have subclasses; anything else yields a bare base behavior that does nothing
		// per frame.
		switch(type){
		case FairVisitorBehaviorType.getDown:
			return new FVGetDownBehavior();
		case FairVisitorBehaviorType.leave:
			return new FVLeaveBehavior();
		case FairVisitorBehaviorType.payment:
			return new FVPaymentBehavior();
		case FairVisitorBehaviorType.shopping:
			return new FVShoppingBehavior();
		default:
			return new BaseFairVisitorBehavior();
		}
	}
	
	
	/// <summary>
	/// 获取一个行为 没有就取 有就存
	/// </summary>
	/// <returns>The behavior.</returns>
	/// <param name="type">Type.</param>
	public static BaseFairVisitorBehavior GetBehavior(FairVisitorBehaviorType type){
		List<BaseFairVisitorBehavior> typeList;
		if(!behaviorPool.TryGetValue(type,out typeList)){
			typeList = new List<BaseFairVisitorBehavior> ();
			behaviorPool.Add(type,typeList);
		}
		BaseFairVisitorBehavior behavior;
		if(typeList.Count > 0){
			behavior = typeList[0];
			typeList.RemoveAt(0);
		}else{
			behavior = GetNewBehavior(type);
		}
		return behavior;
	}
	
	/// <summary>
	/// 获取一个行为
	/// </summary>
	/// <returns>The behavior.</returns>
	/// <param name="type">Type.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetBehavior<T>(FairVisitorBehaviorType type) where T : BaseFairVisitorBehavior{
		BaseFairVisitorBehavior behavior = GetBehavior(type);
		return behavior as T;
	}
	
	
	/// <summary>
	/// 回收一个行为
	/// </summary>
	/// <param name="behavior">Behavior.</param>
	public static void RecoveryBehavior(BaseFairVisitorBehavior behavior){
		List<BaseFairVisitorBehavior> typeList;
		if(!behaviorPool.TryGetValue(behavior.type,out typeList)){
			typeList = new List<BaseFairVisitorBehavior> ();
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
	
	public virtual void EnterBehavior(FairVisitorEntity _visiorEty){
		visitorEty = _visiorEty;
	}
	
	public virtual void ExitBehavior(){
		visitorEty = null;
		fun = null;
	}

	/// <summary>
	/// 移动到后门
	/// </summary>
	/// <param name="_moveCallBackFun">Move call back fun.</param>
	protected void MoveToBackstage(System.Action _moveCallBackFun){
		// Layer 2 is the street side: the visitor heads for whichever edge, 440 or -440, lies on
		// its side of zero. Outside that span no move starts and fun stays as it was.
		if(visitorEty.layerIndex == 2){//在前场
			Vector2 pos = visitorEty.transform.anchoredPosition;
			if(pos.x > 0 && pos.x <= 440){
				MoveToPos(440,_moveCallBackFun);
			}else if(pos.x <= 0 && pos.x >= -440){
				MoveToPos(-440,_moveCallBackFun);
			}
		}else{
			// Off the street, odd store indexes give +1 and even ones -1, so store 3 walks to -440
			// on layer 0 and to 440 on layer 1, the same x SetVisitorLayer assigns for that layer.
			int index = -1;
			if(visitorEty.storeIndex % 2 == 1){
				index = 1;
			}
			if(visitorEty.layerIndex == 0){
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
	protected void MoveToPos(float _targetX,System.Action _moveCallBackFun){
		targetX = _targetX;
		oriPos = visitorEty.transform.anchoredPosition;
		// Direction and facing follow the sign of the gap; if the visitor already stands at the
		// target, the callback is installed at once instead of walking.
		if(_targetX > oriPos.x){
			moveDir = visitorEty.moveSpeed;
			visitorEty.SetFlipX(true);
		}else if(_targetX < oriPos.x){
			moveDir = -visitorEty.moveSpeed;
			visitorEty.SetFlipX(false);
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
		// Keeps the current direction but picks up a changed moveSpeed; a zero moveDir counts as
		// leftward.
		if(moveDir > 0){
			moveDir = visitorEty.moveSpeed;
		}else{
			moveDir = -visitorEty.moveSpeed;
		}
	}

	private void MoveFun(){
		// oriPos is cached in MoveToPos, so a position set elsewhere during the walk is
		// overwritten each frame. At 200 units per second, 440 units take 2.2 s.
		oriPos.x += Time.deltaTime * moveDir;
		if(moveDir > 0){
			// Clamping to targetX prevents overshoot; the callback runs from the next Update, and
			// clearing moveCallBackFun keeps it from being installed twice.
			if(oriPos.x >= targetX){
				oriPos.x = targetX;
				if(moveCallBackFun != null){
					fun = moveCallBackFun;
				}else{
					fun = null;
				}
				moveCallBackFun = null;
			}
		}else{
			if(oriPos.x <= targetX){
				oriPos.x = targetX;
				if(moveCallBackFun != null){
					fun = moveCallBackFun;
				}else{
					fun = null;
				}
				moveCallBackFun = null;
			}
		}
		visitorEty.transform.anchoredPosition = oriPos;
	}
}
