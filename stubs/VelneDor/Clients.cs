// Stand-in for the VelneDor ad SDK's client interfaces (VelneDor.Common), written from the iOS layer's classes that implement them.
using System.Collections.Generic;
using VelneDor.Api;

namespace VelneDor.Common
{
    // The game holds the iOS clients themselves, so nothing calls through these interfaces.
    public interface IDorneZoClient { }
    public interface IInterstitialClient { }
    public interface IRewardedVideoClient { }
    public interface IMixViewClient { }
    public interface IMixFullScreenClient { }
    public interface ISplashClient { }
    public interface IScreenUtilClient { }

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
}
