/*
 * Loads an asset bundle from a file path in a coroutine started on the current main runner. The
 * callback receives this object one frame later, and from then on GetAssetBundle returns the
 * loaded bundle.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 资源包加载：加载 url 处的资源包，完成后回调
/// </summary>
public class AssetsLoad {

	/// <summary>
	/// 资源包地址
	/// </summary>
	public string url;

	private Action<AssetsLoad> onComplete;

	private AssetBundle assetBundle;

	public AssetsLoad(string _url, Action<AssetsLoad> _onComplete) {
		this.url = _url;
		this.onComplete = _onComplete;
	}

	/// <summary>
	/// 开始加载（协程挂在主行为上）
	/// </summary>
	public void StartLoad() {
		GameRunner.CurrMainRunner.StartCoroutine(Load());
	}

	IEnumerator Load() {
		this.assetBundle = AssetBundle.LoadFromFile(this.url);
		// 下一帧再回调，调用方已拿到本对象
		yield return null;
		this.onComplete(this);
	}

	public AssetBundle GetAssetBundle() {
		return this.assetBundle;
	}
}
