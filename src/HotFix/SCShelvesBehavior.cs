/*
 * Drives a store clerk restocking a case box. On entry the clerk claims the first box in the store
 * manager's empty-box list, flags it as clerk-held, moves to the box's floor and layer (through
 * backstage when they differ) and then to its props position. On arrival a box still packed
 * (IsInBox) is opened over time by WaitToDone; otherwise Shelves puts one item on the shelf every
 * 0.2 s and shows a rising icon above the clerk. Any props change on the box frees the clerk. On
 * exit the box goes back to the empty list if it has props and is packed or has stock, and icons
 * and the temporary Animator are removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix
{
    public class SCShelvesBehavior : BaseStoreClerkBehavior
    {
        private StoreCaseBoxItemUI occupyBox;
        /// <summary>
        /// Open speed from ClerkFormulaUtility; multiplied by frame time to get each frame's
        /// opening progress.
        /// </summary>
        private float openSp;
        /// <summary>
        /// Seconds since the last check for waiting customers while opening; reset every 5 s.
        /// </summary>
        private float openT;
        private float processTime;
        /// <summary>
        /// Animator added to the box only while it is being opened; removed in ExitBehavior.
        /// </summary>
        private Animator openAnima;
        /// <summary>
        /// Icons rising above the clerk, one per shelved item, destroyed when they reach y = 100 or
        /// on exit.
        /// </summary>
        private List<RectTransform> imgList = new List<RectTransform>();
        /// <summary>
        /// Countdown to the next shelving step. It starts at 0, so the first item is shelved on the
        /// first frame and later ones every 0.2 s.
        /// </summary>
        private float pInterval;

        public SCShelvesBehavior()
        {
            this.type = StoreClerkBehaviorType.shelves;
        }

        public override void EnterBehavior(StoreClerkEntity _clerkEty)
        {
            base.EnterBehavior(_clerkEty);
            MyStoreManager msMgr = BaseSingle<MyStoreManager>.GetInstance();
            if (msMgr.emptyCaseBoxList.Count > 0)
            {
                this.occupyBox = msMgr.emptyCaseBoxList[0];
                // Removing the box from the empty list as soon as it is claimed stops a second
                // clerk from taking it.
                msMgr.emptyCaseBoxList.Remove(this.occupyBox);
                this.occupyBox.boxEtyDA.isClerkCatch = true;
                if ((this.clerkEty.layerIndex != this.occupyBox.boxEtyDA.GetCaseLayer()) || (this.clerkEty.floorIndex != this.occupyBox.boxEtyDA.floorIndex))
                {
                    this.MoveToBackstage(this.MoveToCasePropsLayerCallBack);
                }
                else
                {
                    this.MoveToCasePropsLayerCallBack();
                }
                // Once this listener is attached, any props change on the claimed box ends the
                // behavior through ClerkFree.
                this.occupyBox.boxEtyDA.OnPropsChange.AddListener(this.OnPropsChangeHandle);
            }
            else
            {
                base.ClerkFree();
            }
        }

        public override void ExitBehavior()
        {
            if (this.occupyBox != null)
            {
                if (this.occupyBox.boxEtyDA.HasProps())
                {
                    if (this.occupyBox.boxEtyDA.IsInBox || this.occupyBox.boxEtyDA.HasStock())
                    {
                        // The Contains check keeps the box from being listed twice if something
                        // else already put it back.
                        if (!BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Contains(this.occupyBox))
                        {
                            BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Add(this.occupyBox);
                        }
                    }
                    this.occupyBox.boxEtyDA.isClerkCatch = false;
                }
                this.occupyBox.boxEtyDA.OnPropsChange.RemoveListener(this.OnPropsChangeHandle);
                this.occupyBox = null;
            }
            // The loop runs backward because it removes entries from imgList as it goes.
            for (int i = this.imgList.Count - 1; i >= 0; i--)
            {
                RectTransform item = this.imgList[i];
                this.imgList.Remove(item);
                Object.Destroy(item.gameObject);
            }
            if (this.openAnima != null)
            {
                // img_box's rotation and position are reset before the Animator is destroyed, so
                // the box is left at its rest pose.
                RectTransform imgBox = UIUtility.GetComponentByChild<RectTransform>(this.openAnima.transform, "img_box");
                imgBox.localEulerAngles = Vector3.zero;
                imgBox.anchoredPosition = Vector2.zero;
                Object.DestroyImmediate(this.openAnima);
                this.openAnima = null;
            }
            base.ExitBehavior();
        }

        private void MoveToCasePropsCallBack()
        {
            if (this.occupyBox.boxEtyDA.IsInBox)
            {
                this.fun = this.WaitToDone;
                this.openSp = ClerkFormulaUtility.StoreClerkShelvesSpeed(this.clerkEty.data);
                this.openT = 0f;
                BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(13, this.clerkEty.data);
                // The Animator is added at runtime with the OpenBox controller from Resources;
                // ExitBehavior destroys it.
                this.openAnima = this.occupyBox.box.AddComponent<Animator>();
                this.openAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/OpenBox");
            }
            else
            {
                this.fun = this.Shelves;
            }
        }

        private void MoveToCasePropsLayerCallBack()
        {
            this.clerkEty.ChangeLayer(this.occupyBox.boxEtyDA.floorIndex, this.occupyBox.boxEtyDA.GetCaseLayer());
            var propsPosX = this.clerkEty.GetPropsPosX(this.occupyBox.boxEtyDA);
            base.MoveToPos(propsPosX, this.MoveToCasePropsCallBack);
        }

        private void OnPropsChangeHandle(EventData e)
        {
            base.ClerkFree();
        }

        private void Shelves()
        {
            this.pInterval -= Time.deltaTime;
            StoreCaseBoxEntityData boxEtyDA = this.occupyBox.boxEtyDA;
            StorePropsInfoData spiDA = boxEtyDA.spiDA;
            if (boxEtyDA == null)
            {
                base.ClerkFree();
            }
            else
            {
                // Items are shelved only while the case holds fewer than its capacity.
                if (spiDA.caseCount < boxEtyDA.GetCapacity())
                {
                    if (this.pInterval < 0f)
                    {
                        this.pInterval = 0.2f;
                        // Another item is taken only while the store count exceeds the case count.
                        // When there are none left to take, the clerk waits until all icons have
                        // finished rising before being freed.
                        if (spiDA.storeCount > spiDA.caseCount)
                        {
                            this.clerkEty.AddSubExp(ClerkFormulaUtility.ClerkShelvesAddExp());
                            if (!this.clerkEty.data.IsTired)
                            {
                                this.clerkEty.MinusHp(ClerkFormulaUtility.Get补货减少体力(this.clerkEty.data));
                            }
                            boxEtyDA.itemUI.ShelvesProps(1);
                            PropsVO pVO = spiDA.pVO;
                            Image img = new GameObject().AddComponent<Image>();
                            img.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
                            img.SetNativeSize();
                            img.transform.SetParent(this.clerkEty.transform);
                            img.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                            img.rectTransform.anchoredPosition = new Vector2(0f, 60f);
                            this.imgList.Add(img.rectTransform);
                        }
                        else if (this.imgList.Count <= 0)
                        {
                            base.ClerkFree();
                        }
                    }
                }
                else if (this.imgList.Count <= 0)
                {
                    GameEntityTalkUtility.ShowClerk_Shelf_Building_Complete_Talk(this.clerkEty);
                    base.ClerkFree();
                }
                for (int i = this.imgList.Count - 1; i >= 0; i--)
                {
                    RectTransform item = this.imgList[i];
                    Vector2 anchoredPosition = item.anchoredPosition;
                    // Icons start at y = 60 and rise 100 units per second, so each one lives about
                    // (100 − 60) / 100 = 0.4 s.
                    if (anchoredPosition.y < 100f)
                    {
                        anchoredPosition.y += Time.deltaTime * 100f;
                        item.anchoredPosition = anchoredPosition;
                    }
                    else
                    {
                        this.imgList.Remove(item);
                        Object.Destroy(item.gameObject);
                    }
                }
            }
        }

        private void WaitToDone()
        {
            // OpenBox receives this frame's progress, frame time × openSp, and returns true once
            // the box is open.
            if (this.occupyBox.OpenBox(Time.deltaTime * this.openSp))
            {
                this.clerkEty.AddSubExp(ClerkFormulaUtility.ClerkOpenPropsBoxAddExp());
                if (!this.clerkEty.data.IsTired)
                {
                    this.clerkEty.MinusHp(ClerkFormulaUtility.Get上架收货减少体力(this.clerkEty.data));
                }
                base.ClerkFree();
            }
            else
            {
                this.openT += Time.deltaTime;
                // Every 5 s of opening, the clerk drops the box if visitors are waiting to pay and
                // a counter is free. ExitBehavior then returns the still-packed box to the empty
                // list.
                if (this.openT > 5f)
                {
                    this.openT = 0f;
                    if ((BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList.Count > 0) && (BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Count > 0))
                    {
                        base.ClerkFree();
                    }
                }
            }
        }
    }
}
