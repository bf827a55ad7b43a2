/*
 * Drives a settings and profile panel. Start restores the sound and push switches from
 * PlayerPrefs, defaulting to on, applies the volume through MAudioManager, and shows the avatar,
 * name and ID from MPlayerDataManager. Each switch's state lives in its knob's local x: 30 for on
 * and -30 for off. The toggle handlers read that position back to choose the direction. ReHead is
 * registered on MRefeshView so the profile redraws when that event fires.
 */
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EmbedSdk.Api;
using TGCenterSdk.Api;


public class MyView : MonoBehaviour
{
    [Header("音效")]
    public GameObject yinxiaoBtn;
    public GameObject kaiText;
    public GameObject guanText;
    public Sprite openSp;
    public Sprite closeSp;
    private int yxKg = 0;
    [Header("推送")]
    public GameObject tuisongBtn;
    private int tsKg = 0;
    [Header("头像")]
    public GameObject spHeader;
    public Text Name;
    public Text IDText; 


    void Start()
    {
        // Any stored value other than 0 counts as on and is written back as 1, so the saved flag
        // is always 0 or 1 after Start.
        yxKg = PlayerPrefs.GetInt("yinXiaoKaiGuan", 1);
        if (yxKg == 0)
        {
            PlayerPrefs.SetInt("yinXiaoKaiGuan", 0);
            MAudioManager.GetInstance().SetVolue(0);
            yinxiaoBtn.transform.localPosition = new Vector3(-30, 0, 0);
            yinxiaoBtn.GetComponent<Image>().sprite = closeSp;
        }
        else
        {
            PlayerPrefs.SetInt("yinXiaoKaiGuan", 1);
            MAudioManager.GetInstance().SetVolue(1);
            yinxiaoBtn.transform.localPosition = new Vector3(30, 0, 0);
            yinxiaoBtn.GetComponent<Image>().sprite = openSp;
        }

        tsKg = PlayerPrefs.GetInt("tuisongKaiGuan", 1);
        if (tsKg == 0)
        {
            PlayerPrefs.SetInt("tuisongKaiGuan", 0);
            tuisongBtn.transform.localPosition = new Vector3(-30, 0, 0);
            tuisongBtn.GetComponent<Image>().sprite = closeSp;
        }
        else
        {
            PlayerPrefs.SetInt("tuisongKaiGuan", 1);
            tuisongBtn.transform.localPosition = new Vector3(30, 0, 0);
            tuisongBtn.GetComponent<Image>().sprite = openSp;
        }

        MEventControl.MRefeshView.AddEventHandler(ReHead);
        StartCoroutine(LoadHeadImage(spHeader, MPlayerDataManager.GetInstance().UserHeadUrl));
        Name.text = MPlayerDataManager.GetInstance().UserName;
        IDText.text = MPlayerDataManager.GetInstance().UserID;

    }

    private void OnDestroy()
    {
        MEventControl.MRefeshView.Subscribe(ReHead).Release();
    }

    void ReHead()
    {
        // Each call starts a new download. If several overlap, whichever finishes last sets the
        // sprite.
        StartCoroutine(LoadHeadImage(spHeader, MPlayerDataManager.GetInstance().UserHeadUrl));
        Name.text = MPlayerDataManager.GetInstance().UserName;
        IDText.text = MPlayerDataManager.GetInstance().UserID;
    }

    public void Btn_SHowZhuXIao()
    {
        MUIViewManager.GetInstance().Show_UIView(UIViewName.ZhuXiao, UI_Enum.POP, UI_Effect_Enum.NORMAL);
    }

    public void Btn_SHowYHXy()
    {
        PrivacyPolicyHelper.Instance.JumpToUserAgreement();
    }

    public void Btn_SHowYSXy()
    {
        PrivacyPolicyHelper.Instance.JumpToPrivacyPolicy();
    }

    public void Btn_SHowKeFu()
    {
        UdeskHelper.Instance.EnterUdesk();
    }


    /// <summary>
    /// 音效开关控制
    /// </summary>
    public void Btn_yinXiaoChange()
    {
        // The knob's x must be exactly 30 or -30, as written in Start and here. Any other value
        // matches neither branch, and the click changes nothing.
        if (yinxiaoBtn.transform.localPosition.x == 30)
        {
            PlayerPrefs.SetInt("yinXiaoKaiGuan", 0);
            MAudioManager.GetInstance().SetVolue(0);
            yinxiaoBtn.transform.localPosition = new Vector3(-30, 0, 0);
            yinxiaoBtn.GetComponent<Image>().sprite = closeSp;

        }
        else if (yinxiaoBtn.transform.localPosition.x == -30)
        {
            PlayerPrefs.SetInt("yinXiaoKaiGuan", 1);
            MAudioManager.GetInstance().SetVolue(1);
            yinxiaoBtn.transform.localPosition = new Vector3(30, 0, 0);
            yinxiaoBtn.GetComponent<Image>().sprite = openSp;
        }

    }
    public void Btn_tuiSongChange()
    {
        // Only the stored flag and the knob change here; no other call is made.
        if (tuisongBtn.transform.localPosition.x == 30)
        {
            PlayerPrefs.SetInt("tuisongKaiGuan", 0);
            tuisongBtn.transform.localPosition = new Vector3(-30, 0, 0);
            tuisongBtn.GetComponent<Image>().sprite = closeSp;
        }
        else if (tuisongBtn.transform.localPosition.x == -30)
        {
            PlayerPrefs.SetInt("tuisongKaiGuan", 1);
            tuisongBtn.transform.localPosition = new Vector3(30, 0, 0);
            tuisongBtn.GetComponent<Image>().sprite = openSp;
        }
    }

    public void Btn_QuitGame()
    {
        // Reports the end of play as "uncompleted" with EndLv and MGameManager.EndTimes before
        // quitting. Application.Quit is ignored in the editor.
        Embed.Instance.ReportEndPlay(MPlayerDataManager.GetInstance().EndLv, "uncompleted", MGameManager.EndTimes);
        Application.Quit();
    }

    /// <summary>
    /// url加载图片
    /// </summary>
    IEnumerator LoadHeadImage(GameObject headNode, string url)
    {
        // On a download error the previous sprite stays. On success the whole texture becomes a
        // sprite with a centred pivot, and headNode must carry a CircleImage to receive it.
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            MonoBehaviour.print("---load Succeed---");
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            headNode.GetComponent<CircleImage>().sprite = sprite;
        }
    }

}
