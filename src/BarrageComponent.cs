/*
 * Scrolls three fixed test messages across the screen as bullet comments. Start loads the item
 * prefab from Resources and instantiates one item per message under BarragNodeFarther. It sizes
 * each Text to the measured string width and the item to that width plus 100, then parks the item
 * just right of view; MoveNextTest slides each item left in turn.
 */
using DG.Tweening;
using MyProjectSpace.MySpace;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static MyProjectSpace.MySpace.MEventControl;

public class BarrageComponent : MonoBehaviour
{
    public GameObject BarragNodeFarther;

    List<string> BarrageTestStr = new List<string>();
    private GameObject MBarragePerfab;
    // Start is called before the first frame update
    void Start()
    {
        MBarragePerfab = Resources.Load("UIView_Perfabs/BarragePer") as GameObject;
        BarrageTestStr.Add("弹幕测shi长度与测试幕测shi长度与测123试");
        BarrageTestStr.Add("弹幕测Ahi长度与测试");
        BarrageTestStr.Add("恭喜某某某获得了某某某的金额");

        for (int i = 0; i < BarrageTestStr.Count; i++)
        {
            GameObject barrage = Instantiate(MBarragePerfab, BarragNodeFarther.transform);
            barrage.GetComponentInChildren<Text>().text = BarrageTestStr[i];
            barrage.GetComponentInChildren<Text>().GetComponent<RectTransform>().sizeDelta = new Vector2(CalcTextWidth(barrage.GetComponentInChildren<Text>()),
                barrage.GetComponentInChildren<Text>().GetComponent<RectTransform>().sizeDelta.y);
            RectTransform barrageRect = barrage.GetComponent<RectTransform>();
            barrageRect.sizeDelta = new Vector2(barrage.GetComponentInChildren<Text>().GetComponent<RectTransform>().sizeDelta.x + 100,
                barrageRect.sizeDelta.y);
            // Puts the item's left edge at Screen.width*0.5: with a width of 400 and a pivot of
            // 0.5 on a 1080-wide screen, x = 540 + 200 = 740.
            Vector2 startPos = new Vector2(Screen.width * 0.5f + barrageRect.rect.width * barrageRect.pivot.x, Screen.height * 0.25f);
            barrageRect.localPosition = startPos;

            StartCoroutine(MoveNextTest(barrageRect, i));
        }
    }
    IEnumerator MoveNextTest(RectTransform rT, int num)
    {
        // Item i starts after 5*i seconds and each crossing takes 5s, so the items cross one after
        // another and end just past the mirrored left position before being hidden.
        yield return new WaitForSeconds(5f * num);
        rT.DOLocalMove(new Vector3(-Screen.width * 0.5f - rT.rect.width * rT.pivot.x, rT.localPosition.y, 0f), 5).SetEase(Ease.Linear).onComplete = () =>
        {
            rT.gameObject.SetActive(false);
        };
    }

    private float CalcTextWidth(Text text)
    {
        TextGenerator textGen = text.cachedTextGeneratorForLayout;
        TextGenerationSettings generationSettings = text.GetGenerationSettings(Vector2.zero);
        // The preferred width in pixels divided by pixelsPerUnit gives the width in rect units.
        float width = textGen.GetPreferredWidth(text.text, generationSettings) / text.pixelsPerUnit;
        return width;
    }
}
