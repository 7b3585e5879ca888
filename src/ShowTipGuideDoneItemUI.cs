/*
 * Wraps one text line instantiated from the UI/ShowTipGuideDoneItemUI prefab; txt_content is
 * public so the owner sets the text directly once InitUI has resolved it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTipGuideDoneItemUI : BaseUI {
    
    public Text txt_content;

    public ShowTipGuideDoneItemUI(GameObject _assets) : base(_assets) {
    }

    public static ShowTipGuideDoneItemUI GetNewEntity() {
        return new ShowTipGuideDoneItemUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ShowTipGuideDoneItemUI")));
    }

    protected override void InitUI() {
        base.InitUI();

        txt_content = GetComponentByChild<Text>("txt_content");
    }
}
