/*
 * Loads a fixed queue of asset bundles one at a time and stores every sprite of each bundle in the
 * static animDic, keyed by the bundle's file name. LoadAssets shows the loading UI, resets animDic
 * and seeds the queue. Each load's callback fills animDic and then starts the next load, so loads
 * run strictly one after another. IsLoadAssets turns true only once the queue has been emptied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源加载器
/// </summary>
public class AssetsManager : BaseSingle<AssetsManager>
{
    /// <summary>
    /// 资源是否已经加载
    /// </summary>
    public static bool IsLoadAssets = false;

    private AssetsLoad audioLoad;
    public static Dictionary<string, List<Sprite>> animDic;

    public static Dictionary<string, string> ruleDic;

    private List<string> assList;
    public AssetsManager()
    {
    }

    /// <summary>
    /// 加载
    /// </summary>
    public void LoadAssets()
    {
        // Once every bundle has loaded, later calls return here without reloading.
        if (IsLoadAssets) return;
        LoadUI.ShowLoadingUI("加载资源中");
        animDic = new Dictionary<string, List<Sprite>>();

        assList = new List<string>();

        assList.Add(GameConst.LOCAL_URL + "clerk1.assetbundle");
        assList.Add(GameConst.LOCAL_URL + "clerk2.assetbundle");

        LoadNextAssrts();
    }

    /// <summary>
    /// 加载下一个资源
    /// </summary>
    private void LoadNextAssrts()
    {
        if (assList == null || assList.Count <= 0)
        {
            IsLoadAssets = true;
            return;
        }

        string str = assList[0];
        // The head is removed before its load starts, so each URL is loaded only once per queue.
        assList.RemoveAt(0);

        // Only the latest loader is kept in this field; the callback receives its own loader as
        // the argument.
        audioLoad = new AssetsLoad(str, LoadAssetsCallback);
        audioLoad.StartLoad();
    }

    private void LoadAssetsCallback(AssetsLoad obj)
    {
        AssetBundle assets = obj.GetAssetBundle();
        string[] strList = assets.GetAllAssetNames();

        List<Sprite> animList = new List<Sprite>();
        string url = obj.url;

        Sprite sprite;
        foreach (string str in strList)
        {
            sprite = assets.LoadAsset<Sprite>(str);
            animList.Add(sprite);
        }
        // Unload(false) releases the bundle but keeps the sprites already loaded from it.
        assets.Unload(false);

        // Example: ".../clerk1.assetbundle" splits on '/' to "clerk1.assetbundle", then on '.' to
        // "clerk1", which becomes the animDic key.
        string[] urlStr = url.Split('/');
        urlStr = urlStr[urlStr.Length - 1].Split('.');
        string fileName = urlStr[0];

        // Dictionary.Add throws if two bundles share a file name.
        AssetsManager.animDic.Add(fileName, animList);

        LoadNextAssrts();
    }

}
