/*
 * Moves a transform along x from a GameRunner callback and wraps it back off screen once it passes
 * the far side.
 */
using UnityEngine;

/// <summary>
/// 电车：从右向左开过场景，开出画面后隔一段随机的路程再从右边开进来（鸟反方向飞，见 BridEntity）
/// </summary>
public class TramEntity {

	Transform assets;

	/// <summary>
	/// 每秒移动的距离
	/// </summary>
	float moveSpeed;

	/// <summary>
	/// 半个屏幕的宽度（世界单位）
	/// </summary>
	float screenWidth;

	/// <summary>
	/// 移动方向：-1 向左，1 向右
	/// </summary>
	protected float dir = -1;

	GameRunner runner;

	public TramEntity(Transform _assets, float _moveSpeed) {
		this.assets = _assets;
		this.moveSpeed = _moveSpeed;
		// Aspect ratio times orthographic size gives half the visible width; 1920x1080 with size 5
		// gives about 8.9.
		this.screenWidth = Screen.width / (float)Screen.height * Camera.main.orthographicSize;
		this.runner = new GameRunner(OnRunnerHandle, 0);
	}

	/// <summary>
	/// 进入场景时从画面外开始
	/// </summary>
	public void EnterCity() {
		this.ResetPos();
		this.runner.Start();
	}

	public void ExitCity() {
		this.runner.Stop();
	}

	/// <summary>
	/// 放到画面外（来的方向），最多相当于 10 秒的路程
	/// </summary>
	void ResetPos() {
		Vector3 vec = this.assets.localPosition;
		// With dir -1 the x is positive: two half-widths plus up to 10 seconds of travel to the
		// right.
		vec.x = -this.dir * (this.screenWidth * 2 + Random.Range(0f, this.moveSpeed * 10f));
		this.assets.localPosition = vec;
	}

	void OnRunnerHandle(float t) {
		Vector3 vec = this.assets.localPosition;
		vec.x += this.dir * this.moveSpeed * t;
		this.assets.localPosition = vec;
		// Wraps once the tram is two half-widths past the center in its direction of travel.
		if (vec.x * this.dir >= this.screenWidth * 2) {
			this.ResetPos();
		}
	}
}
