/*
 * Shows StationUI on entry and fades the black overlay out over 0.25 s, hiding BlackUI and
 * clearing every fade listener when done. On exit it hides StationUI.
 */
using UnityEngine;

public class StationSC : BaseScene {
    public new const string SceneName = "StationSC";

    public StationSC()
    {
    }

    public override void EnterScene()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI("StationUI");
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
        BaseSingle<UIManager>.GetInstance().HideUI("StationUI");
    }
}
