/*
 * Queues store tip messages from the ADD_STORE_TIPS event and plays them in a panel. The panel
 * slides up, shows up to three stacked bubbles for five seconds each, then slides down. tipsRunner
 * calls the current state held in fun each tick: ShowCon raises the panel, ShowTip adds and ages
 * bubbles, HideCon lowers it, and null stops the runner. HideUI clears the queue, returns the
 * bubbles to the pool and resets the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class StoreTipsUI : BaseUI
{
  private RectTransform itemCon;
  private List<string> tipsList;
  private List<StoreTipsItemUI> itemList;

  private GameRunner tipsRunner;
  private Action fun;
  public StoreTipsUI(GameObject _assets) : base(_assets)
  {
  }
  protected override void InitUI()
  {
    base.InitUI();
    RectTransform obj = GetComponentByChild<RectTransform>("obj");
    RectTransform arrow = GameObject.Instantiate(Resources.Load<GameObject>("UI/aniCatBoss")).transform as RectTransform;
    arrow.SetParent(obj);
    arrow.anchoredPosition = Vector2.zero;
    arrow.localScale = Vector3.one;
    itemCon = GetComponentByChild<RectTransform>("itemCon");
    tipsList = new List<string>();
    itemList = new List<StoreTipsItemUI>();
    tipsRunner = new GameRunner(OnTipsRunnerHandle);
    transfrom.anchoredPosition = Vector2.zero;
    gameObject.SetActive(false);
  }

  /// <summary>
  /// base.ShowUI is not called here: the panel stays inactive from InitUI until a tip arrives.
  /// </summary>
  public override void ShowUI()
  {
    AddListener();
  }
  public override void HideUI()
  {
    RemoveListener();
    tipsList.Clear();
    tipsRunner.Stop();
    transfrom.anchoredPosition = Vector2.zero;
    gameObject.SetActive(false);
    CleanItem();

    fun = null;
  }

  protected override void AddListener()
  {
    eventMgr.AddListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
  }
  protected override void RemoveListener()
  {
    eventMgr.RemoveListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
  }

  private void OnAddStoreTipsHandle(EventData eda)
  {
    string tips = eda.GetParameter<string>("tips");
    this.tipsList.Add(tips);
    tipsRunner.Start();

    // Any tip arriving while the panel is below y 95 resets fun to ShowCon, which raises the panel
    // to -545 and then switches to ShowTip. From -640 this takes about 0.24 s; from 0, after
    // InitUI or HideUI, it snaps straight to -545.
    if (this.transfrom.anchoredPosition.y < 95)
    {
      this.gameObject.SetActive(true);
      fun = ShowCon;
    }
  }

  private void ShowCon()
  {
    Vector2 localPos = transfrom.anchoredPosition;
    // Unscaled time keeps the panel animating, and tips expiring, even when Time.timeScale is 0.
    localPos.y += Time.unscaledDeltaTime * 400f;
    if (localPos.y >= -545f)
    {
      localPos.y = -545f;
      fun = ShowTip;
    }
    transfrom.anchoredPosition = localPos;
  }

  private void HideCon()
  {
    Vector2 localPos = transfrom.anchoredPosition;
    localPos.y -= Time.unscaledDeltaTime * 400f;
    if (localPos.y <= -640f)
    {
      localPos.y = -640f;
      fun = null;
      gameObject.SetActive(false);
    }
    transfrom.anchoredPosition = localPos;
  }

  private void ShowTip()
  {
    StoreTipsItemUI item;
    Vector2 localPos;
    int len = this.itemList.Count;
    // At most three bubbles are shown at once; further tips wait in tipsList until one expires.
    if (this.tipsList.Count > 0 && len < 3)
    {
      string tips = this.tipsList[0];
      this.tipsList.RemoveAt(0);
      item = StoreTipsItemUI.GetNewEntity();
      item.ShowUI();
      item.SetParent(this.itemCon);
      item.SetTipsString(tips);
      item.endTime = Time.unscaledTime + 5f;
      // A new bubble starts 55 below the lowest one. All targets are then reassigned bottom-up
      // (newest at 0, the one above at 55, the next at 110), so the older bubbles slide up.
      if (this.itemList.Count == 0)
      {
        localPos = new Vector2(0, -55f);
      }
      else
      {
        localPos = itemList[len - 1].transfrom.anchoredPosition;
        localPos.y -= 55f;
      }
      item.transfrom.anchoredPosition = localPos;
      this.itemList.Add(item);
      localPos = Vector2.zero;
      for (int i = this.itemList.Count - 1; i >= 0; i--)
      {
        itemList[i].tarPos = localPos;
        localPos.y += 55f;
      }
    }

    for (int i = this.itemList.Count - 1; i >= 0; i--)
    {
      item = itemList[i];
      // Each bubble expires five seconds after it was shown and goes back to the pool.
      if (Time.unscaledTime >= item.endTime)
      {
        this.itemList.RemoveAt(i);
        StoreTipsItemUI.RecoveryEntity(item);
      }
      else
      {
        localPos = item.transfrom.anchoredPosition;
        if (localPos.y < item.tarPos.y)
        {
          // The bubble rises 200 units per second and snaps to its target so it never overshoots.
          localPos.y += Time.unscaledDeltaTime * 200f;
          if (localPos.y > item.tarPos.y)
          {
            item.transfrom.anchoredPosition = item.tarPos;
          }
          else
          {
            item.transfrom.anchoredPosition = localPos;
          }
        }
      }
    }

    // Once the queue and the bubbles are both empty the panel slides down. HideCon deactivates it
    // at -640 and clears fun, which stops the runner on the next tick.
    if (this.tipsList.Count <= 0 && this.itemList.Count <= 0)
    {
      fun = HideCon;
    }
  }

  private void OnTipsRunnerHandle(float t)
  {
    if (fun == null)
      tipsRunner.Stop();
    else
      fun();
  }

  private void CleanItem()
  {
    foreach (StoreTipsItemUI item in this.itemList)
    {
      StoreTipsItemUI.RecoveryEntity(item);
    }
    this.itemList.Clear();
  }
}
