/*
 * Runs the login scene. The constructor instantiates the Login prefab inactive and wraps its
 * scrolling layers, trams and birds. EnterScene activates all of it, starts each animation, shows
 * LoginUI, fades the black overlay out and subscribes to LOGIN_NEW_GAME, and ExitScene undoes each
 * of these steps. When LOGIN_NEW_GAME arrives, the train animator is switched off and a coroutine
 * drives the train right with growing acceleration until it passes x = 15. The coroutine then
 * fades to black and sends START_NEW_GAME.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginSC : BaseScene {
    public new const string SceneName = "Login";

    GameObject assets;
    Animator ani_train;

    List<TramEntity> tramList;
    List<BridEntity> bridList;

    List<SpriteReelAmination> reelList;


    public LoginSC()
    {
        // The prefab instance is created as soon as LoginSC is constructed, well before
        // EnterScene, and stays inactive until then.
        assets = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Login"));
        assets.SetActive(false);

        ani_train = assets.transform.Find("ani_train").GetComponent<Animator>();

        // Fifteen named children each get their own pair of rate values. Only layer1 has a nonzero
        // second value.
        reelList = new List<SpriteReelAmination>();
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer1"), -0.3f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer2"), -0.2f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer3"), -0.1f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer4"), -0.1f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("bgLayer5"), -0.1f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("1"), -0.9f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("2"), -0.7f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("3"), -0.5f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("4"), -1.5f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("7"), -1.3f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("10"), -1.1f, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer1"), -2, -0.001f, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer2"), -5, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer3"), -4, 0, false));
        reelList.Add(new SpriteReelAmination(assets.transform.Find("layer4"), -6, 0, false));

        tramList = new List<TramEntity>();
        tramList.Add(new TramEntity(assets.transform.Find("tram1"), 16));
        tramList.Add(new TramEntity(assets.transform.Find("tram2"), 16));

        bridList = new List<BridEntity>();
        bridList.Add(new BridEntity(assets.transform.Find("brid1"), 16));
        bridList.Add(new BridEntity(assets.transform.Find("brid2"), 16));
    }

    public override void EnterScene()
    {
        assets.SetActive(true);
        // Places the camera at the origin, 10 units back, wherever the previous scene left it.
        Camera.main.transform.position = new Vector3(0, 0, -10f);
        foreach (SpriteReelAmination sra in reelList)
        {
            sra.Play();
        }

        foreach (TramEntity tram in tramList)
        {
            tram.EnterCity();
        }

        foreach (BridEntity brid in bridList)
        {
            brid.EnterCity();
        }

        ani_train.enabled = true;
        ani_train.Play("ani_login");

        BaseSingle<UIManager>.GetInstance().ShowUI("LoginUI");

        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(2f);
        // RemoveAllListener clears every subscriber on this shared static event, not just this
        // delegate, so nothing stays attached once the fade ends.
        BlackUI.OnFadeComplete.AddListener(delegate(EventData e)
        {
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
            BlackUI.OnFadeComplete.RemoveAllListener();
        });

        // Subscribed here and unsubscribed in ExitScene, so the login handler is live only while
        // this scene is entered.
        BaseSingle<EventManager>.GetInstance().AddListener(EventConst.LOGIN_NEW_GAME, OnLoginNewGameHandle);
    }

    public override void ExitScene()
    {
        assets.SetActive(false);

        BaseSingle<UIManager>.GetInstance().HideUI("LoginUI");

        foreach (SpriteReelAmination sra in reelList)
        {
            sra.Stop();
        }

        foreach (TramEntity tram in tramList)
        {
            tram.ExitCity();
        }

        foreach (BridEntity brid in bridList)
        {
            brid.ExitCity();
        }

        BaseSingle<EventManager>.GetInstance().RemoveListener(EventConst.LOGIN_NEW_GAME, OnLoginNewGameHandle);
    }

    void OnLoginNewGameHandle(EventData e)
    {
        // Disabling the Animator stops it from writing the train's transform, which would
        // otherwise override the positions the coroutine sets.
        ani_train.enabled = false;
        GameRunner.CurrMainRunner.StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        Transform tran = ani_train.transform;
        Vector3 pos = tran.position;
        // Speed starts at -2, so the train first backs left, while the acceleration itself grows
        // by 1 per second. Speed is -2 + 2t + t²/2, which reaches zero at about t = 0.83 s, and
        // from then on the train speeds up to the right.
        float speed = -2f;
        float addSP = 2f;
        float assSP2 = 1f;
        while(true)
        {
            pos.x += Time.deltaTime * speed;
            speed += Time.deltaTime * addSP;
            addSP += Time.deltaTime * assSP2;
            tran.position = pos;
            yield return new WaitForEndOfFrame();
            // The check comes after the position is applied and a frame has passed, so the train
            // is drawn once past x = 15 before the loop ends.
            if (pos.x >= 15f)
                break;
        }
        
        BlackUI.SetDefaultColor(Color.clear);
        BlackUI.FadeIn(1f);
        // Listeners are cleared before START_NEW_GAME is sent, so any OnFadeComplete listener
        // added by a receiver of that event survives.
        BlackUI.OnFadeComplete.AddListener(delegate(EventData e)
        {
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
            BlackUI.OnFadeComplete.RemoveAllListener();

            BaseSingle<EventManager>.GetInstance().Send(EventConst.START_NEW_GAME);
        });
    }
}
