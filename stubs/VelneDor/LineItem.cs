// Stand-in for the VelneDor ad SDK's line item readers (VelneDor.Api), written from the iOS layer's calls; each forwards to its client.
using System.Collections.Generic;
using VelneDor.Common;

namespace VelneDor.Api
{
    public class LineItem
    {
        private readonly ILineItemClient mClient;

        public LineItem(ILineItemClient client)
        {
            mClient = client;
        }

        public string GetMediationVersion() { return mClient.GetMediationVersion(); }
        public string GetName() { return mClient.GetName(); }
        public AdType GetAdType() { return mClient.GetAdType(); }
        public Network GetNetwork() { return mClient.GetNetwork(); }
        public int GetPriority() { return mClient.GetPriority(); }
        public float GetEcpm() { return mClient.GetEcpm(); }
        public int GetRequestTimeOut() { return mClient.GetRequestTimeOut(); }
        public bool IsHeaderBidding() { return mClient.IsHeaderBidding(); }
        public int GetHeaderBiddingTimeOut() { return mClient.GetHeaderBiddingTimeOut(); }
        public Dictionary<string, string> GetServerExtras() { return mClient.GetServerExtras(); }
        public string GetNetworkAdUnitId() { return mClient.GetNetworkAdUnitId(); }
        public AdUnit GetAdUnit() { return mClient.GetAdUnit(); }
        public SecondaryLineItem GetSecondaryLineItem() { return mClient.GetSecondaryLineItem(); }
        public string GetTId() { return mClient.GetTId(); }
    }

    public class SecondaryLineItem
    {
        private readonly ISecondaryLineItemClient mClient;

        public SecondaryLineItem(ISecondaryLineItemClient client)
        {
            mClient = client;
        }

        public Network GetNetwork() { return mClient.GetNetwork(); }
        public float GetEcpm() { return mClient.GetEcpm(); }
        public string GetAdUnitId() { return mClient.GetAdUnitId(); }
    }

    public class AdUnit
    {
        private readonly IAdUnitClient mClient;

        public AdUnit(IAdUnitClient client)
        {
            mClient = client;
        }

        public string GetName() { return mClient.GetName(); }
        public string GetId() { return mClient.GetId(); }
        public AdType GetAdType() { return mClient.GetAdType(); }
        public LoadMode GetLoadMode() { return mClient.GetLoadMode(); }
        public BannerAdSize GetBannerAdSize() { return mClient.GetBannerAdSize(); }
        public int GetBannerRefreshInterval() { return mClient.GetBannerRefreshInterval(); }
        public RewardItem GetRewardItem() { return mClient.GetRewardItem(); }
        public Segment GetSegment() { return mClient.GetSegment(); }
        public List<LineItem> GetLineItems() { return mClient.GetLineItems(); }
    }

    public class LoadMode
    {
        public enum Mode
        {
            Serial,
            Parallel,
            Shuffle,
            AutoLoad
        }

        private readonly ILoadModeClient mClient;

        public LoadMode(ILoadModeClient client)
        {
            mClient = client;
        }

        public Mode GetMode() { return mClient.GetMode(); }
        public int GetParallelCount() { return mClient.GetParallelCount(); }
        public bool IsUseWaterfallCacheFirst() { return mClient.IsUseWaterfallCacheFirst(); }
        public AutoLoadConfig GetAutoLoadConfig() { return mClient.GetAutoLoadConfig(); }
    }

    public class AutoLoadConfig
    {
        private readonly IAutoLoadConfigClient mClient;

        public AutoLoadConfig(IAutoLoadConfigClient client)
        {
            mClient = client;
        }

        public int GetCacheCount() { return mClient.GetCacheCount(); }
        public int GetParallelCount() { return mClient.GetParallelCount(); }
        public int GetMinErrorTime() { return mClient.GetMinErrorTime(); }
        public int GetMaxErrorTime() { return mClient.GetMaxErrorTime(); }
        public int GetMinFreezeTime() { return mClient.GetMinFreezeTime(); }
        public int GetMaxFreezeTime() { return mClient.GetMaxFreezeTime(); }
        public float GetDelayFactor() { return mClient.GetDelayFactor(); }
    }

    public class RewardItem
    {
        private readonly IRewardItemClient mClient;

        public RewardItem(IRewardItemClient client)
        {
            mClient = client;
        }

        public string GetRewardType() { return mClient.GetRewardType(); }
        public int GetAmount() { return mClient.GetAmount(); }
    }

    // Read through a client, or built by the app with a channel for DorneZoClient.SetSegment.
    public class Segment
    {
        private readonly ISegmentClient mClient;
        private readonly string mChannel;

        public Segment(ISegmentClient client)
        {
            mClient = client;
        }

        public Segment(string channel)
        {
            mChannel = channel;
        }

        public string GetId() { return mClient == null ? null : mClient.GetId(); }
        public int GetPriority() { return mClient == null ? 0 : mClient.GetPriority(); }
        public string GetChannel() { return mClient == null ? mChannel : mClient.GetChannel(); }
        public string GetCondition() { return mClient == null ? null : mClient.GetCondition(); }
    }
}
