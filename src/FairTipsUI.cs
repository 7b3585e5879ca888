/*
 * Shows queued store tips one at a time. While shown, each ADD_STORE_TIPS event appends its "tips"
 * string and starts tipsRunner. Each runner callback hides the box, then shows and removes the
 * oldest tip, or stops the runner when the queue is empty. HideUI stops both the listening and the
 * runner, and tips not yet shown stay queued for the next ShowUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FairTipsUI : BaseUI
{
	private Text txt_content;
	private List<string> tipsList;
	private GameRunner tipsRunner;

    public FairTipsUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_content = GetComponentByChild<Text>("txt_content");
        tipsList = new List<string>();
        tipsRunner = new GameRunner(OnTipsRunnerHandle, 0f, 3f);
        gameObject.SetActive(false);
    }

    public override void ShowUI()
    {
        // Visibility is left to the runner callback, so the box appears only once a queued tip is
        // taken.
        AddListener();
        if (tipsList.Count > 0)
        {
            tipsRunner.Start();
        }
    }

    public override void HideUI()
    {
        RemoveListener();
        tipsRunner.Stop();
        gameObject.SetActive(false);
    }

    protected override void AddListener()
    {
        eventMgr.AddListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
    }

    protected override void RemoveListener()
    {
        eventMgr.RemoveListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
    }

    private void OnAddStoreTipsHandle(EventData eda)
    {
        string text = eda.GetParameter<string>("tips");
        tipsList.Add(text);
        tipsRunner.Start();
    }

    private void OnTipsRunnerHandle(float t)
    {
        // The box is hidden first, so it ends hidden when the queue is empty.
        gameObject.SetActive(false);
        if (tipsList.Count > 0)
        {
            txt_content.text = tipsList[0];
            tipsList.RemoveAt(0);
            gameObject.SetActive(true);
        }
        else
        {
            tipsRunner.Stop();
        }
    }
}
