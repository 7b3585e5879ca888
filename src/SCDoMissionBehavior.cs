/*
 * Walks the clerk off to the left along layer 6, then waits on the game clock until the mission
 * time is reached. Arrival adds the clerk to the mission head panel and posts a store tip. When
 * the time is up a conversation is shown, and closing it removes the head item, completes the
 * mission and resets the clerk's mission fields before freeing the clerk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 执行外派任务
/// </summary>
public class SCDoMissionBehavior : BaseStoreClerkBehavior {

    public SCDoMissionBehavior() {
        type = StoreClerkBehaviorType.mission;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        // A clerk already on layer 6 walks straight to x -440. Others go through the backstage,
        // reappear at x 440 on floor 0 layer 6, and then walk.
        if (clerkEty.layerIndex == 6) {
            MoveToPos(-440f, MoveLeaveCallBack);
        } else {
            this.MoveToBackstage(MoveToStreetCallBack);
        }
    }

    private void MoveToStreetCallBack() {
        Vector2 pos = clerkEty.transform.anchoredPosition;
        pos.x = 440;
        clerkEty.transform.anchoredPosition = pos;
        clerkEty.ChangeLayer(0, 6);
        this.MoveToPos(-440f, MoveLeaveCallBack);
    }

    private void MoveLeaveCallBack() {
        fun = DoMission;

        CityClerkMissionHeadUI.AddCityClerkMissionHeadUI(clerkEty.data);

        EventData tipsEvent = new EventData("ADD_STORE_TIPS");
        tipsEvent.SetParameter("tips", "[" + clerkEty.data.ColorName + "]开始执行外派任务。");
        tipsEvent.Send();
        tipsEvent.CleanUp();
    }

    private void DoMission() {
        if (BaseSingle<GameManager>.GetInstance().GamePassTime >= clerkEty.data.missionTime) {
            // Cleared first so the conversation opens only once while the game waits for it to
            // close.
            fun = null;
            ConvContentVO cCVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(116);
            List<string> convList = cCVO.GetRandomConvContent();
            // Copied so that the name replacement does not write into the list returned by the
            // config entry.
            convList = new List<string>(convList);
            for (int i = 0; i < convList.Count; i++) {
                convList[i] = convList[i].Replace("[clerkName]", clerkEty.data.ColorName);
            }

            ConversationUI.ShowConversationUI(NoviceManager.GetInstance().noviceNpcDA, convList);
            ConversationUI.OnComplete.AddListener(e=> {
                UIManager.GetInstance().HideUI("ConversationUI");
                // Removes every listener, not just this one, so the handler cannot run again for a
                // later conversation.
                ConversationUI.OnComplete.RemoveAllListener();
                CityClerkMissionHeadUI.RemoveCityClerkMissionHeadUI(clerkEty.data);

                // Looked up before missionId is reset to -1 below.
                ClerkMissionVO missionVO = ConfigManager.GetInstance().GetClerkMissionVO(clerkEty.data.missionId);
                ClerkManager.GetInstance().CompleteClerkMission(clerkEty.data, missionVO);

                clerkEty.data.missionId = -1;
                clerkEty.data.missionTime = 0;
                ClerkFree();
            });
        }
    }
}
