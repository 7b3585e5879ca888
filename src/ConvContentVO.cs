/*
 * Parses a conversation record into groups of lines and hands back one group chosen at random.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ConvContentVO : BaseVO
{
    /// <summary>
    /// 会话内容列表
    /// </summary>
    public List<List<string>> contentList;

    public ConvContentVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());

        this.contentList = new List<List<string>>();
        List<string> contentL;

        // '@' separates alternative conversations and '|' separates the lines within one. For
        // example, "a|b@c" gives [[a, b], [c]].
        string[] strs = jsonData["content"].ToString().Split('@');
        foreach (string str in strs)
        {
            contentL = new List<string>();

            string[] subStrs = str.Split('|');
            foreach (string subStr in subStrs)
                contentL.Add(subStr);

            contentList.Add(contentL);
        }

    }

    /// <summary>
    /// 随机获得谈话内容
    /// </summary>
    /// <returns></returns>
    public List<string> GetRandomConvContent()
    {
        // The upper bound is exclusive, so every index in a non-empty list can be picked.
        return contentList[UnityEngine.Random.Range(0, contentList.Count)];
    }
}
