using UnityEngine;

/// <summary>
/// 去吸烟室抽烟
/// </summary>
public class SCSmokeBehavior : BaseStoreClerkBehavior {

	/// <summary>
	/// 要去的吸烟室
	/// </summary>
	private StoreInsideCaseEntityData caseEtyDA;
	private SCSmokingCaseFunctionData targetCase;

	/// <summary>
	/// 已进入的吸烟室
	/// </summary>
	private SCSmokingCaseFunctionData visitCase;

	private float smokeTime;

	public SCSmokeBehavior() {
		this.type = StoreClerkBehaviorType.smoke;
	}

	public override void EnterBehavior(StoreClerkEntity _clerkEty) {
		base.EnterBehavior(_clerkEty);
		this.fun = FindCase;
	}

	public override void ExitBehavior() {
		this.caseEtyDA = null;
		this.targetCase = null;
		// Leaving early still leaves the smoking case; the entity may already have cleaned its assets.
		if (this.visitCase != null) {
			if (this.clerkEty.assets != null) {
				this.clerkEty.assets.ShowUI();
			}
			this.visitCase.ExitCase(this.clerkEty);
			this.visitCase = null;
		}
		base.ExitBehavior();
	}

	/// <summary>
	/// 找一个已建好、有空位的吸烟室，没有就空闲
	/// </summary>
	private void FindCase() {
		this.targetCase = null;
		foreach (SCSmokingCaseFunctionData smokingCase in BaseSingle<MyStoreManager>.GetInstance().smokingCaseList) {
			if (smokingCase.HasPosition() && smokingCase.GetCaseEtyDA().IsActivity) {
				this.targetCase = smokingCase;
				break;
			}
		}
		if (this.targetCase == null) {
			ClerkFree();
			return;
		}
		this.caseEtyDA = this.targetCase.GetCaseEtyDA();
		// A smoking case on another floor or layer is reached through the backstage.
		if (this.clerkEty.layerIndex != this.caseEtyDA.GetCaseLayer() || this.clerkEty.floorIndex != this.caseEtyDA.floorIndex) {
			MoveToBackstage(MoveToCaseLayerCallBack);
		} else {
			MoveToPos(this.clerkEty.GetCasePosX(this.caseEtyDA.caseIndex), MoveToCaseCallBack);
		}
	}

	private void MoveToCaseLayerCallBack() {
		this.clerkEty.ChangeLayer(this.caseEtyDA.floorIndex, this.caseEtyDA.GetCaseLayer());
		MoveToPos(this.clerkEty.GetCasePosX(this.caseEtyDA.caseIndex), MoveToCaseCallBack);
	}

	private void MoveToCaseCallBack() {
		// A smoking case that was removed or filled up meanwhile frees the clerk.
		if (this.caseEtyDA.IsActivity && this.targetCase.EnterCase(this.clerkEty)) {
			this.visitCase = this.targetCase;
			this.smokeTime = this.visitCase.GetVisitTime();
			this.clerkEty.assets.HideUI();
			this.fun = Smoke;
		} else {
			ClerkFree();
		}
	}

	private void Smoke() {
		this.smokeTime -= Time.deltaTime;
		if (this.smokeTime <= 0) {
			this.visitCase.ExitCase(this.clerkEty);
			this.visitCase = null;
			this.clerkEty.assets.ShowUI();

			ClerkFree();
		}
	}

	/// <summary>
	/// 吸烟室被撤掉时调用：下一帧空闲
	/// </summary>
	public void KickOutCase() {
		this.clerkEty.assets.ShowUI();
		this.visitCase = null;
		this.fun = ClerkFree;
	}
}
