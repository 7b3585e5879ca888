/*
 * Pools bus behavior objects by behavior type and supplies the shared per-frame movement logic.
 * GetBehavior reuses a pooled instance or creates one, and RecoveryBehavior returns an instance to
 * the list for its type. Update runs whatever delegate is in fun. MoveToPos sets fun to MoveFun,
 * which slides the bus along x and then hands fun to the callback. EnterBehavior must run before
 * MoveToPos, because MoveToPos reads busEty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseFairVisitorBusBehavior
{
	/// <summary>
	/// Static pool shared by every bus entity; the list for a type is created the first time that
	/// type is requested or recovered.
	/// </summary>
	private static Dictionary<FairVisitorBusBehaviorType , List<BaseFairVisitorBusBehavior>> behaviorPool = new Dictionary<FairVisitorBusBehaviorType , List<BaseFairVisitorBusBehavior>>();
	public FairVisitorBusBehaviorType type;
	protected FairVisitorBusEntity busEty;

	protected Action fun;

	public BaseFairVisitorBusBehavior ()
	{
	}

	/** 获取一个新的实体 **/
	static private BaseFairVisitorBusBehavior GetNewBehavior(FairVisitorBusBehaviorType type)
	{
		switch(type)
		{
		case FairVisitorBusBehaviorType.visitorBus:
			return new FairVisitorBusBehavior();
		}

		return new BaseFairVisitorBusBehavior();
	}

	/** 获取一个行为 **/
	static public BaseFairVisitorBusBehavior GetBehavior(FairVisitorBusBehaviorType type)
	{
		List<BaseFairVisitorBusBehavior> list;
		if (!behaviorPool.TryGetValue(type,out list))
		{
			list = new List<BaseFairVisitorBusBehavior>();
			behaviorPool.Add(type,list);
		}

		BaseFairVisitorBusBehavior behavior;
		// Reuses the first pooled instance when one is available, and otherwise builds a fresh one
		// for the type.
		if (list.Count>0)
		{
			behavior = list[0];
			list.RemoveAt(0);
		}else{
			behavior = GetNewBehavior(type);
		}
		return behavior;
	}

	/** 获取一个行为 **/
	static public T GetBehavior<T>(FairVisitorBusBehaviorType type) where T : BaseFairVisitorBusBehavior
	{
		BaseFairVisitorBusBehavior temp = GetBehavior(type);
		// The as cast gives null when the instance for this type is not a T.
		return temp as T;
	}

	/** 回收一个行为 **/
	static public void RecoveryBehavior(BaseFairVisitorBusBehavior behavior)
	{
		List<BaseFairVisitorBusBehavior> list;
		// The instance goes to the list named by its own type field, so that field decides which
		// list GetBehavior will later take it from.
		if (!behaviorPool.TryGetValue(behavior.type,out list))
		{
			list = new List<BaseFairVisitorBusBehavior>();
			behaviorPool.Add(behavior.type,list);
		}

		list.Add(behavior);
	}

	/** 执行逻辑 */
	virtual public void Update()
	{
		if (fun != null)
		{
			fun();
		}
	}
	/** 进入这个行为 */
	virtual public void EnterBehavior(FairVisitorBusEntity _busEty)
	{
		busEty = _busEty;
	}
	/** 退出这个行为 */
	virtual public void ExitBehavior()
	{
		busEty = null;
		fun = null;
	}

	private float targetX;
	private float moveDir;
	/// <summary>
	/// MoveFun updates this cached copy instead of rereading the transform, so any position change
	/// made elsewhere during a move is overwritten.
	/// </summary>
	private Vector2 oriPos;
	private Action moveCallBackFun;
	protected void MoveToPos(float _targetX,Action _moveCallBackFun)
	{
		targetX = _targetX;
		oriPos = busEty.transform.anchoredPosition;
		if (_targetX>oriPos.x)
		{
			moveDir = busEty.moveSpeed;
		}else{
			moveDir = -busEty.moveSpeed;
		}

		moveCallBackFun = _moveCallBackFun;
		fun = MoveFun;
	}

	void MoveFun()
	{
		oriPos.x += Time.deltaTime*moveDir;

		// The sign of moveDir picks the overshoot test, and any overshoot is clamped to the
		// target. At speed 200 from x=0 toward 100 with dt 0.02, the bus moves 4 per frame and
		// arrives in 25 frames.
		if (moveDir>0)
		{
			if (oriPos.x >= targetX)
			{
				oriPos.x = targetX;
				if (moveCallBackFun != null)
				{
					// The callback becomes fun, so Update calls it on every later frame until it
					// replaces fun itself.
					fun = moveCallBackFun;
				}else{
					fun = null;
				}
				moveCallBackFun = null;
			}
		}else{
			if (oriPos.x <= targetX)
			{
				oriPos.x = targetX;
				if (moveCallBackFun != null)
				{
					fun = moveCallBackFun;
				}else{
					fun = null;
				}
				moveCallBackFun = null;
			}
		}

		busEty.transform.anchoredPosition = oriPos;
	}

	/// <summary>
	/// Keeps the current direction and takes the entity's current moveSpeed as the new magnitude.
	/// </summary>
	public void RefreshMoveSpeed()
	{
		if (moveDir>0)
		{
			moveDir = busEty.moveSpeed;
		}else{
			moveDir = -busEty.moveSpeed;
		}
	}
}
