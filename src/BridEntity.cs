using UnityEngine;

/// <summary>
/// 鸟：从左向右飞过场景，飞出画面后隔一段随机的路程再从左边飞进来
/// </summary>
public class BridEntity {

	Transform assets;

	/// <summary>
	/// 每秒移动的距离
	/// </summary>
	float moveSpeed;

	/// <summary>
	/// 半个屏幕的宽度（世界单位）
	/// </summary>
	float screenWidth;

	GameRunner runner;

	public BridEntity(Transform _assets, float _moveSpeed) {
		this.assets = _assets;
		this.moveSpeed = _moveSpeed;
		this.screenWidth = Screen.width / (float)Screen.height * Camera.main.orthographicSize;
		this.runner = new GameRunner(OnRunnerHandle, 0);
	}

	/// <summary>
	/// 进入场景时从左边开始飞
	/// </summary>
	public void EnterCity() {
		this.ResetPos();
		this.runner.Start();
	}

	public void ExitCity() {
		this.runner.Stop();
	}

	/// <summary>
	/// 放到画面左边外，最多相当于 10 秒的路程
	/// </summary>
	void ResetPos() {
		Vector3 vec = this.assets.localPosition;
		vec.x = -this.screenWidth * 2 - Random.Range(0f, this.moveSpeed * 10f);
		this.assets.localPosition = vec;
	}

	void OnRunnerHandle(float t) {
		Vector3 vec = this.assets.localPosition;
		vec.x += this.moveSpeed * t;
		this.assets.localPosition = vec;
		if (vec.x >= this.screenWidth * 2) {
			this.ResetPos();
		}
	}
}
