/*
 * Drives a full-screen image from one color to another over a set time. All state is static, so
 * only one fade runs at a time, and a new Fade restarts from zero with new colors. Fade shows the
 * UI and starts a shared GameRunner; its per-frame handler lerps the color, and at the end it
 * stops the runner and dispatches OnFadeComplete. Instance is set by InitUI when the UI object is
 * built.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黑幕：淡入淡出整屏遮罩
/// </summary>
public class BlackUI : BaseUI {

	public const string UIName = "BlackUI";

	private static BlackUI Instance;

	private static EventDispatcher<EventData> onFadeCompleteDispatcher;

	/// <summary>
	/// 淡入的起始颜色
	/// </summary>
	private static Color defaultColor = Color.black;

	private static Color fromColor;

	private static Color toColor;

	private static float fadeTime;

	private static float passTime;

	private static GameRunner runner;

	private Image img_black;

	public BlackUI(GameObject _assets) : base(_assets) {

	}

	/// <summary>
	/// 淡入淡出结束时派发，由调用方移除监听并隐藏黑幕
	/// </summary>
	public static EventDispatcher<EventData> OnFadeComplete { get { if (onFadeCompleteDispatcher == null) { onFadeCompleteDispatcher = new EventDispatcher<EventData>(); } return onFadeCompleteDispatcher; } }

	public static void SetDefaultColor(Color c) {
		defaultColor = c;
	}

	/// <summary>
	/// 从默认颜色变到全黑
	/// </summary>
	public static void FadeIn(float t) {
		Fade(defaultColor, Color.black, t);
	}

	/// <summary>
	/// 从默认颜色变到透明
	/// </summary>
	public static void FadeOut(float t) {
		Fade(defaultColor, Color.clear, t);
	}

	private static void Fade(Color from, Color to, float t) {
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
		fromColor = from;
		toColor = to;
		fadeTime = t;
		passTime = 0;
		// Instance exists only after InitUI has run, so the UI must have been constructed before
		// or by the ShowUI call above.
		Instance.img_black.color = fromColor;
		if (runner == null) {
			// The runner is created once and then restarted for every later fade.
			runner = new GameRunner(OnRunnerHandle);
		}
		// 逐帧变化，结束在之后的帧里派发
		runner.Start();
	}

	private static void OnRunnerHandle(float t) {
		passTime += t;
		// Example: fadeTime 0.25 with ticks of 0.1 gives rates 0.4, 0.8, then 1.2 clamped to 1, so
		// the fade completes on the third tick.
		float rate = Mathf.Clamp01(passTime / fadeTime);
		Instance.img_black.color = Color.Lerp(fromColor, toColor, rate);
		if (rate >= 1) {
			// 先停再派发，监听里可以马上开始下一次淡入淡出
			runner.Stop();
			if (onFadeCompleteDispatcher != null) {
				onFadeCompleteDispatcher.Dispatcher(null);
			}
		}
	}

	protected override void InitUI() {
		base.InitUI();
		img_black = GetComponentByChild<Image>("img_black");
		Instance = this;
	}
}
