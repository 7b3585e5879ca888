/*
 * A progress bar prefab instance whose fill is scaled on x; GetNewEntity makes a new copy on each
 * call.
 */
using UnityEngine;

/// <summary>
/// 进度条UI
/// </summary>
public class SliderUI : BaseUI {

	private RectTransform img_progress;

	public SliderUI(GameObject _assets) : base(_assets) {

	}

	public static SliderUI GetNewEntity() {
		GameObject node = GameObject.Instantiate(Resources.Load<GameObject>("UI/SliderUI"));
		return new SliderUI(node);
	}

	protected override void InitUI() {
		base.InitUI();
		img_progress = GetComponentByChild<RectTransform>("img_progress");
	}

	/// <summary>
	/// 进度 0..1，按 x 缩放进度图
	/// </summary>
	public void SetProgress(float value) {
		Vector3 scale = img_progress.localScale;
		// A value of 0.25 shrinks the fill to a quarter width around its pivot; values outside
		// 0..1 are not clamped.
		scale.x = value;
		img_progress.localScale = scale;
	}
}
