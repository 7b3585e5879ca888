/*
 * Unity entry behaviour. Awake makes it GameRunner's coroutine host. Start loads the config before
 * it builds the UI root and managers, then switches to the login scene. Update passes each frame's
 * deltaTime to GameRunner.UpdateRunners.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏入口：首个场景根物体上唯一的行为，创建各控制器与场景，并逐帧驱动 GameRunner
/// </summary>
public class GameMain : MonoBehaviour {

	void Awake() {
		// 协程都挂在这个行为上
		GameRunner.CurrMainRunner = this;
	}

	void Start() {
		// 配置最先读取，其它管理器都要用
		BaseSingle<ConfigManager>.GetInstance().LoadConfig();

		GameObject uiRoot = new GameObject("UIRoot");
		uiRoot.AddComponent<CanvasScaler>();
		BaseSingle<UIManager>.GetInstance().Init(uiRoot.transform as RectTransform);

		// 常驻控制器：功能缓冲队列（弹窗、引导对话、每日开店都走它）
		GameFunctionBufferExecuteController.GetInstance();
		MyStoreController.GetInstance();

		// 展销会加载界面的店员动画资源包，加载完关掉加载提示
		BaseSingle<AssetsManager>.GetInstance().LoadAssets();
		StartCoroutine(HideLoadUI());

		// 场景控制器创建全部场景，从登录场景开始
		BaseSingle<SceneController>.GetInstance().ChangeScene(LoginSC.SceneName);
	}

	/// <summary>
	/// Checks once a frame until the assets report loaded, then hides the loading UI.
	/// </summary>
	IEnumerator HideLoadUI() {
		while (!AssetsManager.IsLoadAssets) yield return null;
		LoadUI.HideLoadingUI();
	}

	void Update() {
		GameRunner.UpdateRunners(Time.deltaTime);
	}
}
