/*
 * Models one bus that owns a TruckImageUI view showing the "bus" vehicle texture, along with its
 * data and manager. It hands per-frame work to a single pooled behavior at a time. ChangeBehavior
 * exits the old behavior and returns it to the pool before it fetches and enters the new one.
 * CleanUp does the same teardown and then releases the view and the data. TruckImageUI
 * instantiates its prefab from Resources and shows a vehicle texture at its native size.
 */
using UnityEngine;
using System;


public class FairVisitorBusEntity {
	private TruckImageUI assets;
	public FairVisitorBusEntityData data;
	public FairVisitorMgr mgr;

	private BaseFairVisitorBusBehavior currBehavior;
	private Action behaviorFun;

	public float moveSpeed = 200;
	

	public FairVisitorBusEntity (FairVisitorBusEntityData _data, FairVisitorMgr _mgr)
	{
		data = _data;
		mgr = _mgr;

		assets = TruckImageUI.GetNewEntity();
		assets.SetAssets("bus");
	}

	/** 更改行为逻辑 */
	public void ChangeBehavior(FairVisitorBusBehaviorType type)
	{
		if (currBehavior != null)
		{
			// Asking for the type that is already active does nothing, so the running behavior
			// keeps its state.
			if (currBehavior.type == type)
			{
				return;
			}
			behaviorFun -= currBehavior.Update;
			currBehavior.ExitBehavior();
			BaseFairVisitorBusBehavior.RecoveryBehavior(currBehavior);
		}
		
		currBehavior = BaseFairVisitorBusBehavior.GetBehavior(type);
		behaviorFun += currBehavior.Update;
		currBehavior.EnterBehavior(this);
	}

	/** 执行方法 */
	public void Update()
	{
		if (currBehavior != null)
		{
			currBehavior.Update();
		}
	}

	/** 回收 */
	public void Recovery()
	{
		// Hands this bus to the manager's RecoveryBus.
		mgr.RecoveryBus(this);
	}

	/** 设置父物体 */
	public void SetParent(RectTransform parent)
	{
		assets.SetParent(parent);
		// Sets local scale back to one after reparenting into the new RectTransform.
		assets.transfrom.localScale = Vector3.one;
	}

	/** 获取巴士物体 */
	public RectTransform transform{
		get{
			return assets.transfrom;
		}
	}

	/** 清理 */
	public void CleanUp()
	{
		assets.CleanUp();
		if (currBehavior != null)
		{
			// Exits the behavior while data is still set, then pools it and clears the reference
			// so Update does nothing.
			currBehavior.ExitBehavior();
			BaseFairVisitorBusBehavior.RecoveryBehavior(currBehavior);
			currBehavior = null;
		}
		data.CleanUp();
		data = null;
		mgr = null;
	}
}

public class TruckImageUI : BaseUI
{
	public TruckImageUI(GameObject _assets):base(_assets)
	{
		
	}

	static public TruckImageUI GetNewEntity()
	{
		return new TruckImageUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/TruckImageUI")));
	}

	UnityEngine.UI.RawImage img_icon;

	protected override void InitUI()
	{
		base.InitUI();

		img_icon = GetComponentByChild<UnityEngine.UI.RawImage>("img_icon");
	}

	public void SetAssets(string str)
	{
		// Loads the texture from "Image/Vehicle/" plus str and sizes the image rect to that
		// texture.
		img_icon.texture = Resources.Load<Texture>("Image/Vehicle/" + str);
		img_icon.SetNativeSize();
	}
}
