/*
 * A per-clerk portrait. GetNewEntity instantiates a fresh copy of the prefab, and InitUI finds the
 * Animator and the body and head images. SetData loads their sprites from Image/Clerk, and
 * SetAnima swaps the animator controller.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 店员形象UI
/// </summary>
public class ClerkImageUI : BaseUI {

	private Animator ani;

	private Image img_body;

	private Image img_head;

	public ClerkImageUI(GameObject _assets) : base(_assets) {

	}

	public static ClerkImageUI GetNewEntity() {
		// 每个店员一份
		GameObject node = GameObject.Instantiate(Resources.Load<GameObject>("UI/ClerkImageUI"));
		return new ClerkImageUI(node);
	}

	protected override void InitUI() {
		base.InitUI();
		// 身体和头都在带 Animator 的 ani 节点下
		RectTransform aniRtf = GetComponentByChild<RectTransform>("ani");
		ani = aniRtf.GetComponent<Animator>();
		img_body = aniRtf.GetComponentByChild<Image>("img_body");
		img_head = aniRtf.GetComponentByChild<Image>("img_head");
	}

	public void SetData(ClerkData clerkDA) {
		// Example: bodyAssets "b1" loads "Image/Clerk/b1"; a missing resource gives a null sprite.
		img_body.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.bodyAssets);
		img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
	}

	public void SetAnima(RuntimeAnimatorController controller) {
		ani.runtimeAnimatorController = controller;
	}

	/// <summary>
	/// 还原图片颜色
	/// </summary>
	public void InitImageColor() {
		img_body.color = Color.white;
		img_head.color = Color.white;
	}
}
