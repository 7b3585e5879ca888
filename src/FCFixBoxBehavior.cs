/*
 * Runs a clerk's box-repair job. On entry it takes the first box from the store's waitToFixBoxList
 * and marks it isFix. It then either routes the clerk through the backstage to layer 0 of the
 * box's store, or sends it straight to the box. Each step hands control on by reassigning fun:
 * MoveToBox, then MoveToBoxCallBack, which shows a fix tip and starts a countdown, then
 * WaitToDone, which repairs the box, raises FAIR_FIX_BOX_RESULT and switches to wait. ExitBehavior
 * puts an unfinished box back on the list unless isInComplete is set, and removes the tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCFixBoxBehavior : BaseFairClerkBehavior
{
    private FairStoreBoxEntityData occupyCase;
    private RectTransform tipUI;
    private float fixTime;
    private float processTime;

    public FCFixBoxBehavior()
    {
        this.type = FairClerkBehaviorType.fixBox;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        List<FairStoreBoxEntityData> fixList = this.clerkEty.storeEty.data.waitToFixBoxList;
        if (fixList.Count > 0)
        {
            // Taking the head of the queue and removing it means this clerk alone holds the box;
            // ExitBehavior returns it if the job is cut short.
            this.occupyCase = fixList[0];
            fixList.Remove(occupyCase);

            this.occupyCase.isFix = true;//设置为被执行状态
            // A clerk in another store, or on any layer other than 0, must go through the
            // backstage first; the callback then moves it to layer 0 of the box's store.
            if (this.clerkEty.storeIndex != this.occupyCase.storeIndex || this.clerkEty.layerIndex!=0)
            {
                MoveToBackstage(MoveToBoxLayerCallBack);
            }
            else
            {
                fun= MoveToBox;
            }
        }
        else
        {
            // Nothing waits for repair, so the clerk goes straight back to waiting.
            this.clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
        }
    }
    public override void ExitBehavior()
    {
        if (this.occupyCase != null)
        {
            //若没有修理完成，则放回需修理列表
            occupyCase.isFix = false;//设置为未执行状态
            if (!occupyCase.isInComplete)
            {
                this.clerkEty.storeEty.data.waitToFixBoxList.Add(occupyCase);
            }
            this.occupyCase = null;
        }
        if (tipUI != null)
        {
            GameObject.Destroy(tipUI.gameObject);
            tipUI = null;
        }
        base.ExitBehavior();
    }
    private void MoveToBoxLayerCallBack()
    {
        this.clerkEty.ChangeLayer(this.occupyCase.storeIndex, 0);

        fun =MoveToBox;
    }
    private void MoveToBox()
    {
        float posX = this.clerkEty.storeEty.mgr.GetStoreBoxPos(this.occupyCase.storeIndex, this.occupyCase.boxIndex);
        MoveToPos(posX,MoveToBoxCallBack);
    }
    private void MoveToBoxCallBack()
    {
        this.tipUI = StoreEntityTipsUI.GetTipEntity("TipsFix");
        // Parented to the clerk first so that the offset (-60, 60) is measured from the clerk. It
        // is then moved to the tips layer keeping its world position, so the tip stays where it
        // appeared.
        this.tipUI.SetParent(this.clerkEty.transform);
        this.tipUI.anchoredPosition = new Vector2(-60, 60);
        this.tipUI.SetParent(this.clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
        this.tipUI.localScale = Vector3.one;

        // The countdown length comes from the clerk's data; processTime counts down from it in
        // WaitToDone.
        this.fixTime = FairFormulaUtility.FairFixBoxTime(this.clerkEty.data);
        this.processTime = this.fixTime;

        fun= WaitToDone;
    }
    private void WaitToDone()
    {
        // Each call subtracts the frame time: with fixTime 3 at 60 frames per second, the repair
        // ends after about 180 calls.
        this.processTime -= Time.deltaTime;
        if (this.processTime <= 0)
        {
            GameObject.Destroy(tipUI.gameObject);
            tipUI = null;

            // The box visuals are repaired before the event is sent, and the event data is cleaned
            // up after sending.
            occupyCase.itemUI.FixBox();

            EventData eData = new EventData("FAIR_FIX_BOX_RESULT");
            eData.SetParameter("fsbDA", occupyCase);
            eData.Send();
            eData.CleanUp();

            this.clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
        }
    }
}
