/*
 * Shows brief floating text messages. ShowInfo clones the MaingTip template under this object,
 * writes the text into its child Text, tweens it toward world Y 1.5 with DOTween, and destroys it
 * after two seconds. Awake stores the instance in _instance, which other scripts call through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class GTips : MonoBehaviour
{
    public static GTips _instance;
    public GameObject MaingTip;
    Text tInfo;

    void Awake()
    {
        _instance = this;
    }

    public void ShowInfo(string info)
    {
        CreateGTips(info);
    }

    private void CreateGTips(string info)
    {
        GameObject tip = Instantiate(MaingTip);
        tip.transform.SetParent(transform);
        tip.transform.localPosition = new Vector3(0, 0, 0);
        tip.transform.localScale = new Vector3(1, 1, 1);
        tip.SetActive(true);
        tip.transform.DOMoveY(1.5f, 2);
        tip.GetComponentInChildren<Text>().text = info;
        StartCoroutine(IDestroy(tip));

    }

    IEnumerator IDestroy(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        Destroy(obj);
    }

    void SetActiv()
    {
        Destroy(gameObject);
    }
}
