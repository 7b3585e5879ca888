/*
 * Builds floating tips over store entities. Each method instantiates a fresh copy of a prefab from
 * Resources/UI and, for some, fills its text, sprite or animator before returning its
 * RectTransform. Nothing is pooled or parented here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 店内实体上的飘字/图标；每个方法新建一个，由调用方摆放并销毁
/// </summary>
public class StoreEntityTipsUI {

	/// <summary>
	/// 按名字取提示 (TipsShout, TipsFix, TipsTired ...)
	/// </summary>
	public static RectTransform GetTipEntity(string prefabName) {
		return GetNewEntity(prefabName);
	}

	/// <summary>
	/// 效果图标 (tips_profitUp ...)
	/// </summary>
	public static RectTransform GetEffectTipSpriteEntity(string url) {
		RectTransform rt = GetNewEntity("EffectTipSprite");
		// The sprite path is Image/EffectTips/ plus url; a missing sprite is set as null.
		rt.GetComponentByChild<Image>("img").sprite = Resources.Load<Sprite>("Image/EffectTips/" + url);
		return rt;
	}

	/// <summary>
	/// 效果动画 (tips_profitUp ...)
	/// </summary>
	public static RectTransform GetEffectTipAnimaEntity(string url) {
		RectTransform rt = GetNewEntity("EffectTipAnima");
		// The controller comes from Resources/Anima. The prefab root must carry an Animator, or
		// GetComponent returns null and this line throws.
		rt.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/" + url);
		return rt;
	}

	/// <summary>
	/// 完成
	/// </summary>
	public static RectTransform GetCompleteTipEntity() {
		return GetNewEntity("TipsComplete");
	}

	/// <summary>
	/// 收入
	/// </summary>
	public static RectTransform GetNewCashTipEntity(int money) {
		RectTransform rt = GetNewEntity("TipsCash");
		rt.GetComponentByChild<Text>("txt").text = "+" + money;
		return rt;
	}

	/// <summary>
	/// 评价，负数为差评
	/// </summary>
	public static RectTransform GetNewRatingTipEntity(int rating) {
		RectTransform rt = GetNewEntity("TipsRating");
		// A rating of 5 shows "+5", -3 shows "-3", and 0 shows "0" with no sign.
		rt.GetComponentByChild<Text>("txt").text = rating > 0 ? "+" + rating : rating.ToString();
		return rt;
	}

	/// <summary>
	/// 经验
	/// </summary>
	public static RectTransform GetExpTipEntity() {
		return GetNewEntity("TipsExp");
	}

	/// <summary>
	/// 金币
	/// </summary>
	public static RectTransform GetTipsCoinEntity(int coin) {
		RectTransform rt = GetNewEntity("TipsCoin");
		rt.GetComponentByChild<Text>("txt").text = "+" + coin;
		return rt;
	}

	/// <summary>
	/// 顾客买到的商品图标
	/// </summary>
	public static RectTransform GetBuyPropsTipEntity(string icon) {
		RectTransform rt = GetNewEntity("TipsBuyProps");
		rt.GetComponentByChild<Image>("img_icon").sprite = Resources.Load<Sprite>("Image/Props/" + icon);
		return rt;
	}

	private static RectTransform GetNewEntity(string prefabName) {
		// For a missing prefab Resources.Load returns null, and Instantiate then throws.
		GameObject node = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + prefabName));
		// The cast yields null if the prefab root has a plain Transform rather than a
		// RectTransform.
		return node.transform as RectTransform;
	}
}
