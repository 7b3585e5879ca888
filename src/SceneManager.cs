/*
 * Fills GameManager's open-scene list from the scene config: InitGameScene adds each scene with
 * condition 0, and CheckGameTurnoverLevelOpenScene adds scenes whose condition the current
 * TurnoverLevel has reached.
 */
using System.Collections.Generic;

public class SceneManager : BaseSingle<SceneManager>
{
    public SceneManager()
    { }

    public void InitGameScene()
    {
        List<int> list = BaseSingle<GameManager>.GetInstance().GetOpenSceneList();

        Dictionary<int, SceneVO>.ValueCollection vas = BaseSingle<ConfigManager>.GetInstance().sceneDic.Values;
        foreach (SceneVO sVO in vas)
        {
            if (sVO.condition == 0)
            {
                list.Add(sVO.id);
            }
        }
    }

    public void CheckGameTurnoverLevelOpenScene()
    {
        int turnover = BaseSingle<GameManager>.GetInstance().TurnoverLevel;
        List<int> list = BaseSingle<GameManager>.GetInstance().GetOpenSceneList();

        Dictionary<int, SceneVO>.ValueCollection vas = BaseSingle<ConfigManager>.GetInstance().sceneDic.Values;
        foreach (SceneVO sVO in vas)
        {
            // Example: a scene with condition 3 opens once TurnoverLevel is 3 or more, and ids
            // already in the list are skipped.
            if (list.IndexOf(sVO.id) == -1 && sVO.condition > 0 && turnover >= sVO.condition)
            {
                list.Add(sVO.id);
            }
        }
    }
}
