/*
 * Holds one instance of each scene, keyed by its scene name, and switches between them on three
 * events: a named scene, a building picked in the city, and a new game. A switch always exits the
 * current scene before entering the next. The building handler stores the building's SceneVO
 * before switching, so the entered scene can read it.
 */
using System.Collections.Generic;

/// <summary>
/// 场景控制器：保存所有场景，收到进入场景、进入建筑、开始新游戏时切换场景
/// </summary>
public class SceneController : BaseSingle<SceneController> {

	/// <summary>
	/// 当前进入的建筑的场景数据（街道场景读取）
	/// </summary>
	public SceneVO currSceneVO;

	private Dictionary<string, BaseScene> sceneDic;

	private BaseScene currScene;

	public SceneController() {
		this.sceneDic = new Dictionary<string, BaseScene>();
		this.sceneDic.Add(LoginSC.SceneName, new LoginSC());
		this.sceneDic.Add(StoreSC.SceneName, new StoreSC());
		this.sceneDic.Add(CitySC.SceneName, new CitySC());
		this.sceneDic.Add(StreetSC.SceneName, new StreetSC());
		this.sceneDic.Add(StationSC.SceneName, new StationSC());

		EventManager eventMgr = BaseSingle<EventManager>.GetInstance();
		eventMgr.AddListener(EventConst.ENTER_SCENE, OnEnterSceneHandle);
		eventMgr.AddListener(EventConst.ENTER_BUILDING, OnEnterBuildingHandle);
		eventMgr.AddListener(EventConst.START_NEW_GAME, OnStartNewGameHandle);
	}

	/// <summary>
	/// 退出当前场景，进入名为 sceneName 的场景
	/// </summary>
	public void ChangeScene(string sceneName) {
		if (this.currScene != null) {
			this.currScene.ExitScene();
		}
		// A name not registered in the constructor throws KeyNotFoundException here, after the old
		// scene has already been exited.
		this.currScene = this.sceneDic[sceneName];
		this.currScene.EnterScene();
	}

	void OnEnterSceneHandle(EventData e) {
		this.ChangeScene(e.GetParameter<string>("name"));
	}

	/// <summary>
	/// 城市里点了建筑：店铺、火车站，其余都是街道
	/// </summary>
	void OnEnterBuildingHandle(EventData e) {
		this.currSceneVO = e.GetParameter<SceneVO>("sceneVO");
		// 场景表的 type 列与 SceneType 同值
		switch ((SceneType)this.currSceneVO.type) {
		case SceneType.store:
			this.ChangeScene(StoreSC.SceneName);
			break;
		case SceneType.station:
			this.ChangeScene(StationSC.SceneName);
			break;
		default:
			this.ChangeScene(StreetSC.SceneName);
			break;
		}
	}

	/// <summary>
	/// 黑幕后开始新游戏（第15天结束回到登录后也从这里重新开始）
	/// </summary>
	void OnStartNewGameHandle(EventData e) {
		BaseSingle<GameManager>.GetInstance().StartNewGame();
		// The flag is set before ChangeScene, so it is already true when the store scene's
		// EnterScene runs.
		StoreSC.IsNewGame = true;
		BaseSingle<UIManager>.GetInstance().ShowUI("MainUI", BaseSingle<UIManager>.GetInstance().PopLayer);
		this.ChangeScene(StoreSC.SceneName);
	}
}
