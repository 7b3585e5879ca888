/*
 * One tip bubble for StoreTipsUI, with instances recycled through a static pool. GetNewEntity
 * reuses a pooled bubble before loading a new prefab. RecoveryEntity hides a bubble and parks it
 * under UITools.PoolLayer for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StoreTipsItemUI : BaseUI
{
  private Text txt;
  /// <summary>
  /// Set by StoreTipsUI: the unscaled time at which the bubble is recycled, and the position it
  /// slides up toward.
  /// </summary>
  public float endTime;
  public Vector2 tarPos;

  private static List<StoreTipsItemUI> poolItemList = new List<StoreTipsItemUI>();
  public StoreTipsItemUI(GameObject _assets) : base(_assets)
  {
  }
  public static StoreTipsItemUI GetNewEntity()
  {
    StoreTipsItemUI entity;
    if (poolItemList.Count > 0)
    {
      entity = poolItemList[0];
      poolItemList.RemoveAt(0);
    }
    else
    {
      entity = new StoreTipsItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreTipsItemUI")));
    }
    return entity;
  }
  public static void RecoveryEntity(StoreTipsItemUI item)
  {
    item.HideUI();
    item.SetParent(UITools.PoolLayer);
    poolItemList.Add(item);
  }

  protected override void InitUI()
  {
    base.InitUI();
    txt = base.GetComponentByChild<Text>("txt");
  }

  public void SetTipsString(string str)
  {
    this.txt.text = str;
    // Bubble width follows the text (preferred width plus 65), and the height stays fixed at 55,
    // the same step StoreTipsUI stacks bubbles by.
    this.transfrom.sizeDelta = new Vector2(txt.preferredWidth + 65, 55);
  }
}
