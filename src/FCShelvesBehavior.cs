/*
 * Runs a clerk's job of opening a box for a case that holds props. It takes the first entry from
 * emptyCasePropsList, finds the box at its caseBoxPos through FairManager, and either routes the
 * clerk via the backstage to layer 0 of that store or walks straight there. On arrival it shows a
 * progress slider, adds an OpenBox Animator to the box and counts down in WaitToDone. When the
 * countdown ends it opens the box if it is still in place, and the clerk returns to wait. While
 * the job is active it listens for FAIR_DEFENSE_BOX and drops the job if its own box is named.
 * ExitBehavior requeues the entry when the box is still valid, and undoes the slider, the animator
 * and the listener.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FCShelvesBehavior : BaseFairClerkBehavior
{
    private FairPropsInfoData occupyCaseProps;
    private FairStoreBoxEntityData fsbDA;
    private SliderUI sldUI;
    private float shelvesTime;
    private float processTime;
    private Animator openAnima;
    public FCShelvesBehavior()
    {
        this.type = FairClerkBehaviorType.shelves;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        // The listener is added before the props list is checked, so it is in place even if the
        // clerk leaves at once; ExitBehavior removes it.
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_BOX", OnStartDefenseBoxHandle);

        List<FairPropsInfoData> propsList = this.clerkEty.storeEty.data.emptyCasePropsList;
        if (propsList.Count > 0)
        {
            this.occupyCaseProps = propsList[0];
            propsList.Remove(this.occupyCaseProps);

            // caseBoxPos is a string key. ExitBehavior compares it with storeIndex + "," +
            // boxIndex, for example "2,5" for store 2, box 5.
            this.fsbDA = BaseSingle<FairManager>.GetInstance().GetFairCaseBoxData(this.occupyCaseProps.caseBoxPos);
            if (this.fsbDA != null)
            {
                if (this.clerkEty.storeIndex != this.fsbDA.storeIndex || this.clerkEty.layerIndex != 0)
                {
                    MoveToBackstage(MoveToCasePropsLayerCallBack);
                }
                else
                {
                    fun=MoveToProps;
                }
            }
            else
            {
                // With no box found, fsbDA stays null, so ExitBehavior does not put this entry
                // back on the list.
                this.clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
            }
        }
        else
        {
            this.clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
        }
    }
    public override void ExitBehavior()
    {
        //若有商品架的信息，但没有被修理，则放回
        if (this.occupyCaseProps != null && fsbDA!=null && this.occupyCaseProps.caseBoxPos == fsbDA.storeIndex + "," + fsbDA.boxIndex && fsbDA.IsInBox && !fsbDA.isDestroy)
        {
            // The entry is requeued only when it still points at this box and the box is in place
            // and not destroyed. OnStartDefenseBoxHandle nulls occupyCaseProps, so the entry for
            // an attacked box is not requeued.
            this.clerkEty.storeEty.data.emptyCasePropsList.Add(occupyCaseProps);
        }
        this.occupyCaseProps = null;
        fsbDA = null;
        if (this.sldUI != null)
        {
            this.sldUI.CleanUp();
            this.sldUI = null;
        }
        if (openAnima != null)
        {
            // The animation may have moved or rotated img_box. Its angle and position are reset
            // before the Animator is removed, so the box is left at rest.
            RectTransform box = openAnima.transform.GetComponentByChild<RectTransform>("img_box");
            box.localEulerAngles = Vector3.zero;
            box.anchoredPosition = Vector2.zero;
            UnityEngine.Object.DestroyImmediate(openAnima);
            openAnima = null;
        }
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_BOX", OnStartDefenseBoxHandle);

        base.ExitBehavior();
    }
    private void OnStartDefenseBoxHandle(EventData e)
    {
        FairStoreBoxEntityData eventFSBDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
        if (fsbDA == eventFSBDA)//如果是该逻辑执行者正在摆放的商品架被攻击，则恢复为待机状态
        {
            this.occupyCaseProps = null;
            this.clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
        }
    }
    private void MoveToCasePropsLayerCallBack()
    {
        this.clerkEty.ChangeLayer(this.fsbDA.storeIndex, 0);

        fun =MoveToProps;
    }
    private void MoveToProps()
    {
        float posX = this.clerkEty.storeEty.mgr.GetStoreBoxPos(this.fsbDA.storeIndex, this.fsbDA.boxIndex);
        MoveToPos(posX,MoveToCasePropsCallBack);
    }
    private void MoveToCasePropsCallBack()
    {
        this.sldUI = SliderUI.GetNewEntity();
        this.sldUI.SetParent(this.clerkEty.transform);
        // The offset (0, 100) is measured from the clerk; reparenting with worldPositionStays set
        // to true keeps that spot on the tips layer.
        this.sldUI.transfrom.anchoredPosition = new Vector2(0, 100);

        this.sldUI.transfrom.SetParent(this.clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
        this.sldUI.SetProgress(0);

        this.shelvesTime = FairFormulaUtility.FairClerkShelvesTime(this.clerkEty.data);
        this.processTime = this.shelvesTime;

        fun =WaitToDone;

        // The box animation starts together with the countdown; ExitBehavior resets the box and
        // removes this Animator.
        openAnima = fsbDA.itemUI.box.AddComponent<Animator>();
        openAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/OpenBox");
    }
    private void WaitToDone()
    {
        this.processTime -= Time.deltaTime;
        // Progress is elapsed time over total time: with shelvesTime 4 and processTime 1 it is (4
        // - 1) / 4 = 0.75.
        this.sldUI.SetProgress(((this.shelvesTime - this.processTime) / this.shelvesTime));
        if (this.processTime <= 0)
        {
            this.sldUI.CleanUp();
            this.sldUI = null;

            // The box is looked up again by caseBoxPos rather than reusing fsbDA, and it is opened
            // only if it still reports IsInBox.
            FairStoreBoxEntityData sbDA = BaseSingle<FairManager>.GetInstance().GetFairCaseBoxData(this.occupyCaseProps.caseBoxPos);
            if (sbDA != null && sbDA.IsInBox)
            {
                sbDA.OpenBox(sbDA.openTime);
                sbDA.itemUI.OpenBox();
            }
            this.clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
        }
    }
}
