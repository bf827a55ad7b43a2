using System;
using AOT;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Reads fields of a native secondary line item through a pointer that this class does not
    /// release.
    /// </summary>
    public class SecondaryLineItemClient : ISecondaryLineItemClient
    {
        private IntPtr mSecondaryLineItemClient;

        public SecondaryLineItemClient(IntPtr secondaryLineItem)
        {
            mSecondaryLineItemClient = secondaryLineItem;
        }

        public Network GetNetwork()
        {
            // The native integer is cast straight to Network, so the native codes must match the
            // enum values.
            return (Network)Externs.TXADGetSecondaryLineItemNetwork(mSecondaryLineItemClient);
        }

        public float GetEcpm()
        {
            return Externs.TXADGetSecondaryLineItemEcpm(mSecondaryLineItemClient);
        }

        public string GetAdUnitId()
        {
            return Externs.TXADGetSecondaryLineItemAdUnitId(mSecondaryLineItemClient);
        }
    }
}
