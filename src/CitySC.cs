/*
 * The city scene is built once from a prefab, then shown on enter and hidden on exit. Entering
 * puts the camera at x 0, lines up the parallax layers, shows CityUI and refreshes one building
 * button per scene-table row. It can also start the train arrival, then fades the black screen
 * out. Clicking a building sends ENTER_BUILDING carrying that scene's SceneVO.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 城市场景：视差背景与火车，CityUI 上每个已开放的场景一个建筑按钮
/// </summary>
public class CitySC : BaseScene {
	public const string SceneName = "City";

	GameObject assets;

	/// <summary>
	/// 火车层（火车进站动画移动它）
	/// </summary>
	public Transform trainLayer;

	/// <summary>
	/// 背景层和它们跟随镜头的比例，越远的层跟得越多
	/// </summary>
	List<Transform> bgLayerList;
	List<float> bgLayerRateList;

	TrainComeInMovice trainMovice;

	public CitySC() {
		// 与登录场景一样，预制体只创建一次，之后只切换显示
		this.assets = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/City"));
		this.assets.SetActive(false);

		this.trainLayer = this.assets.transform.Find("trainLayer");

		this.bgLayerList = new List<Transform>();
		this.bgLayerRateList = new List<float>();
		// The lists are filled in step, so each index pairs a layer with its rate. Example: camera
		// x 100 puts bgLayer1 at 70 and bgLayer5 at 90.
		this.AddBgLayer("bgLayer1", 0.7f);
		this.AddBgLayer("bgLayer2", 0.8f);
		this.AddBgLayer("bgLayer3", 0.9f);
		this.AddBgLayer("bgLayer4", 0.9f);
		this.AddBgLayer("bgLayer5", 0.9f);

		this.trainMovice = new TrainComeInMovice(this);
	}

	void AddBgLayer(string layerName, float rate) {
		this.bgLayerList.Add(this.assets.transform.Find(layerName));
		this.bgLayerRateList.Add(rate);
	}

	public override void EnterScene() {
		this.assets.SetActive(true);
		Camera.main.transform.position = new Vector3(0, 0, -10f);
		// The camera is reset to x 0 on every entry, so this aligns the layers for x 0.
		this.AlignmentBgLayer(Camera.main.transform.position);

		BaseSingle<UIManager>.GetInstance().ShowUI(CityUI.UIName);
		this.RenderBuilding();

		// 火车站刚开放（还没进过车站）时火车进站
		if (BaseSingle<GameManager>.GetInstance().HasGameFunction(GameFunctionType.新_火车站)) {
			this.trainMovice.TrainComeIn();
		}

		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		// The listener clears every OnFadeComplete listener, including any added elsewhere, and
		// then hides BlackUI.
		BlackUI.OnFadeComplete.AddListener(delegate(EventData e) {
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	public override void ExitScene() {
		this.assets.SetActive(false);
		BaseSingle<UIManager>.GetInstance().HideUI(CityUI.UIName);
	}

	/// <summary>
	/// 背景层按各自比例跟随镜头的 x，形成视差
	/// </summary>
	public void AlignmentBgLayer(Vector3 cameraPos) {
		for (int i = 0; i < this.bgLayerList.Count; i++) {
			Vector3 vec = this.bgLayerList[i].localPosition;
			vec.x = cameraPos.x * this.bgLayerRateList[i];
			this.bgLayerList[i].localPosition = vec;
		}
	}

	/// <summary>
	/// 场景表每行一个建筑（buildingCon 下以场景 id 命名），只显示已开放的
	/// </summary>
	void RenderBuilding() {
		List<int> openList = BaseSingle<GameManager>.GetInstance().GetOpenSceneList();
		Transform buildingCon = BaseSingle<UIManager>.GetInstance().GetUIByName(CityUI.UIName).transfrom.Find("buildingCon");
		foreach (SceneVO sVO in BaseSingle<ConfigManager>.GetInstance().sceneDic.Values) {
			// Every table row needs a child of that name under buildingCon; otherwise Find returns
			// null and the next line throws.
			Transform building = buildingCon.Find(sVO.id.ToString());
			building.gameObject.SetActive(openList.Contains(sVO.id));
			building.Find("txt_name").GetComponent<Text>().text = sVO.name;

			// The copy gives each click closure its own SceneVO.
			SceneVO vo = sVO;
			Button btn = building.GetComponent<Button>();
			// Clearing first keeps repeated EnterScene calls from stacking handlers on the same
			// button.
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(delegate() {
				this.OnBuildingClickHandle(vo);
			});
		}
	}

	void OnBuildingClickHandle(SceneVO sVO) {
		EventData data = new EventData(EventConst.ENTER_BUILDING);
		data.SetParameter("sceneVO", sVO);
		data.Send();
		// Parameters are cleared right after the synchronous Send, so listeners must read sceneVO
		// during dispatch.
		data.CleanUp();
	}
}
