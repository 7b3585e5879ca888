/*
 * Takes a visitor through checkout: walk to the stage edge, join the store's payment queue, wait
 * for a counter, pay while a progress bar fills, then walk off and be recycled. The queue x comes
 * from the visitor's place in the shared waitToPaymentVisitorList. TakeCounter is called from
 * outside to send the visitor to a free counter. While queued, a PaymentFeedbackTime countdown
 * costs one feedback penalty if it runs out before TakeCounter replaces the step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 去收银台付款
/// </summary>
public class SVPaymentBehavior : BaseStoreVisitorBehavior
{
    SCBaseCounterFunctionData occupyCounter;

    float waitTime;
    SliderUI sldUI;
    float paymentTime;
    float processTime;

    public SVPaymentBehavior()
    {
        type = StoreVisitorBehaviorType.payment;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        MoveToBackstage(MoveToStageCallBack);
        waitTime = BaseSingle<MyStoreManager>.GetInstance().PaymentFeedbackTime;
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    /// <summary>
    /// Snaps to x 440 on floor 0, layer 0, then joins the queue. The third visitor in line waits at
    /// 158 + 3 × 30 = 248. From the tenth visitor on, 458 is capped to 440.
    /// </summary>
    void MoveToStageCallBack()
    {
        var pos = visitorEty.transform.anchoredPosition;
        pos.x = 440f;
        visitorEty.transform.anchoredPosition = pos;
        visitorEty.ChangeLayer(0, 0);

        List<SVPaymentBehavior> list = BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList;
        list.Add(this);
        int num = list.Count;

        float dis = 158f + num * 30f;
        dis = Mathf.Min(dis, 440);

        MoveToPos(dis, MoveToWaitPosCallBack);
        BaseSingle<EventManager>.GetInstance().Send("HAS_VISITOR_PAYMENT");
    }

    /// <summary>
    /// Recomputes the spot from the current list index after others leave. Index 0 gives 188, the
    /// same spot the first arrival got.
    /// </summary>
    public void ResetWaitPos()
    {
        List<SVPaymentBehavior> list = BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList;
        int num = list.IndexOf(this) + 1;
        float dis = 158f + num * 30f;
        dis = Mathf.Min(dis, 440);
        MoveToPos(dis, MoveToWaitPosCallBack);
    }

    /// <summary>
    /// Marks the counter busy at once so it is not handed to another visitor, then walks to 20
    /// units right of it.
    /// </summary>
    public void TakeCounter(SCBaseCounterFunctionData counter)
    {
        occupyCounter = counter;
        occupyCounter.isPaymenting = true;
        MoveToPos(occupyCounter.sfcEtyDA.itemUI.transfrom.anchoredPosition.x + 20, MoveToCounterCallBack);
    }

    void MoveToCounterCallBack()
    {
        sldUI = SliderUI.GetNewEntity();
        sldUI.SetParent(visitorEty.transform);
        sldUI.transfrom.anchoredPosition = new Vector2(0f, 130f);
        sldUI.transfrom.SetAsFirstSibling();
        sldUI.SetProgress(0);
        paymentTime = occupyCounter.GetPaymentTime();
        processTime = paymentTime;
        fun = Payment;
    }

    /// <summary>
    /// The bar shows elapsed over total, so with paymentTime 2 and 0.5 left it reads 0.75. On
    /// completion, addPraise is added to the visitor's feedback. A resulting total above zero swaps
    /// it for a rating tip, below zero shows a -1 praise tip, and exactly zero drops it: -2 + 3 = 1
    /// shows addRating.
    /// </summary>
    void Payment()
    {
        processTime -= UnityEngine.Time.deltaTime;
        if (processTime <= 0f)
        {
            Dictionary<string, int> tips = occupyCounter.CompletePayment(visitorEty);
            float needTime = 0f;
            if (tips != null)
            {
                if (tips.ContainsKey("addPraise"))
                {
                    int addPraise = tips["addPraise"];

                    visitorEty.data.feedback += addPraise;
                    if (visitorEty.data.feedback > 0)
                    {
                        tips.Remove("addPraise");
                        tips.Add("addRating", 1);
                    }
                    else if (visitorEty.data.feedback < 0)
                    {
                        tips["addPraise"] = -1;
                    }
                    else
                    {
                        tips.Remove("addPraise");
                    }
                }

                needTime = 0.3f * tips.Count;
                //初始加载会有几帧丢失，这里先用gameManager代额外用一个启动器
                UnityEngine.MonoBehaviour gameManager = GameRunner.CurrMainRunner;
                gameManager.StartCoroutine(FlyTips(tips));
            }

            occupyCounter = null;

            visitorEty.assets.transfrom.Find("img_backet").gameObject.SetActive(true);
            GameEntityTalkUtility.ShowVisitor_Payment_Talk(visitorEty);

            sldUI.CleanUp();
            sldUI = null;
            fun = MoveToLeave;
        }
        else
        {
            sldUI.SetProgress((paymentTime - processTime) / paymentTime);
        }
    }

    /// <summary>
    /// Set as fun, so it runs on the next frame. MoveToPos then replaces fun, so the exit walk
    /// starts only once.
    /// </summary>
    void MoveToLeave()
    {
        MoveToPos(-440f, MoveLeaveCallBack);
    }

    void MoveLeaveCallBack()
    {
        visitorEty.Recovery();
    }

    /// <summary>
    /// A wait time of zero or less means no queue penalty is ever applied.
    /// </summary>
    void MoveToWaitPosCallBack()
    {
        if (waitTime > 0)
        {
            fun = WaitingPay;
        }
        else
        {
            fun = null;
        }
    }

    /// <summary>
    /// The penalty applies once: it reports -3 to FeedbackManager, adds it to the visitor, shows a
    /// -1 tip and then stops the step.
    /// </summary>
    void WaitingPay()
    {
        waitTime -= UnityEngine.Time.deltaTime;
        if (waitTime <= 0)
        {
            visitorEty.data.feedback += BaseSingle<FeedbackManager>.GetInstance().Add排队结账Feedback(visitorEty.data.sviDA.vVO.icon);
            RectTransform tip = StoreEntityTipsUI.GetNewRatingTipEntity(-1);
            Vector2 tipPos = visitorEty.assets.transfrom.anchoredPosition;
            tip.SetParent(visitorEty.assets.transfrom.parent);
            tipPos.y += 100f;
            tip.anchoredPosition = tipPos;
            tip.localScale = UnityEngine.Vector3.one;
            UnityEngine.Object.Destroy(tip.gameObject, 1f);

            GameEntityTalkUtility.ShowVisitor_Wait_Payment_Talk(visitorEty);

            fun = null;
        }
    }
}
