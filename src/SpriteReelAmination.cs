/*
 * Scrolls a horizontal strip of cloned sprites without end. The constructor clones the given
 * sprite into child copies laid side by side with a gap until the strip reaches twice the computed
 * screen width. It then destroys the original's SpriteRenderer. Play chooses MoveRightFun or
 * MoveLeftFun from the sign of moveSpeed and starts a GameRunner whose callback runs runnerFun.
 * Each frame every clone moves by speed times delta time, and a clone that leaves the view is
 * moved to the far end, with itemList reordered to match. A speed of zero stops playback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/** 可移动的序列帧*/
public class SpriteReelAmination {
	/** 是否正在播放 */ 
	private bool isPlaying;
	/** 是否适用于暂停的时间 */ 
	private bool unscaledTime;
	/** 物体列表 */
	private List<Transform> itemList;
	/** 物体个数 */
	private int itemCount;
	/** 物体宽度*/
	private float itemWidth;
	/** 屏幕宽度 */
	private float screenWidth;
	/** 物体间距 */
	private float grap;

	/** 移动速度 */
	private float moveSpeed;

	/** 渲染 */
	GameRunner runner;
	Action runnerFun;

	/** 构造方法*/
	public SpriteReelAmination (Transform assets,float _moveSpeed, float _grap,bool _unscaledTime=false) {
		moveSpeed = _moveSpeed;
		grap = _grap;
		unscaledTime = _unscaledTime;

		SpriteRenderer spriteRenderer = assets.GetComponent<SpriteRenderer>();

		// Aspect ratio times orthographic size gives half the visible world width; a 16:9 screen
		// with size 5 gives about 8.89.
		screenWidth = Screen.width/ (float)Screen.height * Camera.main.orthographicSize;
		itemList = new List<Transform>();
		
		// Pixel width times 0.01, so a 256 px sprite gives 2.56 units.
		itemWidth = spriteRenderer.sprite.rect.width * 0.01f;

		float curr = -itemWidth;
		Transform ins = assets;
		while(true)
		{
			curr += itemWidth;
			// Each clone is copied from the previous clone and parented under the original.
			ins = GameObject.Instantiate(ins.gameObject).transform;
			ins.SetParent(assets);
			ins.localPosition = new Vector2(curr,0);
			itemList.Add(ins);
			// The check comes after the add, so there is always at least one clone. With width
			// 2.56, gap 0 and screenWidth 8.89, clones are placed at 0, 2.56 … 17.92, which makes
			// 8 items.
			if (curr >= screenWidth*2)
			{
				break;
			}
			curr+=grap;
		}

		itemCount = itemList.Count;
		runner = new GameRunner(OnRunnerHandle,0);

		GameObject.Destroy(spriteRenderer);

		isPlaying = false;
	}
	
	/** 开始播放 */
	public void Play()
	{
		if (isPlaying)
		{
			return;
		}

		if (moveSpeed > 0)
		{
			runnerFun = MoveRightFun;
		}
		else if (moveSpeed < 0)
		{
			runnerFun = MoveLeftFun;
		}else{
			Stop();
			return;
		}
		
		
		isPlaying = true;
		runner.Start();
	}

	/** 停止 */
	public void Stop()
	{
		isPlaying = false;
		runnerFun = null;

		runner.Stop();
	}
	
	/** 渲染 */
	private void OnRunnerHandle(float t)
	{
		runnerFun();
	}

	private void MoveLeftFun()
	{
		float dt;
		if (unscaledTime)
		{
			dt =  Time.unscaledDeltaTime;
		}else{
			dt = Time.deltaTime;
		}
		
		float dis = moveSpeed * dt;

		// Iterates backward because moving item i to the end shifts only later items, and those
		// were already processed this frame.
		for (int i = itemCount-1;i >= 0;i--)
		{
			Transform ins = itemList[i];
			Vector3 vec = ins.position;
			vec.x += dis;
			
			// A clone counts as gone once it is a full item width past the left half-width.
			if (vec.x <= -(itemWidth+screenWidth))
			{
				if (i == itemCount-1)
				{
					vec.x = itemWidth;
				}else{
					// Places the clone one width plus one gap after the current last clone, then
					// moves it to the end of the list.
					vec.x = itemList[itemCount-1].position.x + itemWidth+grap;
					itemList.Remove(ins);
					itemList.Add(ins);
				}
			}
			ins.position = vec;
		}
	}

	private void MoveRightFun()
	{
		float dt;
		if (unscaledTime)
		{
			dt =  Time.unscaledDeltaTime;
		}else{
			dt = Time.deltaTime;
		}
		
		float dis = moveSpeed * dt;
		
		// Iterates forward because inserting at index 0 shifts only earlier items, and those were
		// already processed.
		for (int i = 0;i < itemCount;i++)
		{
			Transform ins = itemList[i];
			Vector2 vec = ins.position;
			vec.x += dis;
			
			if (vec.x >= screenWidth)
			{
				if (i == 0)
				{
					vec.x = -itemWidth;
				}else{
					vec.x = itemList[0].position.x-itemWidth-grap;
					itemList.Remove(ins);
					itemList.Insert(0,ins);
				}
			}
			ins.position = vec;
		}

	}

	/// <summary>
	/// While playing, a new value reselects the direction and zero stops playback; when not
	/// playing, the value is only stored.
	/// </summary>
	public float MoveSpeed{
		set{
			moveSpeed = value;
			if (isPlaying)
			{
				if (moveSpeed > 0)
				{
					runnerFun = MoveRightFun;
				}
				else if (moveSpeed < 0)
				{
					runnerFun = MoveLeftFun;
				}else{
					Stop();
					return;
				}
			}
		}
		get{
			return moveSpeed;
		}
	}

}
