// Stand-in for the VelneDor ad SDK's client interfaces (VelneDor.Common), written from the iOS layer's classes that implement them.
using System;
using System.Collections.Generic;
using VelneDor.Api;

namespace VelneDor.Common
{
    public interface IDorneZoClient
    {
        void Init(string appId);
        void SetGdprConsent(bool consent);
        void SetLogEnable(bool enable);
        void SetTestMode(bool testMode);
        void SetTestServer(string testServer);
        void SetNetworkDebugMode(bool debugMode);
        void SetNetworkDebugMode(Network network, bool debugMode);
        void SetNetworkTestMode(bool testMode);
        void SetNetworkTestMode(Network network, bool testMode);
        void SetiOSAppPauseOnBackground(bool pause);
        void SetGlobalNetworkConfigs(NetworkConfigs networkConfigs);
        void SetSegment(Segment segment);
        void SetDownloadConfirmNetwork(DownloadNetwork network);
        void SetLineItemFilter(LineItemFilter filter);
        string GetUid();
    }

    public interface IInterstitialClient
    {
        event EventHandler<AdEventArgs> OnAdLoaded;
        event EventHandler<AdEventArgs> OnAdShown;
        event EventHandler<AdEventArgs> OnAdClicked;
        event EventHandler<AdEventArgs> OnAdClosed;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<AdEventArgs> OnVideoStarted;
        event EventHandler<AdEventArgs> OnVideoCompleted;
        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        void Show();
        void Show(string sceneId);
        void Destroy();
    }

    public interface IRewardedVideoClient
    {
        event EventHandler<AdEventArgs> OnAdLoaded;
        event EventHandler<AdEventArgs> OnAdShown;
        event EventHandler<AdEventArgs> OnAdClicked;
        event EventHandler<AdEventArgs> OnAdClosed;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<AdEventArgs> OnVideoStarted;
        event EventHandler<AdEventArgs> OnVideoCompleted;
        event EventHandler<RewardedEventArgs> OnRewarded;
        event EventHandler<AdEventArgs> OnRewardFailed;
        void SetMuted(bool muted);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        RewardItem GetRewardItem();
        void Show();
        void Show(string sceneId);
        void Destroy();
    }

    public interface IMixViewClient
    {
        event EventHandler<AdEventArgs> OnAdLoaded;
        event EventHandler<AdEventArgs> OnAdShown;
        event EventHandler<AdEventArgs> OnAdClicked;
        event EventHandler<AdEventArgs> OnAdClosed;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        void SetPosition(AdPosition position);
        void SetPosition(int x, int y);
        void SetPositionRelative(AdPosition position, int offsetX, int offsetY);
        void SetBannerAdSize(BannerAdSize adSize);
        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetNativeAdLayout(NativeAdLayout layout);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void SetWidth(int widthPx);
        void SetHeight(int heightPx);
        void SetAndroidWidth(float widthDp);
        void SetAndroidHeight(float heightDp);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        void Show();
        void Show(string sceneId);
        void Hide();
        void Destroy();
    }

    public interface IMixFullScreenClient
    {
        event EventHandler<AdEventArgs> OnAdLoaded;
        event EventHandler<AdEventArgs> OnAdShown;
        event EventHandler<AdEventArgs> OnAdClicked;
        event EventHandler<AdEventArgs> OnAdClosed;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<AdEventArgs> OnVideoStarted;
        event EventHandler<AdEventArgs> OnVideoCompleted;
        event EventHandler<RewardedEventArgs> OnRewarded;
        event EventHandler<AdEventArgs> OnRewardFailed;
        void SetBannerAdSize(BannerAdSize adSize);
        void SetNativeAdLayout(NativeAdLayout layout);
        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void SetBackPressEnable(bool enable);
        void LoadAd();
        bool IsReady();
        LineItem GetReadyLineItem();
        void Show();
        void Show(string sceneId);
        void Destroy();
    }

    public interface ISplashClient
    {
        event EventHandler<AdEventArgs> OnAdLoaded;
        event EventHandler<AdEventArgs> OnAdShown;
        event EventHandler<AdEventArgs> OnAdClicked;
        event EventHandler<AdEventArgs> OnAdSkipped;
        event EventHandler<AdEventArgs> OnAdClosed;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        void SetExpressAdSize(float width, float height);
        void SetMuted(bool muted);
        void SetBottomView(string bottomView);
        void SetBottomText(string title, string desc);
        void SetNetworkConfigs(NetworkConfigs networkConfigs);
        void SetLineItemFilter(LineItemFilter filter);
        void LoadAd();
        bool IsReady();
        void Show(SplashOrientation orientation);
        void Show(string sceneId, SplashOrientation orientation);
        void Destroy();
    }

    public interface ILineItemClient
    {
        string GetMediationVersion();
        string GetName();
        AdType GetAdType();
        Network GetNetwork();
        int GetPriority();
        float GetEcpm();
        int GetRequestTimeOut();
        bool IsHeaderBidding();
        int GetHeaderBiddingTimeOut();
        Dictionary<string, string> GetServerExtras();
        string GetNetworkAdUnitId();
        AdUnit GetAdUnit();
        SecondaryLineItem GetSecondaryLineItem();
        string GetTId();
    }

    public interface ISecondaryLineItemClient
    {
        Network GetNetwork();
        float GetEcpm();
        string GetAdUnitId();
    }

    public interface IAdUnitClient
    {
        string GetName();
        string GetId();
        AdType GetAdType();
        LoadMode GetLoadMode();
        BannerAdSize GetBannerAdSize();
        int GetBannerRefreshInterval();
        RewardItem GetRewardItem();
        Segment GetSegment();
        List<LineItem> GetLineItems();
    }

    public interface ILoadModeClient
    {
        LoadMode.Mode GetMode();
        int GetParallelCount();
        bool IsUseWaterfallCacheFirst();
        AutoLoadConfig GetAutoLoadConfig();
    }

    public interface IAutoLoadConfigClient
    {
        int GetCacheCount();
        int GetParallelCount();
        int GetMinErrorTime();
        int GetMaxErrorTime();
        int GetMinFreezeTime();
        int GetMaxFreezeTime();
        float GetDelayFactor();
    }

    public interface IRewardItemClient
    {
        string GetRewardType();
        int GetAmount();
    }

    public interface ISegmentClient
    {
        string GetId();
        int GetPriority();
        string GetChannel();
        string GetCondition();
    }

    public interface IScreenUtilClient
    {
        bool IsPortrait();
        bool IsTablet();
    }
}
