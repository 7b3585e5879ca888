using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器回调，t 为距上次回调（第一次为距 Start）经过的秒数
/// </summary>
public delegate void GameRunnerDelegate(float t);

/// <summary>
/// 计时器：Start 后由主行为每帧驱动（UpdateRunners），Stop 后不再回调。
/// 先等 delay 秒回调一次，之后每 interval 秒回调一次（0 为每帧），共 repeatCount 次（0 为不限）
/// </summary>
public class GameRunner
{
	/// <summary>
	/// 主行为，协程都挂在它上面
	/// </summary>
	public static MonoBehaviour CurrMainRunner;

	// 已启动的计时器；局部变量的计时器也由这里持有，直到停止
	private static List<GameRunner> runnerList = new List<GameRunner>();
	// 下一帧在主线程执行的方法
	private static List<Action> mainThreadActionList = new List<Action>();

	private GameRunnerDelegate fun;
	private float delay;
	private float interval;
	private int repeatCount;

	private bool isRunning;
	private float passTime;
	private float waitTime;
	private int runCount;

	/// <summary>
	/// 每帧回调，直到 Stop
	/// </summary>
	public GameRunner(GameRunnerDelegate fun) : this(fun, 0f, 0f, 0)
	{
	}

	/// <summary>
	/// 每 interval 秒回调（0 为每帧），直到 Stop
	/// </summary>
	public GameRunner(GameRunnerDelegate fun, int interval) : this(fun, 0f, interval, 0)
	{
	}

	/// <summary>
	/// 每次 Start 后 delay 秒回调一次
	/// </summary>
	public GameRunner(GameRunnerDelegate fun, float delay) : this(fun, delay, 0f, 1)
	{
	}

	public GameRunner(GameRunnerDelegate fun, float delay, float interval, int repeatCount = 0)
	{
		this.fun = fun;
		this.delay = delay;
		this.interval = interval;
		this.repeatCount = repeatCount;
	}

	public bool IsRunning
	{
		get { return this.isRunning; }
	}

	/// <summary>
	/// 开始（运行中再调用则重新计时）
	/// </summary>
	public void Start()
	{
		this.passTime = 0;
		this.waitTime = this.delay;
		this.runCount = 0;
		if (!this.isRunning)
		{
			this.isRunning = true;
			runnerList.Add(this);
		}
	}

	public void Stop()
	{
		if (this.isRunning)
		{
			this.isRunning = false;
			runnerList.Remove(this);
		}
	}

	public void CleanUp()
	{
		this.Stop();
		this.fun = null;
	}

	private void Update(float t)
	{
		this.passTime += t;
		if (this.passTime < this.waitTime)
		{
			return;
		}
		float time = this.passTime;
		this.passTime = 0;
		this.waitTime = this.interval;
		this.runCount++;
		// 次数用完先停止，回调里可以再次 Start
		if (this.repeatCount > 0 && this.runCount >= this.repeatCount)
		{
			this.Stop();
		}
		if (this.fun != null)
		{
			this.fun(time);
		}
	}

	/// <summary>
	/// 放到主线程下一帧执行
	/// </summary>
	public static void AddMainThreadRunner(Action fun)
	{
		mainThreadActionList.Add(fun);
	}

	/// <summary>
	/// 主行为每帧调用：执行排队的主线程方法，再驱动所有已启动的计时器
	/// </summary>
	public static void UpdateRunners(float t)
	{
		if (mainThreadActionList.Count > 0)
		{
			List<Action> actions = mainThreadActionList;
			mainThreadActionList = new List<Action>();
			foreach (Action action in actions)
			{
				action();
			}
		}

		// 本帧中新启动的计时器下一帧才开始计时；本帧中被停止的不再回调
		GameRunner[] runners = runnerList.ToArray();
		foreach (GameRunner runner in runners)
		{
			if (runner.isRunning)
			{
				runner.Update(t);
			}
		}
	}
}
