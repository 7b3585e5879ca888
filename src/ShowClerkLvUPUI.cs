/*
 * Shows a clerk's level-up result after a conversation. ShowShowClerkLvUPUI plays a ConversationUI
 * first; when it completes, it shows this panel and calls RenderPanel on the static Instance that
 * InitUI sets. RenderPanel draws the clerk's current stats, experience bar and skill slots, then
 * starts UpgradeClerk. After a second, UpgradeClerk calls ClerkFormulaUtility.UpgradeClerk and
 * animates the change: the bar (ShowExpSldChange), a fading level-up label (ShowLVUP), sliding
 * per-stat deltas, and a count-up of each score and the salary. Only after that is the confirm
 * button hooked; its click raises the static OnComplete event. Showing and hiding send PAUSE_GAME
 * and PLAY_GAME events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShowClerkLvUPUI : BaseUI
{
    /// <summary>
    /// Set at the end of InitUI and used by the static completion callback in ShowShowClerkLvUPUI.
    /// It holds the last instance that was initialised.
    /// </summary>
    private static ShowClerkLvUPUI Instance;
    /// <summary>
    /// Created lazily by OnComplete. The confirm click dispatches to it only if something has read
    /// OnComplete first.
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public const string UIName = "ShowClerkLvUPUI";
    private Button btn_confirm;
    private NpcHeadItemUI npcUI;
    private Text txt_name;
    /// <summary>
    /// The experience bar: its localScale.x, from 0 to 1, is the fill ratio.
    /// </summary>
    private RectTransform sld_exp;
    private Text txt_exp;
    private Text txt_edu;
    private Text txt_year;
    private Text txt_salary;
    private Text txt_levelUp;
    private Text txt_speedScore;
    private Text txt_speedRank;
    private Text txt_speedAdd;
    private Text txt_cashierScore;
    private Text txt_cashierRank;
    private Text txt_cashierAdd;
    private Text txt_eloqScore;
    private Text txt_eloqRank;
    private Text txt_eloqAdd;
    private Text txt_arrangeScore;
    private Text txt_arrangeRank;
    private Text txt_arrangeAdd;
    private Text txt_carryScore;
    private Text txt_carryRank;
    private Text txt_carryAdd;
    private Text txt_restockScore;
    private Text txt_restockRank;
    private Text txt_restockAdd;
    private RectTransform skillCon;
    private GameObject skillTips;
    private Text txt_skillContent;
    /// <summary>
    /// Fixed pool of six skill slots built once in InitUI. Slots at or past the clerk's
    /// skillMaxCount are hidden.
    /// </summary>
    private List<ClerkSkillItemUI> skillList;
    /// <summary>
    /// Clerk being shown. RenderPanel sets it and HideUI clears it to null.
    /// </summary>
    private ClerkData clerkDA;
    /// <summary>
    /// The single slot whose description is shown in skillTips, or null. AddItemListener toggles
    /// it, and rendering resets it.
    /// </summary>
    private ClerkSkillItemUI selectItem;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="_assets">资源文件(GameObject)</param>
    public ShowClerkLvUPUI(GameObject _assets) : base(_assets) { }
    /// <summary>
    /// 显示ShowClerkLvUPUI界面
    /// </summary>
    /// <param name="clerkDA">店员数据</param>
    public static void ShowShowClerkLvUPUI(ClerkData clerkDA)
    {
        // Conversation content is looked up by a fixed id, and a random set of its lines is played
        // before this panel appears.
        ConvContentVO convContentVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(117);
        List<string> contentList = convContentVO.GetRandomConvContent();
        ConversationUI.ShowConversationUI( clerkDA , contentList );
        // One-shot completion handler. It hides the conversation and removes every listener on
        // ConversationUI.OnComplete, so it cannot fire again. It then shows this panel on the pop
        // layer and renders through Instance, so InitUI must have run by this point.
        ConversationUI.OnComplete.AddListener(ev=>{
            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
            ConversationUI.OnComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName , BaseSingle<UIManager>.GetInstance().PopLayer);
            Instance.RenderPanel( clerkDA );
        });
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            // Because the dispatcher is static, lazy creation lets listeners subscribe before any
            // instance of the panel exists.
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }
    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        // Controls are found by walking named children. The local variables item and head are
        // reused as cursors: item moves from panel/item to its exp child, then to panel/skills and
        // panel/stat_ability.
        skillTips = transfrom.Find("SkillTips").gameObject;
        txt_skillContent = UIUtility.GetComponentByChild<Text>(skillTips.transform, "txt_content");
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        txt_salary = UIUtility.GetComponentByChild<Text>(panel, "txt_salary");
        txt_name = UIUtility.GetComponentByChild<Text>(panel, "txt_name");
        RectTransform item = UIUtility.GetComponentByChild<RectTransform>(panel, "item");
        txt_levelUp = UIUtility.GetComponentByChild<Text>(item, "txt_levelUp");
        // The portrait is a new NpcHeadItemUI placed under this holder and centred by a 0.5 pivot
        // and a zero anchored position.
        RectTransform head = item.Find("NpcHeadItemUI") as RectTransform;
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.transfrom.SetParent( head);
        npcUI.transfrom.pivot = Vector2.one * 0.5f;
        npcUI.transfrom.anchoredPosition = Vector2.zero;


        txt_edu = UIUtility.GetComponentByChild<Text>(item, "txt_edu");
        txt_year = UIUtility.GetComponentByChild<Text>(item, "txt_year");
        item = UIUtility.GetComponentByChild<RectTransform>(item, "exp");
        txt_exp = UIUtility.GetComponentByChild<Text>(item, "txt_exp");
        sld_exp = UIUtility.GetComponentByChild<RectTransform>(item, "img_progress");
        // The numeric experience label stays hidden; only the bar is shown.
        txt_exp.gameObject.SetActive( false );
        item = UIUtility.GetComponentByChild<RectTransform>(panel, "skills");
        skillCon = UIUtility.GetComponentByChild<RectTransform>(item, "content");
        item = UIUtility.GetComponentByChild<RectTransform>(panel, "stat_ability");
        head = UIUtility.GetComponentByChild<RectTransform>(item, "speed");
        txt_speedRank = UIUtility.GetComponentByChild<Text>(head, "txt_rank");
        txt_speedScore = UIUtility.GetComponentByChild<Text>(head, "txt_score");
        // Each delta label starts as a child of its score text. UpgradeClerk reparents it there
        // before animating and moves it to the score's parent afterwards.
        txt_speedAdd = 	UIUtility.GetComponentByChild<Text>(txt_speedScore.transform, "txt_add");
        head = UIUtility.GetComponentByChild<RectTransform>(item, "cashier");
        txt_cashierRank = UIUtility.GetComponentByChild<Text>(head, "txt_rank");
        txt_cashierScore = UIUtility.GetComponentByChild<Text>(head, "txt_score");
        txt_cashierAdd = 	UIUtility.GetComponentByChild<Text>(txt_cashierScore.transform, "txt_add");
        head = UIUtility.GetComponentByChild<RectTransform>(item, "eloq");
        txt_eloqRank = UIUtility.GetComponentByChild<Text>(head, "txt_rank");
        txt_eloqScore = UIUtility.GetComponentByChild<Text>(head, "txt_score");	
        txt_eloqAdd = 	UIUtility.GetComponentByChild<Text>(txt_eloqScore.transform, "txt_add");
        head = UIUtility.GetComponentByChild<RectTransform>(item, "arrange");
        txt_arrangeRank = UIUtility.GetComponentByChild<Text>(head, "txt_rank");
        txt_arrangeScore = UIUtility.GetComponentByChild<Text>(head, "txt_score");
        txt_arrangeAdd = 	UIUtility.GetComponentByChild<Text>(txt_arrangeScore.transform, "txt_add");
        head = UIUtility.GetComponentByChild<RectTransform>(item, "carry");
        txt_carryRank = UIUtility.GetComponentByChild<Text>(head, "txt_rank");
        txt_carryScore = UIUtility.GetComponentByChild<Text>(head, "txt_score");
        txt_carryAdd = 	UIUtility.GetComponentByChild<Text>(txt_carryScore.transform, "txt_add");
        head = UIUtility.GetComponentByChild<RectTransform>(item, "restock");
        txt_restockRank = UIUtility.GetComponentByChild<Text>(head, "txt_rank");
        txt_restockScore = UIUtility.GetComponentByChild<Text>(head, "txt_score");
        txt_restockAdd = 	UIUtility.GetComponentByChild<Text>(txt_restockScore.transform, "txt_add");
        
        skillList = new List<ClerkSkillItemUI>();
        // The six slots are created once, hidden, and given their click listener once. Adding the
        // listener again to the same slot would make a single click toggle twice and cancel
        // itself.
        for (int i = 0; i < 6; i++)
        {
            ClerkSkillItemUI skillItem = ClerkSkillItemUI.GetNewEntity();
            skillItem.SetParent(skillCon);
            skillItem.HideUI();
            AddItemListener( skillItem );
            skillList.Add(skillItem);
        }

        // Set last, after every control has been found, because the static completion callback
        // renders through it.
        Instance = this;
    }
    public override void ShowUI()
    {
        base.ShowUI();
        // Sends PAUSE_GAME with this panel as the ui parameter; HideUI sends the matching
        // PLAY_GAME.
        EventData ev = new EventData("PAUSE_GAME");
        ev.SetParameter("ui", this);
        ev.Send();
        ev.CleanUp();	
    }

    /// <summary>
    /// 隐藏ShowClerkLvUPUI界面
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        // Unhooks the confirm button so a hidden panel cannot dispatch OnComplete. It is hooked
        // again only at the end of the next UpgradeClerk.
        RemoveListener();
        clerkDA = null;
        EventData ev = new EventData("PLAY_GAME");
        ev.SetParameter("ui", this);
        ev.Send();
        ev.CleanUp();	
    }

    protected override void AddListener()
    {
        // Removing first keeps the handler registered once, even if AddListener runs again.
        RemoveListener();
        this.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    #region EventButton事件ClickHandle

    private void OnBtnConfirmClickHandle()
    {
        // Hides ConversationUI and clears its listeners again, then notifies OnComplete
        // subscribers with a null payload. This handler does not hide this panel itself.
        BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
        ConversationUI.OnComplete.RemoveAllListener();
        if( onCompleteDispatcher != null)
            onCompleteDispatcher.Dispatcher(null);
    }
    private void RenderPanel( ClerkData _clerkDA)
    {
        // Draws the clerk as it is before the upgrade. UpgradeClerk, started at the end, animates
        // from these values to the upgraded ones.
        clerkDA = _clerkDA;
        npcUI.SetData( clerkDA );
        txt_name.text = clerkDA.ColorName;
        ClerkAttribVO attVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO( clerkDA.eduType );
        txt_edu.text = ClerkFormulaUtility.EduToString( clerkDA ) + attVO.major;
        // A baseLV of 1 shows the fresh-graduate label; any other value shows baseLV followed by
        // the years-of-experience suffix.
        if(clerkDA.baseLV == 1)
        {
            txt_year.text = "应届生";
        }
        else
        {
            txt_year.text = clerkDA.baseLV + "年经验";
        }
        
        int lv  = clerkDA.lv;
        Vector3 expScale = sld_exp.localScale;
        // Level 6 or above shows a full bar. Below that, the fill is exp over GetLevelUpExp(lv),
        // clamped to 0..1; for example, exp 30 of 120 gives 0.25.
        if( lv >= 6)
        {
            expScale.x = 1;
        }
        else
        {
            expScale.x = (float)clerkDA.exp / (float)ClerkFormulaUtility.GetLevelUpExp(clerkDA.lv);
            expScale.x = Mathf.Clamp01( expScale.x );
        }
        sld_exp.localScale = expScale;

        txt_salary.text = clerkDA.salary + string.Empty;
        
        // The score text is coloured by its rank, then its rect is widened to the text's preferred
        // width. The same steps repeat for each of the six stats.
        txt_speedScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( clerkDA.speed , clerkDA.speed + string.Empty );
        Vector3 size = txt_speedScore.rectTransform.sizeDelta;
        size.x = txt_speedScore.preferredWidth;
        txt_speedScore.rectTransform.sizeDelta = size;
        txt_speedRank.text = ClerkFormulaUtility.ClerkScoreRank( clerkDA.speed );
        
        txt_cashierScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( clerkDA.cashier , clerkDA.cashier + string.Empty);
        size = txt_cashierScore.rectTransform.sizeDelta;
        size.x = txt_cashierScore.preferredWidth;
        txt_cashierScore.rectTransform.sizeDelta = size;
        
        txt_cashierRank.text = ClerkFormulaUtility.ClerkScoreRank( clerkDA.cashier );
        
        txt_eloqScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( clerkDA.eloq , clerkDA.eloq + string.Empty);
        size = txt_eloqScore.rectTransform.sizeDelta;
        size.x = txt_eloqScore.preferredWidth;
        txt_eloqScore.rectTransform.sizeDelta = size;
        txt_eloqRank.text = ClerkFormulaUtility.ClerkScoreRank( clerkDA.eloq);
        
        txt_arrangeScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( clerkDA.arrange , clerkDA.arrange + string.Empty);
        size = txt_arrangeScore.rectTransform.sizeDelta;
        size.x = txt_arrangeScore.preferredWidth;
        txt_arrangeScore.rectTransform.sizeDelta = size;
        txt_arrangeRank.text = ClerkFormulaUtility.ClerkScoreRank( clerkDA.arrange);
        
        txt_carryScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( clerkDA.carry , clerkDA.carry + string.Empty);
        size = txt_carryScore.rectTransform.sizeDelta;
        size.x = txt_carryScore.preferredWidth;
        txt_carryScore.rectTransform.sizeDelta = size;
        txt_carryRank.text = ClerkFormulaUtility.ClerkScoreRank( clerkDA.carry);
        
        txt_restockScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( clerkDA.restock , clerkDA.restock + string.Empty);
        size = txt_restockScore.rectTransform.sizeDelta;
        size.x = txt_restockScore.preferredWidth;
        txt_restockScore.rectTransform.sizeDelta = size;
        txt_restockRank.text = ClerkFormulaUtility.ClerkScoreRank( clerkDA.restock);
        
        // Slots below skillMaxCount are shown, holding a skill id where the clerk has one and -1
        // otherwise; the rest are hidden. For example, skillMaxCount 3 with one skill fills slot
        // 0, leaves slots 1-2 at -1 and hides slots 3-5.
        for (int i = 0; i < 6; i++)
        {
            ClerkSkillItemUI skillItem = skillList[i];
            if (i < clerkDA.skillMaxCount)
            {
                if( i < clerkDA.skills.Count)
                {
                    skillItem.setData(clerkDA.skills[i]);
                }
                else
                {
                    skillItem.setData(-1);
                }
                skillItem.ShowUI();
                skillItem.SetNew(false);
                skillItem.SetSelect(false);
            }
            else
            {
                skillItem.HideUI();
            }
        }
        // Clears the selection, tips and delta labels, and hides the level-up label before the
        // animation starts.
        this.selectItem = null;
        skillTips.SetActive( false );
        txt_arrangeAdd.text = string.Empty;
        txt_carryAdd.text = string.Empty;
        txt_cashierAdd.text = string.Empty;
        txt_eloqAdd.text = string.Empty;
        txt_restockAdd.text = string.Empty;
        txt_speedAdd.text = string.Empty;
        txt_levelUp.gameObject.SetActive( false );
        // The coroutine runs on GameRunner.CurrMainRunner rather than on this panel.
        GameRunner.CurrMainRunner.StartCoroutine(UpgradeClerk());
    }

    private void AddItemListener(ClerkSkillItemUI item)
    {
        // Clicking the selected slot deselects it and hides the tips. Clicking another slot moves
        // the selection there and shows that slot's cpVO description.
        item.OnClick.AddListener(ev=>{
            if( this.selectItem== item)
            {
                item.SetSelect( false );
                skillTips.SetActive( false );
                this.selectItem = null;
            }
            else
            {
                if( this.selectItem != null)
                    this.selectItem.SetSelect(false);
                this.selectItem = item;
                this.selectItem.SetSelect(true);
                skillTips.SetActive( true );
                txt_skillContent.text = this.selectItem.cpVO.desc;
            }
        });
    }

    /// <summary>
    /// Runs the upgrade sequence. It waits, upgrades, and starts the bar and level-up coroutines.
    /// It then refreshes the skills, shows and slides the deltas, counts the scores up, and finally
    /// hooks the confirm button.
    /// </summary>
    private IEnumerator UpgradeClerk()
    {
        // The pre-upgrade panel stays visible for one second before anything changes.
        yield return new WaitForSeconds(1);
        // Old values are saved before the upgrade call, and the deltas, new-skill flags and
        // count-up start values all come from these copies. The skill ids are copied into a new
        // list so the old ids remain available for comparison.
        int salary = clerkDA.salary;
        int eloq = clerkDA.eloq;
        int speed = clerkDA.speed;
        int cashier = clerkDA.cashier;
        int arrange = clerkDA.arrange;
        int carry = clerkDA.carry;
        int restock = clerkDA.restock;
        List<int> skills = new List<int>(clerkDA.skills);
        // After this call, the code reads clerkDA's level, experience, stats, salary and skills as
        // the upgraded values.
        ClerkFormulaUtility.UpgradeClerk(clerkDA);
        Vector3 scale = sld_exp.localScale;
        int lv  = clerkDA.lv;
        float tarSldX ;
        if( lv >= 6)
        {
            tarSldX = 1;
        }
        else
        {
            tarSldX= (float)clerkDA.exp / (float)ClerkFormulaUtility.GetLevelUpExp(clerkDA.lv);
            tarSldX = Mathf.Clamp01( tarSldX );
        }
        // The bar and the level-up label animate in their own coroutines, alongside the rest of
        // this one.
        GameRunner.CurrMainRunner.StartCoroutine(ShowExpSldChange( tarSldX)  );
        GameRunner.CurrMainRunner.StartCoroutine(ShowLVUP());
        npcUI.SetData( clerkDA );
        for (int i = 0; i < 6; i++)
        {
            ClerkSkillItemUI skillItem = skillList[i];
            if (i < clerkDA.skillMaxCount)
            {
                if( i < clerkDA.skills.Count)
                {
                    skillItem.setData(clerkDA.skills[i]);
                    // A skill is marked new when its id is absent from the saved list. For
                    // example, old [3,7] and new [3,7,9] mark only slot 2.
                    if( skills.IndexOf(clerkDA.skills[i]) == -1 )
                    {
                        skillItem.SetNew(true);
                    }
                    else
                    {
                        skillItem.SetNew(false);
                    }
                }
                else
                {
                    skillItem.setData(-1);
                }
                skillItem.ShowUI();
                skillItem.SetSelect(false);
            }
            else
            {
                skillItem.HideUI();
            }
        }
        this.selectItem = null;
        skillTips.SetActive( false );
        txt_skillContent.text = string.Empty;
        txt_eloqAdd.gameObject.SetActive(true);
        txt_cashierAdd.gameObject.SetActive(true);
        txt_speedAdd.gameObject.SetActive(true);
        txt_arrangeAdd.gameObject.SetActive(true);
        txt_carryAdd.gameObject.SetActive(true);
        txt_restockAdd.gameObject.SetActive(true);
        // Zero and positive deltas get a "+" prefix, as in "+5" and "+0", while a negative value
        // prints its own minus sign, as in "-2".
        int addValue = clerkDA.eloq - eloq;
        if( addValue >= 0)
        {
            txt_eloqAdd.text = "+" + addValue;
        }
        else
        {
            txt_eloqAdd.text = addValue + string.Empty;
        }
        addValue = clerkDA.cashier - cashier;
        if( addValue >= 0)
        {
            txt_cashierAdd.text = "+" +addValue;
        }
        else
        {
            txt_cashierAdd.text = addValue + string.Empty;
        }
        addValue = clerkDA.speed - speed;
        if( addValue >= 0)
        {
            txt_speedAdd.text = "+" +addValue;
        }
        else
        {
            txt_speedAdd.text = addValue + string.Empty;
        }
        addValue = clerkDA.arrange - arrange;
        if( addValue >= 0)
        {
            txt_arrangeAdd.text = "+" +addValue;
        }
        else
        {
            txt_arrangeAdd.text = addValue + string.Empty;
        }
        addValue = clerkDA.carry - carry;
        if( addValue >= 0)
        {
            txt_carryAdd.text = "+" +addValue;
        }
        else
        {
            txt_carryAdd.text = addValue + string.Empty;
        }
        addValue = clerkDA.restock - restock;
        if( addValue >= 0)
        {
            txt_restockAdd.text = "+" +addValue;
        }
        else
        {
            txt_restockAdd.text = addValue + string.Empty;
        }
        Vector2 pos = new Vector2(-20,0);
        float t= Time.time;
        // The labels are put back under their score texts, because the end of this coroutine moves
        // them to the score's parent.
        txt_eloqAdd.transform.SetParent( txt_eloqScore.transform);
        txt_cashierAdd.transform.SetParent( txt_cashierScore.transform);
        txt_speedAdd.transform.SetParent( txt_speedScore.transform);
        txt_arrangeAdd.transform.SetParent( txt_arrangeScore.transform);
        txt_carryAdd.transform.SetParent( txt_carryScore.transform);
        txt_restockAdd.transform.SetParent( txt_restockScore.transform);
        txt_eloqAdd.rectTransform.anchoredPosition = pos;
        txt_cashierAdd.rectTransform.anchoredPosition = pos;
        txt_speedAdd.rectTransform.anchoredPosition = pos;
        txt_arrangeAdd.rectTransform.anchoredPosition = pos;
        txt_carryAdd.rectTransform.anchoredPosition = pos;
        txt_restockAdd.rectTransform.anchoredPosition = pos;
        // Slides the labels from x -20 to 0 over half a second. Mathf.Lerp clamps its factor to 1,
        // so pos.x becomes exactly 0 and the loop ends.
        while(true)
        {
            pos.x = Mathf.Lerp(-20, 0, (Time.time - t) / 0.5f);
            txt_eloqAdd.rectTransform.anchoredPosition = pos;
            txt_cashierAdd.rectTransform.anchoredPosition = pos;
            txt_speedAdd.rectTransform.anchoredPosition = pos;
            txt_arrangeAdd.rectTransform.anchoredPosition = pos;
            txt_carryAdd.rectTransform.anchoredPosition = pos;
            txt_restockAdd.rectTransform.anchoredPosition = pos;
            yield return new WaitForEndOfFrame();
            if(pos.x == 0)
            {
                break;
            }
        }
        yield return new WaitForSeconds(0.5f);
        txt_eloqAdd.gameObject.SetActive(false);
        txt_cashierAdd.gameObject.SetActive(false);
        txt_speedAdd.gameObject.SetActive(false);
        txt_arrangeAdd.gameObject.SetActive(false);
        txt_carryAdd.gameObject.SetActive(false);
        txt_restockAdd.gameObject.SetActive(false);
        // Passing true keeps the world position while the hidden labels move up to the score's
        // parent.
        txt_eloqAdd.transform.SetParent( txt_eloqScore.transform.parent,true);
        txt_cashierAdd.transform.SetParent( txt_cashierScore.transform.parent,true);
        txt_speedAdd.transform.SetParent( txt_speedScore.transform.parent,true);
        txt_arrangeAdd.transform.SetParent( txt_arrangeScore.transform.parent,true);
        txt_carryAdd.transform.SetParent( txt_carryScore.transform.parent,true);
        txt_restockAdd.transform.SetParent( txt_restockScore.transform.parent,true);
        t = Time.time;
        // Counts each score and the salary from the old value to the new one over one second, with
        // the int cast truncating; for example, eloq 40 to 46 shows 43 at 0.5 s. Rank text and
        // colour are recomputed from the interpolated value, so they can change during the count.
        while(true)
        {
            int value = (int)Mathf.Lerp(eloq , clerkDA.eloq, (Time.time - t) / 1);
            txt_eloqScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( value, value + string.Empty);
            Vector2 size = txt_eloqScore.rectTransform.sizeDelta;
            size.x = txt_eloqScore.preferredWidth;
            txt_eloqScore.rectTransform.sizeDelta = size;
            txt_eloqRank.text = ClerkFormulaUtility.ClerkScoreRank( value);
            value = (int)Mathf.Lerp(cashier , clerkDA.cashier, (Time.time - t) / 1);
            txt_cashierScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( value, value + string.Empty);
            size = txt_cashierScore.rectTransform.sizeDelta;
            size.x = txt_cashierScore.preferredWidth;
            txt_cashierScore.rectTransform.sizeDelta = size;
            txt_cashierRank.text = ClerkFormulaUtility.ClerkScoreRank( value);
            value = (int)Mathf.Lerp(speed , clerkDA.speed, (Time.time - t) / 1);
            txt_speedScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( value, value + string.Empty);
            size = txt_speedScore.rectTransform.sizeDelta;
            size.x = txt_speedScore.preferredWidth;
            txt_speedScore.rectTransform.sizeDelta = size;
            txt_speedRank.text = ClerkFormulaUtility.ClerkScoreRank( value);
            value = (int)Mathf.Lerp(arrange , clerkDA.arrange, (Time.time - t) / 1);
            txt_arrangeScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( value, value + string.Empty);
            size = txt_arrangeScore.rectTransform.sizeDelta;
            size.x = txt_arrangeScore.preferredWidth;
            txt_arrangeScore.rectTransform.sizeDelta = size;
            txt_arrangeRank.text = ClerkFormulaUtility.ClerkScoreRank( value);
            value = (int)Mathf.Lerp(carry , clerkDA.carry, (Time.time - t) / 1);
            txt_carryScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( value, value + string.Empty);
            size = txt_carryScore.rectTransform.sizeDelta;
            size.x = txt_carryScore.preferredWidth;
            txt_carryScore.rectTransform.sizeDelta = size;
            txt_carryRank.text = ClerkFormulaUtility.ClerkScoreRank( value);
            value = (int)Mathf.Lerp(restock , clerkDA.restock, (Time.time - t) / 1);
            txt_restockScore.text = ClerkFormulaUtility.AddClerkScoreRankColor( value, value + string.Empty);
            size = txt_restockScore.rectTransform.sizeDelta;
            size.x = txt_restockScore.preferredWidth;
            txt_restockScore.rectTransform.sizeDelta = size;
            txt_restockRank.text = ClerkFormulaUtility.ClerkScoreRank( value);
            value = (int)Mathf.Lerp(salary , clerkDA.salary, (Time.time - t) / 1);
            txt_salary.text = value + string.Empty;
            yield return new WaitForEndOfFrame();
            // The loop runs for 1.5 s, so the final values keep being redrawn for about half a
            // second after the factor reaches 1.
            if(Time.time - t > 1.5f)
                break;
        }
        // The confirm button is hooked only now, so OnComplete cannot be dispatched before the
        // animation is done.
        this.AddListener();
    }

    private IEnumerator ShowLVUP()
    {
        txt_levelUp.gameObject.SetActive(true);
        // Rises from y -50 to 0 while alpha fades from 1 to 0 over one second, keeping the label's
        // own RGB. Because Lerp clamps, alpha reaches 0 and the loop ends after about a second.
        Vector2 pos = new Vector2(0,-50);
        Color co = txt_levelUp.color;
        txt_levelUp.rectTransform.anchoredPosition = pos;
        float t= Time.time;
        while(true)
        {
            pos.y = Mathf.Lerp(-50, 0, (Time.time - t) / 1);
            co.a = Mathf.Lerp(1, 0, (Time.time - t) / 1);
            txt_levelUp.rectTransform.anchoredPosition = pos;
            txt_levelUp.color = co;
            yield return new WaitForEndOfFrame();
            if(co.a <= 0)
            {
                break;
            }
        }
        txt_levelUp.gameObject.SetActive(false);
    }
    private IEnumerator ShowExpSldChange( float tarX)
    {
        // Starts from the bar's current fill, the pre-upgrade ratio set by RenderPanel. For
        // example, 0.8 with target 0.3 runs up to 1, wraps to 0 and stops at 0.3, while 0.2 with
        // target 0.5 fills directly. At level 6 or above the target is 1, so a full bar wraps once
        // and refills.
        Vector2 scale = sld_exp.localScale;
        while(true)
        {
            // The bar fills at 1 unit per second. On reaching 1 it wraps to 0, as on a level-up,
            // and it stops at the first frame that crosses tarX from below, or at the wrap when
            // tarX is 0.
            float nextX = (scale.x + Time.deltaTime);
            if((scale.x <tarX && nextX >= tarX) || (tarX <= 0 && nextX >= 1))
            {
                scale.x = tarX;
                sld_exp.localScale = scale;
                break;
            }
            if( nextX >= 1)
                nextX = 0;
            scale.x = nextX;
            sld_exp.localScale = scale;
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion
}
