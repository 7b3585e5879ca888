/*
 * Renders one mission entry in a list with name, description, duration, a selection highlight and
 * an active marker. The button starts non-interactable and becomes interactable only when OnClick
 * is first read, which also attaches the click listener. Clicks are forwarded only while a mission
 * is set. SetData gives mission id 4 the full display and greys out every other id with a notice
 * text and a gray material; CleanInfo resets the entry to empty.
 */
using UnityEngine;

using UnityEngine.UI;

public class StationItemUI : BaseUI {

    private EventDispatcher<EventData> onClickDispatcher;

    private Text txt_name;
    private Text txt_desc;
    private Text txt_time;

    private GameObject select;

    private GameObject active;
    
    private Button btn;

    public ClerkMissionVO cmVO;
    
    public StationItemUI(GameObject _assets) : base(_assets) {
    }

    public EventDispatcher<EventData> OnClick {
        get {
            // Returns null if read before InitUI has found the button.
            if (btn == null) {
                return null;
            }

            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.interactable = true;

                // Clicks after CleanInfo find cmVO null and are ignored.
                btn.onClick.AddListener(() => {
                    if (cmVO != null) {
                        onClickDispatcher.Dispatcher(null);
                    }
                });
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI() {
        base.InitUI();

        txt_desc = GetComponentByChild<Text>("txt_desc");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_time = GetComponentByChild<Text>("txt_time");
        
        select = this.transfrom.Find("select").gameObject;
        active = this.transfrom.Find("active").gameObject;

        btn = GetComponentByChild<Button>("btn");
        // Stays disabled until OnClick is read, so an entry nobody has subscribed to cannot be
        // pressed.
        btn.interactable = false;
        select.SetActive(false);
    }

    public void SetData(ClerkMissionVO _cmVO) {
        cmVO = _cmVO;
        if (_cmVO.id == 4) {
            txt_time.text = "需要" + cmVO.time + "天";
            txt_name.text = cmVO.title;
            txt_desc.text = cmVO.desc;
            btn.gameObject.SetActive(true);
            active.SetActive(true);
            // Clearing the material undoes the gray shader an earlier SetData may have set on this
            // reused entry.
            gameObject.GetComponent<Image>().material = null;
        } else {
            txt_time.text = "<color=#aaaaaa>试玩版不开放此地点</color>";
            txt_name.text = "<color=#aaaaaa>" + cmVO.title + "</color>";
            txt_desc.text = "<color=#aaaaaa>" + cmVO.desc + "</color>";
            btn.gameObject.SetActive(false);
            active.SetActive(false);
            // Entries other than id 4 also hide the button, so they cannot be clicked even after
            // OnClick has enabled it.
            gameObject.GetComponent<Image>().material = Resources.Load<Material>("Shader/DefaultGray");
        }
    }

    public void SetSelect(bool boo) {
        select.SetActive(boo);
    }

    public void CleanInfo() {
        cmVO = null;
        txt_name.text = string.Empty;
        txt_desc.text = string.Empty;
        txt_time.text = string.Empty;
        btn.gameObject.SetActive(false);
        active.SetActive(false);
        gameObject.GetComponent<Image>().material = null;
    }
}
