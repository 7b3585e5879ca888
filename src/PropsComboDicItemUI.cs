/*
 * Fills one entry of a props-combo list: up to three component product slots plus a combo effect
 * line. InitUI caches the three slot roots once. Each SetData call looks up every combo ID in the
 * store's props info dictionary. A slot is revealed only when its entry exists and is signed, and
 * the effect text and icon colour are revealed only when every slot was revealed. HideUI drops the
 * held combo so a reused entry keeps no old data.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class PropsComboDicItemUI : BaseUI {

    /// <summary>
    /// Slot roots in order comboItem1 to comboItem3; SetData indexes 0 to 2 and needs all three
    /// present.
    /// </summary>
    private List<RectTransform> itemList;

    private Text txt_effect;

    private Image img_icon;
    private Image icon_effType;

    private PropsComboVO pcVO;
    
    public PropsComboDicItemUI(GameObject _assets) : base(_assets) {
    }

    /// <summary>
    /// Builds a fresh entry from the UI/PropsComboDicItemUI prefab in Resources; each call
    /// instantiates a new copy.
    /// </summary>
    public static PropsComboDicItemUI GetNewEntity() {
        return new PropsComboDicItemUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/PropsComboDicItemUI")));
    }

    protected override void InitUI() {
        base.InitUI();

        itemList = new List<RectTransform>();
        RectTransform itemCon = GetComponentByChild<RectTransform>("itemCon");
        for (int i = 1; i < 4; i++) {
            itemList.Add(itemCon.GetComponentByChild<RectTransform>("comboItem" + i));
        }

        RectTransform effectRTF = GetComponentByChild<RectTransform>("effect");
        txt_effect = effectRTF.GetComponentByChild<Text>("txt_effect");
        img_icon = GetComponentByChild<Image>("img_icon");
        icon_effType = GetComponentByChild<Image>("icon_effType");
    }

    public override void HideUI() {
        base.HideUI();
        pcVO = null;
    }

    public void SetData(PropsComboVO _pcVO) {
        pcVO = _pcVO;
        Dictionary<int, StorePropsInfoData> dataDic = GameManager.GetInstance().GetStorePropsInfoDic();
        StorePropsInfoData spIDA;
        int comboID;

        List<int> comboIDList = pcVO.comboIDList;
        
        Color showColor;
        // Any count other than 2 takes the triple style, whether the list is shorter or longer;
        // only the first three IDs ever get a slot.
        if (comboIDList.Count == 2) {//双重组合
            img_icon.sprite = Resources.Load<Sprite>("Image/Icon/combo1");
            showColor = Color.white;
        } else {//三重组合
            img_icon.sprite = Resources.Load<Sprite>("Image/Icon/combo2");
            showColor = GameConst.blueColor;
        }

        // Any slot that is unrecorded or not signed clears this flag, so one hidden product keeps
        // the whole effect hidden.
        bool comboUnlock = true;//整体解锁开关
        Text txt_templateName;
        RectTransform itemReaTF;
        Image icon_props;
        for (int i = 0; i < 3; i++) {
            txt_templateName = itemList[i].GetComponentByChild<Text>("txt_name");
            // Example: with two IDs, slots 0 and 1 are filled and slot 2 is deactivated; the name
            // colour is still applied to slot 2 at the end of the iteration.
            if (i >= comboIDList.Count) {//没得商品可复用
                itemList[i].gameObject.SetActive(false);
            } else {
                itemList[i].gameObject.SetActive(true);
                itemReaTF=itemList[i].GetComponentByChild<RectTransform>("item");
                comboID = comboIDList[i];
                // A recorded product still shows as locked until its isSign flag is set.
                if(dataDic.TryGetValue(comboID,out spIDA)){//记录过商品
                    if (!spIDA.isSign) {
                        txt_templateName.text = "???";
                        itemReaTF.Find("icon_props").gameObject.SetActive(false);
                        itemReaTF.Find("txt_unlock").gameObject.SetActive(true);
                        comboUnlock = false;
                    } else {
                        txt_templateName.text = spIDA.pVO.ColorName;
                        itemReaTF.Find("icon_props").gameObject.SetActive(true);
                        itemReaTF.Find("txt_unlock").gameObject.SetActive(false);
                        icon_props = itemReaTF.GetComponentByChild<Image>("icon_props");
                        icon_props.sprite = Resources.Load<Sprite>("Image/Props/" + spIDA.pVO.icon);
                        icon_props.SetNativeSize();
                    }
                } else {//未记录过商品
                    txt_templateName.text = "???";
                    itemReaTF.Find("icon_props").gameObject.SetActive(false);
                    itemReaTF.Find("txt_unlock").gameObject.SetActive(true);
                    comboUnlock = false;
                }
            }
            txt_templateName.color = showColor;
        }

        //处理说明
        txt_effect.color = showColor;
        string showEffect = string.Empty;
        string srface = string.Empty;
        // Each known effect type picks a label and a sprite name under Image/Icon/comboAni; the
        // default leaves both empty.
        switch (pcVO.effect.type) {
            case StoreEffectType.商品的热度加成:
                showEffect = "热度↑";
                srface = "combo_heat";
                break;
            case StoreEffectType.商品售价加成:
                showEffect = "利润↑";
                srface = "combo_profit";
                break;
            case StoreEffectType.商品人气加成:
                showEffect = "人气↑";
                srface = "combo_pop";
                break;
            case StoreEffectType.设施或商品喜爱度加成:
                // This effect type expects its value to be CaseEffectValueData_16, whose type
                // selects both label and sprite. Example: type 0 gives the all-visitors label and
                // combo_support0; type 2 gives VisitorTypeString(2) plus the label and
                // combo_support2.
                CaseEffectValueData_16 _16Value = pcVO.effect.effectValue as CaseEffectValueData_16;
                if (_16Value.type == 0) {
                    showEffect = "全体喜爱度↑";
                } else {
                    showEffect = GameFormulaUtility.VisitorTypeString(_16Value.type) + "喜爱度↑";
                }
                srface = "combo_support"+_16Value.type;
                break;
            default:
                showEffect = string.Empty;
                break;
        }
        // The sprite loads whatever the lock state; a lock only tints it black and swaps the text
        // for "???".
        icon_effType.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/" + srface);
        icon_effType.SetNativeSize();
        if (comboUnlock) {
            icon_effType.color = Color.white;
            txt_effect.text = showEffect;
        } else {
            icon_effType.color = Color.black;
            txt_effect.text = "???";
        }
    }
}
