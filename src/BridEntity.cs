/*
 * Reuses TramEntity's movement and only fixes dir to 1.
 */
using UnityEngine;

/// <summary>
/// 鸟：从左向右飞过场景，飞出画面后隔一段随机的路程再从左边飞进来
/// </summary>
public class BridEntity : TramEntity {

	public BridEntity(Transform _assets, float _moveSpeed) : base(_assets, _moveSpeed) {
		this.dir = 1;
	}
}
