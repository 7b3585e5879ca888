/*
 * Scrolls copies of a UI image sideways as an endless strip. The constructor clones the image
 * under itself, side by side with a gap, until the strip reaches the canvas reference width, then
 * destroys the original Image component. While playing, a GameRunner moves every copy each frame
 * by moveSpeed times the frame delta, and the sign of moveSpeed chooses the direction. A copy that
 * leaves one end is placed beyond the other end and moved in itemList, which keeps the list
 * ordered from left to right.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class UGUIReelAmination {
	public UGUIReelAmination(Image img,float _moveSpeed,float _grap,bool _unscaledTime=false){
        this.moveSpeed = _moveSpeed;
        this.unscaledTime = _unscaledTime;
        this.grap = _grap;
        this.itemList = new List<RectTransform>();
        
        // Uses the CanvasScaler reference width, not the screen width.
        this.uiWidth = UIManager.GetInstance().canvasScaler.referenceResolution.x;
        this.itemWidth = img.rectTransform.sizeDelta.x;
        float moveX = -itemWidth;
        RectTransform ui = img.rectTransform;
        // With itemWidth 100, a gap of 20 and a width of 300, copies start at 0, 120, 240 and 360.
        // The loop stops once a copy starts at or beyond the width.
        while (true)
        {
            moveX += itemWidth;
            ui = GameObject.Instantiate(ui.gameObject).transform as RectTransform;
            ui.SetParent(img.transform);
            ui.anchoredPosition = new Vector2(moveX, 0);
            this.itemList.Add(ui);
            if (moveX >= this.uiWidth)
            {
                break;
            }
            moveX += this.grap;
        }
        // The count is fixed here. Reordering only moves entries, so the list length stays the
        // same.
        itemCount = itemList.Count;
        runner = new GameRunner(OnRunnerHandle, 0f, 0f);
        GameObject.Destroy(img);
        isPlaying = false;
        
	}
    public void Play() {
        if (isPlaying)
        {
            return;
        }
        // A speed of 0 stops the reel instead of playing it.
        if (moveSpeed > 0)
        {
            runnerFun = MoveRightFun;
        }
        else if (moveSpeed < 0) {
            runnerFun = MoveLeftFun;
        }
        else
        {
            Stop();
            return;
        }
        isPlaying = true;
        runner.Start();
    }
    public void Stop()
    {
        isPlaying = false;
        runnerFun = null;
        runner.Stop();
    }

    /// <summary>
    /// runnerFun is set by Play or by the MoveSpeed setter before the runner runs.
    /// </summary>
    private void OnRunnerHandle(float t) {
        runnerFun();
    }
    private void MoveLeftFun() {
        float time;
        if (unscaledTime)
        {
            time = Time.unscaledDeltaTime;
        }
        else {
            time = Time.deltaTime;
        }
        Vector2 pos;
        RectTransform ui;
        // The walk starts at the right end. A copy moved to the back shifts only entries that were
        // already processed, so each copy moves once per frame.
        for (int i = itemCount - 1; i >= 0; --i)
        {
            ui = itemList[i];
            pos = ui.anchoredPosition;
            pos.x += moveSpeed * time;
            // An item whose right edge passes x 0 goes behind the rightmost one, keeping the gap.
            if (pos.x <= -itemWidth)
            {
                if (i == itemCount - 1)
                {
                    pos.x = itemWidth;
                }
                else
                {
                    // The copy goes one width plus the gap beyond the rightmost copy. If that copy
                    // sits at 240 with width 100 and a gap of 20, the new x is 360.
                    pos.x = itemList[itemCount - 1].anchoredPosition.x + itemWidth + grap;
                    itemList.Remove(ui);
                    itemList.Add(ui);
                }
            }
            ui.anchoredPosition = pos;
        }
    }
    private void MoveRightFun()
    {
        float time;
        if (unscaledTime)
        {
            time = Time.unscaledDeltaTime;
        }
        else
        {
            time = Time.deltaTime;
        }
        Vector2 pos;
        RectTransform ui;
        // Inserting at 0 shifts only entries that were already processed, so i + 1 still points to
        // the next unprocessed copy.
        for (int i = 0; i < itemCount; ++i)
        {
            ui = itemList[i];
            pos = ui.anchoredPosition;
            pos.x += moveSpeed * time;
            // A copy whose x reaches the canvas width goes one width plus the gap to the left of
            // the leftmost copy.
            if (pos.x >= uiWidth)
            {
                if (i == 0)
                {
                    pos.x = -itemWidth;
                }
                else
                {
                    pos.x = itemList[0].anchoredPosition.x - itemWidth - grap;
                    itemList.Remove(ui);
                    itemList.Insert(0,ui);
                }
            }
            ui.anchoredPosition = pos;
        }
    }
    #region  变量
    private bool isPlaying;
    private bool unscaledTime;
    private float moveSpeed;
    private int itemCount;
    private float itemWidth;//物体实际宽
    private float uiWidth;//画布实际宽
    private float grap;
    private List<RectTransform> itemList;
    private GameRunner runner;
    private System.Action runnerFun; 
    #endregion
    #region 属性
    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }
        set
        {
            // A new speed takes effect at once while playing: its sign can reverse the direction,
            // and 0 stops the reel.
            moveSpeed = value;
            if (isPlaying)
            {
                if (moveSpeed > 0)
                {
                    runnerFun = MoveRightFun;
                }
                else if (moveSpeed < 0)
                {
                    runnerFun = MoveLeftFun;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
    #endregion
}
