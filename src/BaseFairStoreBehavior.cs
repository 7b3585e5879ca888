/*
 * Keeps per-type pools of reusable store behaviors and gives each behavior a per-frame hook.
 * GetBehavior takes the oldest pooled instance of a type or builds one through GetNewBehavior.
 * RecoveryBehavior returns an instance under its own type field, so a behavior should be exited
 * before recovery and entered again after reuse. While attached, Update runs whatever delegate is
 * stored in fun, and ExitBehavior clears both the store and fun so a recycled instance carries
 * nothing over.
 */
using System.Collections.Generic;

public class BaseFairStoreBehavior{
	
	public FairStoreBehaviorType type;

	protected FairStoreEntity storeEty;
	protected System.Action fun;


	public BaseFairStoreBehavior(){
	}

	#region 行为池
	
	/// <summary>
	/// Shared by every store; one list per behavior type, created lazily on the first get or
	/// recovery of that type.
	/// </summary>
	static Dictionary<FairStoreBehaviorType,List<BaseFairStoreBehavior>> behaviorPool = new Dictionary<FairStoreBehaviorType, List<BaseFairStoreBehavior>>();

	/// <summary>
	/// 获取一个新的行为类
	/// </summary>
	/// <returns>The new behavior.</returns>
	/// <param name="type">Type.</param>
	private static BaseFairStoreBehavior GetNewBehavior(FairStoreBehaviorType type){
		// Only activity has its own subclass; every other type gets a plain base instance with no
		// per-frame step.
		switch(type){
		case FairStoreBehaviorType.activity:
			return new FSActivityBehavior();
		default:
			return new BaseFairStoreBehavior();
		}
	}


	/// <summary>
	/// 获取一个行为 没有就取 有就存
	/// </summary>
	/// <returns>The behavior.</returns>
	/// <param name="type">Type.</param>
	public static BaseFairStoreBehavior GetBehavior(FairStoreBehaviorType type){
		List<BaseFairStoreBehavior> typeList;
		if(!behaviorPool.TryGetValue(type,out typeList)){
			typeList = new List<BaseFairStoreBehavior> ();
			behaviorPool.Add(type,typeList);
		}
		BaseFairStoreBehavior behavior;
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
	public static T GetBehavior<T>(FairStoreBehaviorType type) where T : BaseFairStoreBehavior{
		BaseFairStoreBehavior behavior = GetBehavior(type);
		// as yields null when the instance is not a T, for example a base instance requested as
		// FSActivityBehavior for a non-activity type.
		return behavior as T;
	}
	

	/// <summary>
	/// 回收一个行为
	/// </summary>
	/// <param name="behavior">Behavior.</param>
	public static void RecoveryBehavior(BaseFairStoreBehavior behavior){
		List<BaseFairStoreBehavior> typeList;
		if(!behaviorPool.TryGetValue(behavior.type,out typeList)){
			typeList = new List<BaseFairStoreBehavior> ();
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

	public virtual void EnterBehavior(FairStoreEntity _storeEty){
		storeEty = _storeEty;
	}

	public virtual void ExitBehavior(){
		storeEty = null;
		fun = null;
	}
}
