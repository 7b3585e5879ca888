
/*
 * Runs a store clerk's payment duty: on entry the clerk takes the first counter in the store
 * manager's free list, registers with it and walks to it, and on exit unregisters from it. A clerk
 * not on layer 0 first goes backstage, switches to layer 0, then walks. Arrival calls
 * SetupCounter. With no free counter the clerk is freed at once.
 */
namespace HotFix
{
    public class SCPaymentBehavior : BaseStoreClerkBehavior
    {
        public SCManualCounterFunctionData occupyCounter;

        public SCPaymentBehavior()
        {
            this.type = StoreClerkBehaviorType.payment;
        }

        public override void EnterBehavior(StoreClerkEntity _clerkEty)
        {
            base.EnterBehavior(_clerkEty);
            MyStoreManager msMgr = BaseSingle<MyStoreManager>.GetInstance();
            if (msMgr.freeCounterList.Count > 0)
            {
                this.occupyCounter = msMgr.freeCounterList[0];
                this.occupyCounter.RegisterClerk(this.clerkEty);
                // Taking the counter out of the free list right after claiming it keeps another
                // clerk entering this behavior from picking the same counter.
                msMgr.freeCounterList.Remove(this.occupyCounter);
                if (this.clerkEty.layerIndex != 0)
                {
                    this.MoveToBackstage(this.MoveToCounterLayerCallBack);
                }
                else
                {
                    this.MoveToCounter();
                }
            }
            else
            {
                base.ClerkFree();
            }
        }

        public override void ExitBehavior()
        {
            if (this.occupyCounter != null)
            {
                this.occupyCounter.UnRegisterClerk();
                this.occupyCounter = null;
            }
            base.ExitBehavior();
        }

        private void MoveToCounter()
        {
            // The target x is the counter item's anchored x plus 20, so a counter at x = 300 sends
            // the clerk to x = 320.
            var pos = this.occupyCounter.sfcEtyDA.itemUI.transfrom.anchoredPosition.x + 20f;
            base.MoveToPos(pos, this.MoveToCounterCallBack);
        }

        private void MoveToCounterCallBack()
        {
            this.fun = null;
            this.occupyCounter.SetupCounter();
        }

        private void MoveToCounterLayerCallBack()
        {
            this.clerkEty.ChangeLayer(0, 0);
            // MoveToCounter is stored in fun rather than called, so the walk to the counter waits
            // until fun is next run.
            this.fun = this.MoveToCounter;
        }
    }
}
