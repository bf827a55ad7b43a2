/*
 * Keeps one ad manager alive across scene loads. Awake initialises the ad SDK with AppId, stores
 * this device's ad user id, and creates and preloads the interstitial, rewarded video and splash
 * clients. Each show method plays its ad only when that client reports it is ready. For a rewarded
 * video, the requester is recorded before the video is shown. When the reward callback fires, the
 * line item's eCPM, network and network ad unit id are saved to player data, and the event
 * matching that requester is broadcast.
 */
using UnityEngine;
using VelneDor.Api;
using VelneDor.Platforms.iOS;

/// <summary>
/// Ad manager: initialises the ad SDK in the Loading scene, loads the interstitial, rewarded
/// video and splash ads, and is kept across scene loads. When a rewarded video pays out, it
/// records the ad's info, then broadcasts the video-finished event of the requester.
/// </summary>
public class MADManager : MonoBehaviour
{
    /// <summary>
    /// Set by whichever Awake ran last; other code reaches the manager through this field.
    /// </summary>
    public static MADManager _instance;
    [Header("广告位")]
    public string AppId = "answerhero_ios";
    public string InterstitialAdUnitId = "answer_interstitial";
    public string RewardedVideoAdUnitId = "answer_rewarded";
    public string SplashAdUnitId = "answer_splash";
    //本机的广告用户ID
    public string SelfAdUid = "";

    private InterstitialClient interstitialClient;
    private RewardedVideoClient rewardedVideoClient;
    private SplashClient splashClient;
    /// <summary>
    /// Holds the requester of the current rewarded video as a SendAdName value; OnJiADRewarded
    /// compares against it to choose which event to broadcast.
    /// </summary>
    private string whoShowJiAD = "";

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        DorneZoClient.Instance.Init(AppId);
        SelfAdUid = DorneZoClient.Instance.GetUid();

        interstitialClient = new InterstitialClient(InterstitialAdUnitId);
        interstitialClient.LoadAd();

        rewardedVideoClient = new RewardedVideoClient(RewardedVideoAdUnitId);
        rewardedVideoClient.OnRewarded += OnJiADRewarded;
        // Every closed rewarded video starts a new load, so a later OnShowJiAD can find one ready.
        rewardedVideoClient.OnAdClosed += (sender, args) => rewardedVideoClient.LoadAd();
        rewardedVideoClient.LoadAd();

        splashClient = new SplashClient(SplashAdUnitId);
        splashClient.LoadAd();
    }

    /// <summary>
    /// 开屏
    /// </summary>
    public void OnShowKaiPing()
    {
        if (splashClient.IsReady())
        {
            splashClient.Show(SplashOrientation.Portrait);
        }
    }

    /// <summary>
    /// 插屏，播完加载下一个
    /// </summary>
    public void OnShowChaPin()
    {
        if (interstitialClient.IsReady())
        {
            interstitialClient.Show();
            interstitialClient.LoadAd();
        }
    }

    /// <summary>
    /// 激励视频，who 是请求方(SendAdName)
    /// </summary>
    public void OnShowJiAD(string who)
    {
        whoShowJiAD = who;
        if (rewardedVideoClient.IsReady())
        {
            rewardedVideoClient.Show();
        }
        else
        {
            GTips._instance.ShowInfo("视频还没准备好,请稍后再试");
            rewardedVideoClient.LoadAd();
        }
    }

    void OnJiADRewarded(object sender, RewardedEventArgs args)
    {
        MPlayerDataManager.GetInstance().Ecpm = args.LineItem.GetEcpm().ToString();
        MPlayerDataManager.GetInstance().adPlatform = args.LineItem.GetNetwork().ToString();
        MPlayerDataManager.GetInstance().adPlatform_ID = args.LineItem.GetNetworkAdUnitId();
        // Any other requester, such as xinren or an empty value, still has its ad info saved, but
        // no event is broadcast.
        if (whoShowJiAD == SendAdName.TiShi)
        {
            MEventControl.MTiShiVideoFinsh.BroadCastEvent();
        }
        else if (whoShowJiAD == SendAdName.LianDui)
        {
            MEventControl.MLianDuiVideoFinsh.BroadCastEvent();
        }
        else if (whoShowJiAD == SendAdName.HongBao)
        {
            MEventControl.MHongBaoVideoFinsh.BroadCastEvent();
        }
    }
}
