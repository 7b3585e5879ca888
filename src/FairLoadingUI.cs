/*
 * Loading screen shown while a fair is entered. Four background layers scroll through reel
 * animations while one or two clerk sprites play frame animations. ShowUI starts all of them and
 * HideUI stops them. The second clerk appears only when FairManager.attendClerkList, filled by
 * FairPrepareUI, holds more than one clerk.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class FairLoadingUI : BaseUI
{
    static FairLoadingUI Instance;
    static EventDispatcher<EventData> onHideDispatcher;
    List<UGUIReelAmination> reelList;
    UGUIAminatiom clerkAnima1;
    Image clerk1;
    UGUIAminatiom clerkAnima2;
    Image clerk2;
    public const string UIName = "FairLoadingUI";

    public FairLoadingUI(GameObject _assets)
      : base(_assets)
	{
	}


    public static void ShowFairLoadingUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
    }
    /// <summary>
    /// 隐藏集市加载UI发起事件
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return FairLoadingUI.onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = base.GetComponentByChild<RectTransform>("bg");
        reelList = new List<UGUIReelAmination>();
        Image img;
        UGUIReelAmination reelAni;
        // Covers layer2 to layer5; the numeric argument 80 + 80 * index gives 240, 320, 400 and
        // 480, growing with the layer number.
        for (int index = 2; index < 6; index++)
        {
            img = UIUtility.GetComponentByChild<Image>(panel, "layer" + index);
            reelAni = new UGUIReelAmination(img, 80 + 80 * index, 0, false);
            reelList.Add(reelAni);
        }

        clerk1 = GetComponentByChild<Image>("clerk1");
        clerkAnima1 = new UGUIAminatiom(clerk1);
        // Frame data comes from AssetsManager.animDic under the same name as the child image.
        clerkAnima1.SetAnimAtionData(AssetsManager.animDic["clerk1"]);
        clerk2 = GetComponentByChild<Image>("clerk2");
        clerkAnima2 = new UGUIAminatiom(clerk2);
        clerkAnima2.SetAnimAtionData(AssetsManager.animDic["clerk2"]);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        clerkAnima1.Play(12, true);
        // With one or no attending clerk the second clerk's object is deactivated instead of being
        // played.
        if (BaseSingle<FairManager>.GetInstance().attendClerkList.Count > 1)
        {
            clerk2.gameObject.SetActive(true);
            clerkAnima2.Play(12, true);
        }
        else
        {
            clerk2.gameObject.SetActive(false);
        }
        for (int index = 0; index < reelList.Count; index++)
        {
            reelList[index].Play();
        }
    }

    public override void HideUI()
    {
        base.HideUI();
        // Both clerk animations are stopped whether or not the second one was played.
        clerkAnima1.Stop();
        clerkAnima2.Stop();
        for (int index = 0; index < reelList.Count; index++)
        {
            reelList[index].Stop();
        }
    }
}
