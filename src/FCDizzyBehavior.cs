/*
 * Lays the clerk on its side with a faint tip for five seconds, then removes the tip, stands the
 * clerk up and sends it backstage before switching to wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FCDizzyBehavior : BaseFairClerkBehavior
{
	private RectTransform tipUI;

	private float dizzyTime;

	public FCDizzyBehavior()
	{
		type = FairClerkBehaviorType.dizzy;
	}

	public override void EnterBehavior(FairClerkEntity _clerkEty)
	{
		base.EnterBehavior(_clerkEty);
		fun = Dizzy;
		dizzyTime = 5f;
		tipUI = StoreEntityTipsUI.GetTipEntity("TipsFaint");
		// Parenting to the clerk first places the tip 43 to the left and 50 above the clerk; the
		// second SetParent keeps that world position while moving the tip to the shared tips
		// layer.
		tipUI.SetParent(clerkEty.transform);
		tipUI.anchoredPosition = new Vector2(-43f, 50f);
		tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
		tipUI.localScale = Vector3.one;
		clerkEty.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
	}

	public override void ExitBehavior()
	{
		base.ExitBehavior();
		if ((UnityEngine.Object)tipUI != (UnityEngine.Object)null)
		{
			UnityEngine.Object.Destroy(tipUI.gameObject);
			tipUI = null;
		}
	}

	private void Dizzy()
	{
		dizzyTime -= Time.deltaTime;
		if (dizzyTime <= 0f)
		{
			UnityEngine.Object.Destroy(tipUI.gameObject);
			tipUI = null;
			clerkEty.transform.localEulerAngles = Vector3.zero;
			MoveToBackstage(MoveToBackstageCallBack);
		}
	}

	private void MoveToBackstageCallBack()
	{
		clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
	}
}
