/*
 * Wraps a new instance of the UI/StoreInfoAboutUI resource prefab in a BaseUI without adding any
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoAboutUI : BaseUI
{
  public StoreInfoAboutUI(GameObject _assets) : base(_assets)
  {
  }

  public static StoreInfoAboutUI GetNewEntity()
  {
    return new StoreInfoAboutUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreInfoAboutUI")));
  }
}
