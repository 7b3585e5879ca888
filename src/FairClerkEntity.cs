using UnityEngine;

/// <summary>
/// 集市店员实体
/// </summary>
public class FairClerkEntity {

	public FairStoreEntity storeEty;
	public ClerkImageUI assets;
	public ClerkData data;

	BaseFairClerkBehavior currBehavior;

	public int storeIndex;
	/// <summary>
	/// 0货架后 1柜台后 2商店外面
	/// </summary>
	public int layerIndex;

	System.Action behaviorFun;

	public FairClerkEntity(ClerkData _data,FairStoreEntity _storeEty){
		this.data = _data;
		this.storeEty = _storeEty;

		this.assets = ClerkImageUI.GetNewEntity();
		this.assets.SetData(data);
		this.assets.gameObject.name = data.name;
		this.assets.SetAnima(Resources.Load<RuntimeAnimatorController>("Anima/ani_clerkWalking"));
	}

	/// <summary>
	/// 改变行为
	/// </summary>
	/// <param name="type">Type.</param>
	public void ChangeBehavior(FairClerkBehaviorType type){
		// Asking for the current type again is ignored, so Enter is not run twice.
		if(this.currBehavior != null){
			if(this.currBehavior.type == type){
				return;
			}
			behaviorFun -= this.currBehavior.Update;
			this.currBehavior.ExitBehavior();
			BaseFairClerkBehavior.RecoveryBehavior(this.currBehavior);
		}
		// currBehavior is set before Enter, so a behaviour may change it again from its Enter.
		this.currBehavior = BaseFairClerkBehavior.GetBehavior(type);
		behaviorFun += this.currBehavior.Update;
		this.currBehavior.EnterBehavior(this);
	}

	/// <summary>
	/// 转换层级
	/// </summary>
	/// <param name="_storeIndex">Store index.</param>
	/// <param name="_layerIndex">Layer index.</param>
	public void ChangeLayer(int _storeIndex,int _layerIndex){
		this.storeEty.SetClerkLayer(this,_storeIndex,_layerIndex);
	}

	public void Update(){
		if(this.behaviorFun != null){
			this.behaviorFun();
		}
	}

	public void SetParent(RectTransform parent){
		this.assets.SetParent(parent);
		this.assets.transfrom.localScale = new Vector3(0.8f,0.8f,0.8f);
	}

	public RectTransform transform{
		get{
			return this.assets.transfrom;
		}
	}

	float _moveSpeed = 200.0f;
	/// <summary>
	/// Setting the speed pushes it into the current behaviour so a walk underway picks it up.
	/// </summary>
	public float moveSpeed{
		get{
			return _moveSpeed;
		}
		set{
			_moveSpeed = value;
			if(this.currBehavior != null){
				this.currBehavior.RefreshMoveSpeed();
			}
		}
	}

	/// <summary>
	/// The ClerkData belongs to the stall's clerkList and is cleaned with it, not here.
	/// </summary>
	public void CleanUp(){
		// The behaviour exits first, while storeEty is still set: some exits put their job back
		// on the stall's queues.
		if(this.currBehavior != null){
			this.currBehavior.ExitBehavior();
			BaseFairClerkBehavior.RecoveryBehavior(this.currBehavior);
			this.currBehavior = null;
		}
		behaviorFun = null;

		this.assets.CleanUp();
		this.assets = null;

		this.data = null;
		this.storeEty = null;
	}
}
