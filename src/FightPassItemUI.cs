/*
 * One item icon in a pass sequence. Pass makes the icon fly upward while it fades, and Fail greys
 * the icon and shows a fail marker. The fade runs as a coroutine on GameRunner.CurrMainRunner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FightPassItemUI : BaseUI
{
    private Image img;
    private GameObject img_fail;

    /// <summary>
    /// 通行类型：1代表箭头顶飞出去的材料；2代表放大镜放大的材料
    /// </summary>
    public int type;

    public FightPassItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        img = base.GetComponentByChild<Image>("Image");

        img_fail = transfrom.Find("img_fail").gameObject;
        // The fail marker starts hidden; only Fail shows it.
        img_fail.SetActive(false);
    }

    public void Pass()
    {
        GameRunner.CurrMainRunner.StartCoroutine(PassFade());
    }

    public void Fail()
    {
        // Replaces the image's material with the gray material loaded from Resources.
        img.material = Resources.Load<Material>("Shader/DefaultGray");
        img_fail.SetActive(true);
    }

    IEnumerator PassFade()
    {
        // Alpha goes from 1 to 0 over 0.2 s while the icon rises 2000 units per second; at 0.1 s
        // the alpha is 0.5. Mathf.Lerp clamps, so alpha reaches exactly 0 and the loop exits.
        float t = Time.time;
        while (true)
        {
            // The loop stops if CleanUp has cleared img while the fade is still running.
            if (img == null)
            {
                break;
            }

            Vector2 pos = img.rectTransform.anchoredPosition;
            pos.y += Time.deltaTime * 2000f;
            img.rectTransform.anchoredPosition = pos;

            Color co = img.color;
            co.a = Mathf.Lerp(1, 0, (Time.time - t) / 0.2f);
            img.color = co;
            if (co.a == 0)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public override void CleanUp()
    {
        base.CleanUp();
        img = null;
        img_fail = null;
    }
}
