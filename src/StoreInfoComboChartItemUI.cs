/*
 * Shows one prop in a combo chart: its icon and name plus how many of the prop's combos are
 * active, or a greyed-out unsigned state. SetData picks the state from signList, a list of signed
 * prop ids. It counts the combos from ConfigManager whose member ids are all signed. Clicking a
 * signed prop opens PropsComboDicUI for its id, and ShowUI and HideUI attach and detach that
 * listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreInfoComboChartItemUI : BaseUI
{
  private PropsItemUI itemUI;
  private Text txt_name;
  private Text txt_combo;
  private Button btn;
  private int pID;
  public StoreInfoComboChartItemUI(GameObject _assets) : base(_assets)
  {

  }

  public static StoreInfoComboChartItemUI GetNewEntity()
  {
    return new StoreInfoComboChartItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreInfoComboChartItemUI")));
  }

  protected override void InitUI()
  {
    base.InitUI();
    txt_name = GetComponentByChild<Text>("txt_name");
    txt_combo = GetComponentByChild<Text>("txt_combo");
    btn = GetComponentByChild<Button>("btn");
    itemUI = PropsItemUI.GetNewEntity();
    itemUI.SetParent(transfrom.Find("PropsItemUI"));
    itemUI.transfrom.anchoredPosition = Vector2.zero;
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
  }

  protected override void AddListener()
  {
    // Removing first prevents duplicate click handlers across repeated ShowUI calls.
    RemoveListener();
    btn.onClick.AddListener(OnBtnClickHandle);
  }

  protected override void RemoveListener()
  {
    btn.onClick.RemoveListener(OnBtnClickHandle);
  }

  private void OnBtnClickHandle()
  {
    PropsComboDicUI.ShowPropsComboDicUI(this.pID);
    PropsComboDicUI.OnHide.AddListener((EventData e) =>
    {
    });
  }

  public void SetData(PropsVO pVO, List<int> signList)
  {
    this.pID = pVO.id;
    this.itemUI.SetData(pVO);
    Dictionary<string, PropsComboVO> comboDic = ConfigManager.GetInstance().GetPropsComboDicWithPID(pVO.id);
    // A prop with no combo config is treated as having zero combos, so the labels show 0.
    if (null == comboDic)
      comboDic = new Dictionary<string, PropsComboVO>();
    if (signList.Contains(pVO.id))
    {
      itemUI.Enable = true;
      itemUI.img_icon.color = new Color(1, 1, 1, 1);
      btn.interactable = true;
      txt_name.text = pVO.ColorName;
      int actNum = 0;
      // A combo counts as active only when every id in its comboIDList is in signList. With
      // signList {1,2,3}, combos [1,2] and [2,4] give actNum 1, shown as 1/2.
      foreach (PropsComboVO pcVO in comboDic.Values)
      {
        bool allSigned = true;
        foreach (int proId in pcVO.comboIDList)
        {
          if (!signList.Contains(proId))
          {
            allSigned = false;
            break;
          }
        }
        if (allSigned)
          actNum++;
      }
      this.txt_combo.text = "COMBO:<color=#ffcc00>" + actNum + "</color>/" + comboDic.Count;
    }
    else
    {
      // An unsigned prop is drawn as a black silhouette, cannot be clicked, and shows only its
      // total combo count in grey.
      itemUI.Enable = false;
      itemUI.img_icon.color = new Color(0, 0, 0, 1);
      btn.interactable = false;
      txt_name.text = "<color=#aaaaaa>未签约</color>";
      this.txt_combo.text = "<color=#aaaaaa>COMBO:" + comboDic.Count + "</color>";
    }
  }
}
