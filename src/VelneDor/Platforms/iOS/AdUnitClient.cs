/*
 * Wraps a native ad-unit pointer behind IAdUnitClient. Ints are cast to AdType and BannerAdSize,
 * and nested pointers for load mode, reward item, segment and line items are wrapped in their
 * client and public types. Nothing is cached, so each call builds new wrappers.
 */
using System;
using System.Collections.Generic;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Reads a native ad unit. Every getter queries native code, and the pointer is never released.
    /// </summary>
    public class AdUnitClient : IAdUnitClient
    {
        private IntPtr mAdUnit;

        public AdUnitClient(IntPtr adUnit)
        {
            this.mAdUnit = adUnit;
        }

        public string GetName()
        {
            return Externs.TXADGetAdUnitName(mAdUnit);
        }

        public string GetId()
        {
            return Externs.TXADGetAdUnitId(mAdUnit);
        }

        public AdType GetAdType()
        {
            // The cast keeps whatever int native code returns, so a value that matches no AdType
            // member still becomes an AdType.
            return (AdType)Externs.TXADGetAdUnitAdType(mAdUnit);
        }

        public LoadMode GetLoadMode()
        {
            return new LoadMode(new LoadModeClient(Externs.TXADGetAdUnitLoadMode(mAdUnit)));
        }

        public BannerAdSize GetBannerAdSize()
        {
            return (BannerAdSize)Externs.TXADGetAdUnitBannerAdSize(mAdUnit);
        }

        public int GetBannerRefreshInterval()
        {
            return Externs.TXADGetAdUnitBannerRefreshInterval(mAdUnit);
        }

        public RewardItem GetRewardItem()
        {
            return new RewardItem(new RewardItemClient(Externs.TXADGetAdUnitRewardItem(mAdUnit)));
        }

        public Segment GetSegment()
        {
            return new Segment(new SegmentClient(Externs.TXADGetAdUnitSegment(mAdUnit)));
        }

        public List<LineItem> GetLineItems()
        {
            var lineItems = new List<LineItem>();
            IntPtr lineItemArray = Externs.TXADGetAdUnitLineItemArray(mAdUnit);
            // The count is read from the array pointer, then indexes 0 to count − 1 are fetched
            // and wrapped in that order; a count of zero or less gives an empty list.
            int count = Externs.TXADGetAdUnitLineItemArrayCount(lineItemArray);
            for (int i = 0; i < count; i++)
            {
                lineItems.Add(new LineItem(new LineItemClient(Externs.TXADGetAdUnitLineItem(lineItemArray, i))));
            }
            return lineItems;
        }
    }
}
