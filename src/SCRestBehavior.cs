using UnityEngine;

/// <summary>
/// 去员工休息室休息
/// </summary>
public class SCRestBehavior : BaseStoreClerkBehavior {

	/// <summary>
	/// 要去的休息室
	/// </summary>
	private StoreInsideCaseEntityData caseEtyDA;
	private SCClerkLoungeFunctionData targetCase;

	/// <summary>
	/// 已进入的休息室
	/// </summary>
	private SCClerkLoungeFunctionData visitCase;

	private float restTime;

	public SCRestBehavior() {
		this.type = StoreClerkBehaviorType.rest;
	}

	public override void EnterBehavior(StoreClerkEntity _clerkEty) {
		base.EnterBehavior(_clerkEty);
		this.fun = FindCase;
	}

	public override void ExitBehavior() {
		this.caseEtyDA = null;
		this.targetCase = null;
		// Leaving early still leaves the lounge; the entity may already have cleaned its assets.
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
	/// 找一个已建好、有空位的休息室，没有就空闲
	/// </summary>
	private void FindCase() {
		this.targetCase = null;
		foreach (SCClerkLoungeFunctionData lounge in BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList) {
			if (lounge.HasPosition() && lounge.GetCaseEtyDA().IsActivity) {
				this.targetCase = lounge;
				break;
			}
		}
		if (this.targetCase == null) {
			ClerkFree();
			return;
		}
		this.caseEtyDA = this.targetCase.GetCaseEtyDA();
		// A lounge on another floor or layer is reached through the backstage.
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
		// A lounge that was removed or filled up meanwhile frees the clerk.
		if (this.caseEtyDA.IsActivity && this.targetCase.EnterCase(this.clerkEty)) {
			this.visitCase = this.targetCase;
			this.restTime = this.visitCase.GetVisitTime();
			this.clerkEty.assets.HideUI();
			this.fun = Rest;
		} else {
			ClerkFree();
		}
	}

	private void Rest() {
		this.restTime -= Time.deltaTime;
		if (this.restTime <= 0) {
			// Leaving the lounge gives the stamina back.
			this.visitCase.ExitCase(this.clerkEty);
			this.visitCase = null;
			this.clerkEty.assets.ShowUI();

			// MinusHp only refreshes on becoming tired, so the rested state is refreshed here.
			this.clerkEty.data.RefresStateAbliltyPlus();
			this.clerkEty.RefreshAssetsState();

			ClerkFree();
		}
	}

	/// <summary>
	/// 休息室被撤掉时调用：不回体力，下一帧空闲
	/// </summary>
	public void KickOutCase() {
		this.clerkEty.assets.ShowUI();
		this.visitCase = null;
		this.fun = ClerkFree;
	}
}
