/*
 * Exposes one native line item to managed code by holding its pointer and handing it to a matching
 * Externs function in each getter. Numeric codes are cast to AdType and Network. Server extras
 * arrive as a JSON string and are parsed into a dictionary. Nested objects are wrapped in new
 * AdUnit and SecondaryLineItem wrappers on every call.
 */
using System;
using System.Collections.Generic;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class LineItemClient : ILineItemClient
    {
        /// <summary>
        /// Native handle given by the caller. Nothing in this class releases it, and each getter
        /// passes it unchanged.
        /// </summary>
        private IntPtr mLineItem;

        public LineItemClient(IntPtr lineItem)
        {
            this.mLineItem = lineItem;
        }

        public string GetMediationVersion()
        {
            return Externs.TXADGetLineItemMediationVersion(mLineItem);
        }

        public string GetName()
        {
            return Externs.TXADGetLineItemName(mLineItem);
        }

        public AdType GetAdType()
        {
            // The int is cast without a range check, so a code with no matching AdType member
            // still yields an AdType value.
            return (AdType)Externs.TXADGetLineItemAdType(mLineItem);
        }

        public Network GetNetwork()
        {
            return (Network)Externs.TXADGetLineItemNetwork(mLineItem);
        }

        public int GetPriority()
        {
            return Externs.TXADGetLineItemPriority(mLineItem);
        }

        public float GetEcpm()
        {
            return Externs.TXADGetLineItemEcpm(mLineItem);
        }

        public int GetRequestTimeOut()
        {
            return Externs.TXADGetLineItemRequestTimeOut(mLineItem);
        }

        public bool IsHeaderBidding()
        {
            return Externs.TXADGetLineItemIsHeaderBidding(mLineItem);
        }

        public int GetHeaderBiddingTimeOut()
        {
            return Externs.TXADGetLineItemHeaderBiddingTimeOut(mLineItem);
        }

        public Dictionary<string, string> GetServerExtras()
        {
            var extras = new Dictionary<string, string>();
            // The explicit cast to JSONObject throws InvalidCastException when the parsed text is
            // some other kind of JSON node. For example, {"k":"v"} becomes a dictionary mapping k
            // to v.
            var json = (JSONObject)JSONNode.Parse(Externs.TXADGetLineItemServerExtras(mLineItem));
            foreach (KeyValuePair<string, JSONNode> item in json) {
                // Each value passes through JSONNode's explicit string conversion before it is
                // stored under its key.
                extras.Add(item.Key, (string)item.Value);
            }
            return extras;
        }

        public string GetNetworkAdUnitId()
        {
            return Externs.TXADGetLineItemNetworkAdUnitId(mLineItem);
        }

        public AdUnit GetAdUnit()
        {
            // Builds a new AdUnitClient and AdUnit around the returned pointer on every call, so
            // two calls give two distinct wrappers.
            return new AdUnit(new AdUnitClient(Externs.TXADGetLineItemAdUnit(mLineItem)));
        }

        public SecondaryLineItem GetSecondaryLineItem()
        {
            return new SecondaryLineItem(new SecondaryLineItemClient(Externs.TXADGetLineItemSecondaryLineItem(mLineItem)));
        }
        
        public string GetTId()
        {
            return Externs.TXADGetLineItemTId(mLineItem);
        }
    }
}
