/*
 * Represents one fair visitor: its data, sprite, hidden talk bubble, store and layer position, and
 * one active behavior. ChangeBehavior swaps behaviors through the shared pool, exiting and
 * recycling the old one before entering the new. Update forwards each frame to that behavior.
 * CleanUp releases the UI, returns the behavior to the pool and clears the data, so the entity
 * cannot be used afterwards.
 */
using UnityEngine;

public class FairVisitorEntity {

	public FairVisitorMgr mgr;
	public VisitorImageUI assets;
	private TalkUI talkUI;
	public FairVisitorEntityData data;

	float talkTime;

	BaseFairVisitorBehavior currBehavior;

	public int storeIndex;
	/// <summary>
	/// 2商店外部 1柜台后 0员工区
	/// </summary>
	public int layerIndex;

	System.Action behaviorFun;

	public FairVisitorEntity(FairVisitorEntityData _data,FairVisitorMgr _mgr){
		data = _data;
		mgr = _mgr;
		
		VisitorVO vVO = data.vVO;

		assets = VisitorImageUI.GetNewEntity();
		assets.SetImage(vVO.icon);

		talkUI = TalkUI.GetNewEntity();
		talkUI.SetParent(assets.transfrom);
		talkUI.transfrom.localScale = Vector3.one;
		talkUI.transfrom.anchoredPosition = new Vector2(-50,130);
		talkUI.HideUI();
	}

	/// <summary>
	/// 改变行为
	/// </summary>
	/// <param name="type">Type.</param>
	public void ChangeBehavior(FairVisitorBehaviorType type){
		if(currBehavior != null){
			// Asking for the current type does nothing, so a running behavior is not reset
			// mid-action.
			if(currBehavior.type == type){//如果是同一个行为
				return;
			}
			behaviorFun -= currBehavior.Update;

			currBehavior.ExitBehavior();

			BaseFairVisitorBehavior.RecoveryBehavior(currBehavior);
		}
		currBehavior = BaseFairVisitorBehavior.GetBehavior(type);
		behaviorFun += currBehavior.Update;
		currBehavior.EnterBehavior(this);
	}

	public void Update(){
		if(currBehavior != null){
			currBehavior.Update();
		}
	}

	/// <summary>
	/// 回收自己
	/// </summary>
	public void Recovery(){
		mgr.RecoveryVisitor(this);
	}

	/// <summary>
	/// Only the sign of the x scale changes, keeping its size; true gives a negative scale, which
	/// MoveToPos uses when walking right.
	/// </summary>
	public void SetFlipX(bool boo){
		Vector3 scale = assets.img_icon.transform.localScale;
		if(boo){
			scale.x = -Mathf.Abs(scale.x);
		}else{
			scale.x = Mathf.Abs(scale.x);
		}
		assets.img_icon.transform.localScale = scale;
	}

	/// <summary>
	/// 转换层级
	/// </summary>
	/// <param name="_storeIndex">Store index.</param>
	/// <param name="_layerIndex">Layer index.</param>
	public void ChangeLayer(int _storeIndex,int _layerIndex){
		// The manager reparents the sprite and sets storeIndex and layerIndex, so both stay
		// consistent with the chosen layer.
		mgr.SetVisitorLayer(this,_storeIndex,_layerIndex);
	}
	
	public void SetParent(RectTransform parent){
		assets.SetParent(parent);
		assets.transfrom.localScale = new Vector3(0.8f,0.8f,0.8f);
	}
	
	public RectTransform transform{
		get{
			return assets.transfrom;
		}
	}

	float _moveSpeed = 200.0f;
	public float moveSpeed{
		get{
			return _moveSpeed;
		}
		set{
			_moveSpeed = value;
		}
	}

	public void CleanUp(){
		talkUI.CleanUp();
		talkUI = null;

		assets.CleanUp();
		assets = null;

		if(currBehavior != null){
			currBehavior.ExitBehavior();
			BaseFairVisitorBehavior.RecoveryBehavior(currBehavior);
			currBehavior = null;
		}

		data.CleanUp();
		data = null;
		mgr = null;
	}
}
