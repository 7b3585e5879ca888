/*
 * Keeps a panel of head items, one for each clerk on an outside mission, keyed by the clerk's
 * data. Other code reaches the panel through the two static helpers, which go through the Instance
 * set in InitUI. Adding shows the panel first, and removing hides it once no items remain. While
 * shown, the panel listens for game time changes to refresh every item's progress, and for the
 * fire event to drop a fired clerk's item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 城镇营业员外派ui
/// </summary>
public class CityClerkMissionHeadUI : BaseUI {
    /// <summary>
    /// Assigned only in InitUI, and both static helpers dereference it, so a removal depends on the
    /// panel having been brought up by an earlier add.
    /// </summary>
    private static CityClerkMissionHeadUI Instance;

    public const string UIName = "CityClerkMissionHeadUI";

    /// <summary>
    /// 容器
    /// </summary>
    private RectTransform headCon;

    /// <summary>
    /// 项
    /// </summary>
    private Dictionary<ClerkData, CityClerkMissionHeadItemUI> itemDic;

    private GameManager gameMgr;

    public CityClerkMissionHeadUI(GameObject _assets) : base(_assets) {
    }

    /// <summary>
    /// Shows the panel on the pop layer before adding, so the item lands in a live panel whose
    /// listeners are registered.
    /// </summary>
    public static void AddCityClerkMissionHeadUI(ClerkData clerkDA) {
        UIManager.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);

        Instance.AddClerk(clerkDA);
    }

    public static void RemoveCityClerkMissionHeadUI(ClerkData clerkDA) {
        Instance.RemoveClerk(clerkDA);
    }

    protected override void InitUI() {
        base.InitUI();

        headCon = GetComponentByChild<RectTransform>("headCon");

        itemDic = new Dictionary<ClerkData, CityClerkMissionHeadItemUI>();
        gameMgr = BaseSingle<GameManager>.GetInstance();

        Instance = this;
    }

    public override void ShowUI() {
        base.ShowUI();

        AddListener();
    }

    public override void HideUI() {
        base.HideUI();

        RemoveListener();
    }

    protected override void AddListener() {
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        eventMgr.AddListener("FIRE_CLERK", OnFireClerkHandle);
    }

    protected override void RemoveListener() {
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        eventMgr.RemoveListener("FIRE_CLERK", OnFireClerkHandle);
    }

    private void OnFireClerkHandle(EventData e) {
        ClerkData ty = e.GetParameter<ClerkData>("clerkDA");

        RemoveClerk(ty);
    }

    private void OnGameTimeChangeHandle(EventData e) {
        int passT = gameMgr.GamePassTime;
        foreach (CityClerkMissionHeadItemUI item in itemDic.Values) {
            item.RefreshProgress(passT);
        }
    }

    private void AddClerk(ClerkData clerkDA) {
        // Duplicate clerks and clerks without a mission are skipped. A new item is filled with the
        // current pass time right away instead of waiting for the next time change.
        if (!itemDic.ContainsKey(clerkDA) && clerkDA.HasMission()) {
            CityClerkMissionHeadItemUI item = CityClerkMissionHeadItemUI.GetNewEntity();
            item.SetParent(headCon);
            item.ShowUI();
            item.SetData(clerkDA);
            item.RefreshProgress(gameMgr.GamePassTime);
            itemDic.Add(clerkDA, item);
        }
    }

    private void RemoveClerk(ClerkData clerkDA) {
        CityClerkMissionHeadItemUI item;
        if (itemDic.TryGetValue(clerkDA, out item)) {
            item.CleanUp();
            itemDic.Remove(clerkDA);
        }
        // Runs even when the clerk had no item, so any removal that leaves the dictionary empty
        // hides the panel and, through HideUI, removes its listeners.
        if (itemDic.Count <= 0) {
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
