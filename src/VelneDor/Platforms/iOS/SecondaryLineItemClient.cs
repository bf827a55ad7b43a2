/*
 * Reads a secondary line item's network, eCPM and ad unit id by passing the stored pointer to
 * Externs on every call. Nothing is cached, and the pointer is never released here.
 */
using System;
using AOT;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    public class SecondaryLineItemClient : ISecondaryLineItemClient
    {
        private IntPtr mSecondaryLineItem;

        public SecondaryLineItemClient(IntPtr secondaryLineItem)
        {
            mSecondaryLineItem = secondaryLineItem;
        }

        public Network GetNetwork()
        {
            // The native int is cast straight to Network, so the enum numbering must line up with
            // the native values.
            return (Network)Externs.TXADGetSecondaryLineItemNetwork(mSecondaryLineItem);
        }

        public float GetEcpm()
        {
            return Externs.TXADGetSecondaryLineItemEcpm(mSecondaryLineItem);
        }

        public string GetAdUnitId()
        {
            return Externs.TXADGetSecondaryLineItemAdUnitId(mSecondaryLineItem);
        }
    }
}
