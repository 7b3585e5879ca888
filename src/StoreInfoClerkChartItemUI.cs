/*
 * Shows one clerk row in the store staff chart: salary text, a mood icon, a head portrait and a
 * ten-segment hp bar, or an empty placeholder slot. InitUI builds the child widgets once. SetData
 * fills them from a ClerkData, while InitItem blanks them, and clicking a filled row opens
 * ClerkInfoUI for the held clerk. ShowUI and HideUI attach and detach the click listener, and
 * HideUI also drops the held clerk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoClerkChartItemUI : BaseUI
{
  private Text txt_salary;
  private Image icon_state;
  private NpcHeadItemUI clerkUI;
  private GameObject StaProcessUI;
  private List<Image> hpItemList;
  private Button btn;
  public ClerkData clerkDA;
  public StoreInfoClerkChartItemUI(GameObject _assets) : base(_assets)
  {
  }

  public static StoreInfoClerkChartItemUI GetNewEntity()
  {
    return new StoreInfoClerkChartItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreInfoClerkChartItemUI")));
  }

  protected override void InitUI()
  {
    base.InitUI();
    txt_salary = GetComponentByChild<Text>("txt_salary");
    RectTransform fieldState = GetComponentByChild<RectTransform>("fieldState");
    icon_state = fieldState.GetComponentByChild<Image>("icon_state");

    RectTransform clerk_head = transfrom.Find("NpcHeadItemUI") as RectTransform;
    clerkUI = NpcHeadItemUI.GetNewEntity();
    clerkUI.transfrom.SetParent(clerk_head);
    clerkUI.transfrom.anchoredPosition = Vector2.zero;
    RectTransform StaProcessUIRec = GetComponentByChild<RectTransform>("StaProcessUI");
    StaProcessUI = StaProcessUIRec.gameObject;
    RectTransform bgCon = StaProcessUIRec.GetComponentByChild<RectTransform>("bgCon");
    hpItemList = new List<Image>();
    Transform item = bgCon.Find("item");
    // Clones the template cell ten times, one segment per 100 hp, then destroys the template so
    // only the clones remain under bgCon.
    for (int i = 0; i < 10; i++)
    {
      hpItemList.Add(GameObject.Instantiate(item.gameObject, bgCon).GetComponent<Image>());
    }
    GameObject.Destroy(item.gameObject);
    btn = GetComponentByChild<Button>("btn");
  }


  public override void ShowUI()
  {
    base.ShowUI();
    AddListener();
  }
  public override void HideUI()
  {
    base.HideUI();
    RemoveListener();

    clerkDA = null;
  }

  protected override void AddListener()
  {
    // Removing first keeps repeated ShowUI calls from stacking duplicate click handlers.
    RemoveListener();
    this.btn.onClick.AddListener(OnBtnClickHandle);
  }
  protected override void RemoveListener()
  {
    this.btn.onClick.RemoveListener(OnBtnClickHandle);
  }

  private void OnBtnClickHandle()
  {
    // Rows blanked by InitItem or hidden by HideUI hold no clerk, so a click on them does nothing.
    if (null != clerkDA)
    {
      ClerkInfoUI.ShowClerkInfoUI(this.clerkDA);
      ClerkInfoUI.ShowClerkCtrl(true);
    }
  }

  public void SetData(ClerkData cDA)
  {
    this.clerkDA = cDA;
    this.txt_salary.text = "" + this.clerkDA.salary;
    clerkUI.SetData(this.clerkDA);
    // Mood is bucketed in steps of 20: mood 45 gives ceil(2.25)=3 and loads Image/ClerkState/3,
    // while mood 0 gives 0.
    icon_state.sprite = Resources.Load<Sprite>("Image/ClerkState/" + Mathf.CeilToInt(this.clerkDA.mood / 20f));
    // 计算hp
    int num = Mathf.CeilToInt(cDA.hp * 0.01f);
    for (int i = 0; i < num; i++)
    {
      hpItemList[i].gameObject.SetActive(true);
    }
    for (int i = num; i < 10; i++)
    {
      hpItemList[i].gameObject.SetActive(false);
    }

    clerkUI.ShowUI();
    txt_salary.gameObject.SetActive(true);
    StaProcessUI.SetActive(true);
    icon_state.transform.parent.gameObject.SetActive(true);
  }
  /// <summary>
  /// Turns the row into an empty slot by hiding the head, salary, hp bar and mood field, while the
  /// row itself stays visible.
  /// </summary>
  public void InitItem()
  {
    this.clerkDA = null;
    clerkUI.HideUI();
    txt_salary.gameObject.SetActive(false);
    StaProcessUI.SetActive(false);
    icon_state.transform.parent.gameObject.SetActive(false);
  }
}
