/*
 * Idle routine for a clerk. On entry it reports the clerk free to the store's executeMgr while
 * heading backstage, then moves to layer 2 of its store and walks to the leaflet spot for its
 * store index. There it shows a shout tip and repeats a leaflet cycle: each time the timer runs
 * out, it resets the timer, adds heat to the store and may deploy an attack. ExitBehavior removes
 * the tip.
 */
using UnityEngine;

public class FCWaitBehavior : BaseFairClerkBehavior
{
    private RectTransform tipUI;
    private float sendLeafletsTime;
    private float processTime;

    public FCWaitBehavior()
    {
        this.type = FairClerkBehaviorType.wait;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        fun = ReportFree;
    }
    public override void ExitBehavior()
    {
        if (tipUI != null)
        {
            GameObject.Destroy(tipUI.gameObject);
            tipUI = null;
        }
        base.ExitBehavior();
    }
    private void ReportFree()
    {
        MoveToBackstage(MoveToBackstageCallBack);
        // ClerkFree is called as soon as the backstage move starts, not in its callback.
        this.clerkEty.storeEty.executeMgr.ClerkFree(this.clerkEty);
    }
    private void MoveToBackstageCallBack()
    {
        // The layer's store index is taken from the store data, while the leaflet X below is keyed
        // by the clerk's own storeIndex.
        this.clerkEty.ChangeLayer(this.clerkEty.storeEty.data.storeIndex, 2);

        float posX = this.clerkEty.storeEty.mgr.storeUI.sendLeafletsPosXDic[this.clerkEty.storeIndex];
        MoveToPos(posX,MoveToSendLeafletsPos);
    }
    private void MoveToSendLeafletsPos()
    {
        this.tipUI = StoreEntityTipsUI.GetTipEntity("TipsShout");
        this.tipUI.SetParent(this.clerkEty.transform);
        this.tipUI.anchoredPosition = new Vector2(0, 100);
        this.tipUI.SetParent(this.clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
        this.tipUI.localScale = Vector3.one;

        this.sendLeafletsTime = FairFormulaUtility.FairSendLeafletsTime(this.clerkEty.data);
        this.processTime = this.sendLeafletsTime;

        fun = WaitToDone;
    }
    private void WaitToDone()
    {
        this.processTime -= Time.deltaTime;
        if (this.processTime <= 0)
        {
            // The timer is reset rather than ended, so leaflets repeat every sendLeafletsTime
            // seconds until the behavior changes.
            this.processTime = this.sendLeafletsTime;

            this.clerkEty.storeEty.data.storeHeat += FairFormulaUtility.FairSendLeafletsAddHeat(this.clerkEty.data);

            // Store index 0 has no deployMgr and never deploys an attack; Range(0, 2) returns 0 or
            // 1, so other stores deploy one at even odds.
            if (this.clerkEty.storeEty.data.storeIndex != 0)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)//传单后会有一半几率设为攻击目标
                {
                    this.clerkEty.storeEty.deployMgr.DeployAttackStore();
                }
            }
        }
    }
}
