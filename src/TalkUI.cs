/*
 * A speech bubble prefab instance; each GetNewEntity call makes a new copy whose text
 * SetTalkString replaces.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话气泡UI
/// </summary>
public class TalkUI : BaseUI {

	private Text txt_talk;

	public TalkUI(GameObject _assets) : base(_assets) {

	}

	public static TalkUI GetNewEntity() {
		GameObject node = GameObject.Instantiate(Resources.Load<GameObject>("UI/TalkUI"));
		return new TalkUI(node);
	}

	protected override void InitUI() {
		base.InitUI();
		// txt_talk is assigned here, so SetTalkString needs InitUI to have run.
		txt_talk = GetComponentByChild<Text>("txt_talk");
	}

	public void SetTalkString(string str) {
		txt_talk.text = str;
	}
}
