/*
 * Runs one fair visitor's checkout. On entry the visitor walks backstage, changes layer, then
 * joins the store's shared waitToPaymentVisitorList. It takes the counter if the store's
 * hasWorkCounter flag is set and a CounterClerk exists; otherwise it walks to a queue spot. At the
 * counter, a timer taken from the clerk counts down each call to Payment. When it ends, the
 * counter is freed, HAS_WORK_COUNTER is sent, the purchase profit is added to the store, and the
 * visitor walks out and is recovered.
 */
using UnityEngine;

public class FVPaymentBehavior:BaseFairVisitorBehavior
{
	/// <summary>
	/// True only while this visitor holds the counter, so ExitBehavior knows it must give the
	/// counter back.
	/// </summary>
	private bool isPayment;
	private float waitTime;
	private SliderUI sldUI;
    private float paymentTime;		//交易过程时间
	/// <summary>
	/// Counts down from paymentTime; slider progress is (paymentTime-processTime)/paymentTime, so
	/// 4s total with 1s left shows 0.75.
	/// </summary>
	private float processTime;		//交易剩余时间
	
	public FVPaymentBehavior():base()
	{
		type=FairVisitorBehaviorType.payment;
	}
	
	public override void EnterBehavior (FairVisitorEntity _visiorEty)
	{
		base.EnterBehavior (_visiorEty);
		
		MoveToBackstage(MoveToStageCallBack);
		waitTime=1;
	}
	
	public override void ExitBehavior ()
	{
		FairStoreEntityData fsDA=BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.data.storeIndex);
		// Leaving mid-payment restores the counter flag, but only while a clerk is still assigned,
		// so another visitor can claim it.
		if(isPayment)
		{
			if(fsDA.CounterClerk!=null)
				fsDA.hasWorkCounter=true;
			isPayment=false;
		}
		fsDA.waitToPaymentVisitorList.Remove(this);
		base.ExitBehavior ();
	}
	
	
	
	
	private void MoveToStageCallBack()
	{
		visitorEty.ChangeLayer(visitorEty.data.storeIndex,2);
		// Assigning fun switches which step method the behavior runs next; the same pattern moves
		// through queueing, paying and waiting.
		fun=FineWorkCounter;
	}
	
	public void FineWorkCounter()
	{
		FairStoreEntityData fsDA=BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.data.storeIndex);
		//加入等待队列
		if(fsDA.waitToPaymentVisitorList.IndexOf(this)==-1)
		{
			// Added only once, so repeated calls keep a single queue slot and a stable position.
			fsDA.waitToPaymentVisitorList.Add(this);
		}
		
		if(fsDA.hasWorkCounter && fsDA.CounterClerk!=null)
		{
			// Clearing the flag at once stops a second visitor checking in the same frame from
			// also claiming the counter.
			fsDA.hasWorkCounter=false;
			isPayment=true;
			MoveToPos(visitorEty.mgr.storeUI.paymentPosXDic[fsDA.storeIndex],MoveToCounterCallBack);
		}else{
			// Queue spot is position+1, each 30 units from the counter: even store indexes step
			// right, odd ones left. Queue index 2 with counter x 100 gives 100+3*30=190, then
			// clamped to ±440.
			int i=fsDA.waitToPaymentVisitorList.IndexOf(this)+1;
			float x=visitorEty.mgr.storeUI.paymentPosXDic[fsDA.storeIndex];
			if(fsDA.storeIndex%2==0)
			{
				x+=i*30;
			}else{
				x-=i*30;
			}
			x=Mathf.Clamp(x,-440,440);
			MoveToPos(x,MoveToWaitPosCallBack);
		}
	}
	
	private void MoveToCounterCallBack()
	{
		FairStoreEntityData fsDA=BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.data.storeIndex);
		// Only store index 0 gets the on-screen progress slider.
		if(visitorEty.data.storeIndex==0)
		{
			sldUI=SliderUI.GetNewEntity();
			sldUI.SetParent(visitorEty.transform);
			sldUI.transfrom.anchoredPosition=new Vector2(0,130);
			sldUI.transfrom.SetAsFirstSibling();
			sldUI.SetProgress(0);
		}
		
		paymentTime=FairFormulaUtility.FairClerkPaymentTime(fsDA.CounterClerk);
		processTime=paymentTime;
		fun=Payment;
	}


	
	

    private void Payment()
    {
        processTime -= Time.deltaTime;
		
		if(processTime<=0)
		{
			FairStoreEntityData fsDA=BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.data.storeIndex);
			// Free the counter and leave the queue before announcing it, so listeners see the
			// updated store state.
			fsDA.hasWorkCounter=true;
			isPayment=false;
			fsDA.waitToPaymentVisitorList.Remove(this);
			
			EventData e=new EventData("HAS_WORK_COUNTER");
			e.SetParameter("fsDA",fsDA);
			e.Send();
			e.CleanUp();

			BuyProps();
			MoveToBackstage(MoveLeaveCallBack);
			visitorEty.assets.transfrom.Find("img_backet").gameObject.SetActive(true);
			
			if(sldUI!=null)
			{
				sldUI.CleanUp();
				sldUI=null;
			}
		}else{
			if(sldUI!=null)
			{
				sldUI.SetProgress((paymentTime-processTime)/paymentTime);
			}
		}
    }
	
	private void BuyProps()
	{
		FairManager fairMgr=BaseSingle<FairManager>.GetInstance();
		FairStoreEntityData fsDA=fairMgr.GetFairStoreData(visitorEty.data.storeIndex);
		FairStoreBoxEntityData boxDA;
		FairPropsInfoData fpDA;
		PropsVO pVO;
		int earn;
		int sumMoney=0;
		int sumEarn=0;
		int price;
		int c;
		foreach (int id in visitorEty.data.shoppingDic.Keys) 
		{
			fpDA=fsDA.GetFairPropsInfoData(id);
			pVO=fpDA.pVO;
			c=visitorEty.data.shoppingDic[id];
			// Items on sale are priced from their case box; others use the config price.
			if(fpDA.IsOnSell)
			{
				boxDA=fairMgr.GetFairCaseBoxData(fpDA.caseBoxPos);
				price=boxDA.Price;
			}else{
				price=pVO.price;
			}
			// Profit is (price-cost) per item times count: price 12, cost 8, count 3 gives 12
			// profit and 36 money.
			earn=(price-pVO.cost)*c;

			sumEarn+=earn;
			sumMoney+=price*c;
		}
		// sellCount grows by total profit, not by money taken; the cash tip below shows the money.
		fsDA.sellCount+=sumEarn;
		
		if(fsDA.storeIndex==0)
		{
			RectTransform rect=StoreEntityTipsUI.GetNewCashTipEntity(sumMoney);
			
			Vector2 vec=visitorEty.assets.transfrom.anchoredPosition;
			rect.SetParent(visitorEty.assets.transfrom.parent);
			vec.y+=100;
			rect.anchoredPosition=vec;
			rect.localScale=Vector3.one;
			// The tip removes itself after one second.
			GameObject.Destroy(rect.gameObject,1);
		}
	}

	
	

    private void MoveLeaveCallBack()
    {
        visitorEty.Recovery();
    }
	
	private void MoveToWaitPosCallBack()
	{
		fun=WaitingPay;
	}
	private void WaitingPay()
	{
		
		waitTime-=Time.deltaTime;
		
		// Keeps waitTime above -1 by adding whole seconds, so -1.3 becomes -0.3.
		while (waitTime <= -1) 
		{
			waitTime++;
		}
	}
}
