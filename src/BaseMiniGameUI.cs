/*
 * Base for the mini-game panels. ShowMiniGame opens the panel for a MiniGameType and returns its
 * singleton; callers then run InitGame and StartGame. StartGame shows the rules dialog only the
 * first time a type is played, which GameManager game prefs track, then shows the start dialog,
 * and RunningGame runs when that dialog hides. Subclasses call ShowResult when a round ends. Once
 * the result dialog closes, the outcome goes out through OnComplete and the panel is hidden. The
 * help button pauses the subclass, shows the rules, and resumes through PlayGame when the rules
 * dialog hides.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class BaseMiniGameUI : BaseUI
{
    /// <summary>
    /// Created together with the dispatcher and reused for every dispatch, so listeners always
    /// receive the same instance with only res changed.
    /// </summary>
    private MiniGameResultEventData resEda;
    /// <summary>
    /// Created lazily by OnComplete; if nothing ever reads OnComplete it stays null and ShowResult
    /// dispatches nothing.
    /// </summary>
    private EventDispatcher<MiniGameResultEventData> onCompleteDispatcher;

    /// <summary>
    /// Set by subclasses. Its ToString name is the prefs key for the first-play check, and it
    /// selects which rules are shown.
    /// </summary>
    protected MiniGameType miniGameType;
    private Button btn_help;

    protected abstract void PlayGame();
    protected abstract void PauseGame();
    protected abstract string GetUIName();

    public BaseMiniGameUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 根据类型显示对应的小游戏UI
    /// </summary>
    public static BaseMiniGameUI ShowMiniGame(MiniGameType type)
    {
        // Stays null and is returned as null for a type with no case below. Each case shows the
        // named panel on the black-screen layer before reading that panel's Instance.
        BaseMiniGameUI bUI = null;
        switch (type)
        {
            case MiniGameType.左右浮标:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type1", UITools.BlackScreenLayer);
                bUI = MiniGameUI_type1.Instance;
                break;
            case MiniGameType.上下浮标:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type2", UITools.BlackScreenLayer);
                bUI = MiniGameUI_type2.Instance;
                break;
            case MiniGameType.打架:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type3", UITools.BlackScreenLayer);
                bUI = MiniGameUI_type3.Instance;
                break;
            case MiniGameType.打地鼠:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type4", UITools.BlackScreenLayer);
                bUI = MiniGameUI_type4.Instance;
                break;
            case MiniGameType.翻牌:
                BaseSingle<UIManager>.GetInstance().ShowUI("MiniGameUI_type5", UITools.BlackScreenLayer);
                bUI = MiniGameUI_type5.Instance;
                break;
        }
        return bUI;
    }

    public EventDispatcher<MiniGameResultEventData> OnComplete
    {
        get
        {
            // The lazy creation also allocates resEda, which ShowResult fills before dispatching.
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<MiniGameResultEventData>();
                resEda = new MiniGameResultEventData();
            }
            return onCompleteDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = (RectTransform)base.GetComponentByChild<RectTransform>("Panel");
        btn_help = UIUtility.GetComponentByChild<Button>(panel, "btn_help");
        btn_help.onClick.AddListener(OnBtnHelpClickHandle);
    }

    public override void HideUI()
    {
        base.HideUI();
        
        // Clearing listeners on hide means every showing starts with no OnComplete subscribers, so
        // callers subscribe again after each ShowMiniGame.
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.RemoveAllListener();
        }
    }

    /// <summary>
    /// 帮助按钮的处理
    /// </summary>
    private void OnBtnHelpClickHandle()
    {
        // The game is paused before the rules panel opens, and the OnHide listener below resumes
        // it with PlayGame.
        PauseGame();
        MiniGameRuleUI.ShowGameRule(miniGameType);
        // For 打地鼠 the rules dialog also shows the target score and target image. gameType 1 takes
        // the image from the Npc folder and any other value takes it from Props; for example,
        // targetID 12 with gameType 2 gives "Image/Props/12".
        if (miniGameType == MiniGameType.打地鼠)
        {
            string path = string.Empty;
            if (MiniGameUI_type4.Instance.gameType == 1)
            {
                path = "Image/Npc/" + MiniGameUI_type4.Instance.targetID;
            }
            else
            {
                path = "Image/Props/" + MiniGameUI_type4.Instance.targetID;
            }
            MiniGameRuleUI.SHowGameType4Info(MiniGameUI_type4.Instance.targetScore, path);
        }
        MiniGameRuleUI.OnHide.AddListener((EventData e) => {
            PlayGame();
        });
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // First-play check keyed on the type name. If the type is already recorded, the rules are
        // skipped and the start dialog opens directly.
        if (BaseSingle<GameManager>.GetInstance().HasGamePrefs(miniGameType.ToString()))
        {
            ShowMiniGameStartUI.ShowShowMiniGameStartUI();
            ShowMiniGameStartUI.OnHide.AddListener((EventData e) => {
                RunningGame();
            });
        }
        else
        {
            // The type is recorded before the rules are shown, so the rules appear only on the
            // first StartGame for this type.
            BaseSingle<GameManager>.GetInstance().AddGamePrefs(miniGameType.ToString());
            MiniGameRuleUI.ShowGameRule(miniGameType);
            if (miniGameType == MiniGameType.打地鼠)
            {
                string path = string.Empty;
                if (MiniGameUI_type4.Instance.gameType == 1)
                {
                    path = "Image/Npc/" + MiniGameUI_type4.Instance.targetID;
                }
                else
                {
                    path = "Image/Props/" + MiniGameUI_type4.Instance.targetID;
                }
                MiniGameRuleUI.SHowGameType4Info(MiniGameUI_type4.Instance.targetScore, path);
            }
            // Chain of dialogs: the rules dialog hides, the start dialog shows, the start dialog
            // hides, and then RunningGame runs.
            MiniGameRuleUI.OnHide.AddListener((EventData e) => {
                ShowMiniGameStartUI.ShowShowMiniGameStartUI();
                ShowMiniGameStartUI.OnHide.AddListener((EventData e2) => {
                    RunningGame();
                });
            });
        }
    }

    /// <summary>
    /// Shows the lose dialog for ResultType.Fail and the win dialog for any other value. The result
    /// reaches OnComplete only after that dialog closes, and then the panel named by GetUIName is
    /// hidden.
    /// </summary>
    protected void ShowResult(ResultType res)
    {
        if (res == ResultType.Fail)
        {
            ShowMiniGameResaultUI.ShowMiniGameLose();
        }
        else
        {
            ShowMiniGameResaultUI.ShowMiniGameWin();
        }
        ShowMiniGameResaultUI.OnHide.AddListener((EventData e) => {
            // Dispatches only if OnComplete was read, which also guarantees that resEda exists.
            if (onCompleteDispatcher != null)
            {
                resEda.res = res;
                onCompleteDispatcher.Dispatcher(resEda);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(GetUIName());
        });
    }

    /// <summary>
    /// 开始逻辑必须显式的调用这个方法
    /// </summary>
    /// <param name="data"></param>
    public virtual void InitGame(EventData data)
    {
        // Help is disabled during setup and enabled again by RunningGame, so it cannot be pressed
        // before the start dialog finishes.
        btn_help.interactable = false;
    }

    /// <summary>
    /// Overrides should call base so that the help button becomes usable again.
    /// </summary>
    protected virtual void RunningGame()
    {
        btn_help.interactable = true;
    }
 
}
