/*
 * Runs the loading screen and login. A slider fills at 0.32 per second, about 3.1 s from 0 to 1.
 * If by then login is done and the agreement toggle is on, the Main scene loads; otherwise the
 * slider hides and the two button nodes appear. When TGCenter reports policy consent, getRe runs
 * after 2.5 s, shows the splash ad and calls Register through SendVXBind or BtnGo. JSON replies
 * arrive through MEventControl in DoRegister and DoVxBind, which fill MPlayerDataManager and
 * update the PlayerPrefs flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 
using DG.Tweening;
using LitJson;


public class LoadingGame : MonoBehaviour
{
    Tween t;
    public GameObject VxBtnNode;
    public GameObject YkBtnNode;

    public GameObject LoadingSlider;
    Slider LoSlider;
    public Toggle toggle;
    /// <summary>
    /// Both are overwritten in Awake, where PlayerPrefs.GetInt returns 0 for a missing key. Keys
    /// are case-sensitive, so the spellings IsBingVx and isBingYk must match at every use.
    /// </summary>
    int isBingVx = -1;
    int isBingYk = -1;

    private bool isLoginDone;
    void Awake()
    {
        // These JsonMapper importers are registered globally before any reply is parsed. They let
        // JSON integers fill string fields and JSON doubles fill float fields of RootObject.
        JsonMapper.RegisterImporter<int, string>((int input) =>
        {
            return input.ToString();
        });

        JsonMapper.RegisterImporter<double, float>((double input) =>
        {
            return (float)input;
        });

        LoSlider = LoadingSlider.GetComponent<Slider>();
        isBingVx = PlayerPrefs.GetInt("IsBingVx");
        isBingYk = PlayerPrefs.GetInt("isBingYk");
    }

    private bool start = false;
    private float tt;
    void Start()
    {
        VxBtnNode.SetActive(false);
        YkBtnNode.SetActive(false);
        toggle.isOn = true;
        MEventControl.MRegiset.AddEventHandler(DoRegister);
        MEventControl.MBind.AddEventHandler(DoVxBind);
        MEventControl.MAgreeXy.AddEventHandler(ChangeXy);

        // Without consent getRe is never scheduled, so isLoginDone stays false and Update ends up
        // showing the button nodes.
        if (TGCenterSdk.Api.TGCenter.IsUserAgreePolicy())
        {
            Invoke("getRe", 2.5f);
        }
    }

    /// <summary>
    /// Invoke calls this by its name string, so renaming it breaks the call without a compile
    /// error.
    /// </summary>
    private void getRe()
    { 
        MADManager._instance.OnShowKaiPing();
        #region 游客用户
        Debug.Log("mmmmmm0--绑定微信了 吗？"+ isBingVx); 
        if (isBingVx == 1)
        {
            SendVXBind();
        }
        else
        {
            BtnGo();
        }
        #endregion
    }

    void ChangeXy(int obj)
    {
        PlayerPrefs.SetInt("ISAgree", obj);
        toggle.isOn = true;
    }

    /// <summary>
    /// Differs from BtnGo only in writing isBingYk = 0 before Register. DoRegister reads that flag
    /// when the reply arrives.
    /// </summary>
    public void SendVXBind()
    {
        PlayerPrefs.SetInt("isBingYk", 0);
        isBingYk = PlayerPrefs.GetInt("isBingYk");
        MNetManager.GetInstance().Register();
    }

    /// <summary>
    /// Writes the toggle state as ISAgree 1 or 0, the same key that ChangeXy writes.
    /// </summary>
    public void ChangeToogle()
    {
        if (toggle.isOn)
        {
            PlayerPrefs.SetInt("ISAgree", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ISAgree", 0);
        }
    }

    public void BtnGo()
    {
        PlayerPrefs.SetInt("isBingYk", 1);
        isBingYk = PlayerPrefs.GetInt("isBingYk");
        MNetManager.GetInstance().Register();
    }
    //DoVxBind 绑定 
    void DoVxBind(string obj)
    {
        Debug.Log("mmmmmm绑定回22调了" + obj); 
       
        // Replies that arrive while this object is inactive are dropped.
        if (!gameObject.activeSelf) return;
        RootObject m_Data = JsonMapper.ToObject<RootObject>(obj);
        // Code 0 means success: the avatar URL and nickname from data.wechat are stored, and the
        // flags are switched to bound. Main then loads at once, but only if the toggle is on.
        if (m_Data.code == 0)
        {
            MPlayerDataManager.GetInstance().UserHeadUrl = m_Data.data.wechat.headimgurl;
            MPlayerDataManager.GetInstance().UserName = m_Data.data.wechat.nickname;
            Debug.Log("mmmmmm:绑定成功");
            PlayerPrefs.SetInt("isBingYk", 0);
            PlayerPrefs.SetInt("IsBingVx", 1);
            if(toggle.isOn)
            SceneManager.LoadScene("Main");
        }
        else
        {
            Debug.Log("mmmmmm绑定失败了：" + m_Data.msg);
        }
    }

    void DoRegister(string obj)
    {
        Debug.Log("mmmmmmz这里应该不会走了你");
        RootObject m_Data = JsonMapper.ToObject<RootObject>(obj);
        if (m_Data.code == 0)
        {
            // A null or empty id triggers another Register call and returns without storing
            // anything.
            if (m_Data.data.id == null || m_Data.data.id == "")
            {
                MNetManager.GetInstance().Register();
                return;
            }
            MPlayerDataManager.GetInstance().UserID = m_Data.data.id;
            MPlayerDataManager.GetInstance().UserName = m_Data.data.name;
            MPlayerDataManager.GetInstance().UserHeadUrl = m_Data.data.avatar;
            if (m_Data.data.wechat_openid == string.Empty || m_Data.data.wechat_openid == null)
            {
                if (Application.platform == RuntimePlatform.Android) //微信
                {
                    if (isBingYk == 1) //手动解绑了自行点击的游客登录
                    {
                        PlayerPrefs.SetInt("isBingYk", 1);
                        PlayerPrefs.SetInt("IsBingVx", 0);
                        isLoginDone = true;
                    }
                    else
                    {
                        UnityToJava.GetInstance().GetVXBangDing(0);//onVisitorLogin
                    }
                } 
                else
                { 
                    // Off Android, Main loads at once when the toggle is on. With it off,
                    // isLoginDone stays false, and Update shows the buttons once the slider is
                    // full.
                    if (toggle.isOn)
                    {
                        isLoginDone = true;
                        SceneManager.LoadScene("Main");
                    }

                }
            }
            else
            {
                // With an openid the account is marked bound. isLoginDone is set only when the
                // toggle is on, and Update loads Main after the slider fills.
                PlayerPrefs.SetInt("IsBingVx", 1);
                PlayerPrefs.SetInt("isBingYk", 0);
                if (toggle.isOn)
                    isLoginDone = true;
            }
        }
        else
        {
            // Requires a GTips instance that has already run Awake.
            GTips._instance.ShowInfo(m_Data.msg);
        }
    }

    void Update()
    {
        tt = tt + Time.deltaTime;

        if (!start)
        {
            LoSlider.value += Time.deltaTime * 0.32f;
            // start becomes true only when Main loads. Until then a full slider re-activates the
            // button nodes every frame, and as soon as login completes with the toggle on, the
            // next frame loads Main.
            if (LoSlider.value >= 1)
            {
               
                if (toggle.isOn && isLoginDone == true)
                {
                    start = true;
                    SceneManager.LoadScene("Main");
                }
                else
                {
                    LoadingSlider.SetActive(false);
                    VxBtnNode.SetActive(true);
                    YkBtnNode.SetActive(true);
                }
            }
        }
    }
    private void OnDisable()
    {
        MEventControl.MBind.Subscribe(DoVxBind).Release();
    }

    private void OnDestroy()
    {
        MEventControl.MRegiset.Subscribe(DoRegister).Release();
        MEventControl.MAgreeXy.Subscribe(ChangeXy).Release();
    }
}
