/*
 * Shows StoreUI and fades out the black overlay on entry, and hides StoreUI on exit. When the
 * static IsNewGame flag is set, entry also initialises, starts and opens the store, shows novice
 * conversation 1, and queues a buffered function that shows the guide tip.
 */
using UnityEngine;

public class StoreSC : BaseScene {
    public new const string SceneName = "StoreSC";

    public static bool IsNewGame = false;

    public StoreSC()
    {
    }

    public override void EnterScene()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI("StoreUI");
        if (IsNewGame)
        {
            // The flag is cleared before the setup runs, so each time it is set the setup happens
            // on one entry only.
            IsNewGame = false;
            (BaseSingle<UIManager>.GetInstance().GetUIByName("StoreUI") as StoreUI).InitStoreData();
            (BaseSingle<UIManager>.GetInstance().GetUIByName("StoreUI") as StoreUI).StartStore();
            (BaseSingle<UIManager>.GetInstance().GetUIByName("StoreUI") as StoreUI).OpenStore();
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(1);

            EventData mData = new EventData(EventConst.ADD_GAME_FUNCTION_BUFFER);
            mData.SetParameter("type", GameFunctionBufferType.bufferFun);
            // The delegate shows the guide tip and then invokes fun, handing control back to
            // whoever runs the buffer.
            mData.SetParameter("fun", new GameFunctionBufferExecuteDelegate(delegate(System.Action fun)
            {
                BaseSingle<NoviceManager>.GetInstance().ShowGuideTip();
                fun.Invoke();
            }));
            mData.Send();
        }
        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        BlackUI.OnFadeComplete.AddListener(delegate(EventData eda3)
        {
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }

    public override void ExitScene()
    {
        BaseSingle<UIManager>.GetInstance().HideUI("StoreUI");
    }
}
