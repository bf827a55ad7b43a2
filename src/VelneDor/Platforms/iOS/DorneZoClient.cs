/*
 * Applies SDK-wide settings on iOS through one shared object. Each setter passes its argument to
 * the matching Externs function. Enums are cast to int first, and config and segment objects are
 * converted through Utils first. For line item filtering, the filter is stored in an instance
 * field and a static callback is registered with Externs. When the native side calls back with a
 * line item pointer, the callback finds the singleton, wraps the pointer in a LineItem and returns
 * the stored filter's Accept result.
 */
using AOT;
using System;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    public class DorneZoClient : IDorneZoClient
    {
        /// <summary>
        /// Created eagerly, and the private constructor allows no other instance. The static filter
        /// callback relies on this to find mLineItemFilter through Instance.
        /// </summary>
        private static DorneZoClient sInstance = new DorneZoClient();

        public static DorneZoClient Instance
        {
            get { return sInstance; }
        }

        private DorneZoClient()
        {
        }

        public void Init(string appId)
        {
            Externs.TXADInit(appId);
        }

        public void SetGdprConsent(bool consent)
        {
            Externs.TXADSetGdprConsent(consent);
        }

        public void SetLogEnable(bool enable)
        {
            Externs.TXADSetLogEnable(enable);
        }

        public void SetTestMode(bool testMode)
        {
            Externs.TXADSetTestMode(testMode);
        }

        public void SetTestServer(string testServer)
        {
            Externs.TXADSetTestServer(testServer);
        }

        public void SetNetworkDebugMode(bool debugMode)
        {
            Externs.TXADSetGlobalNetworkDebugMode(debugMode);
        }

        public void SetNetworkDebugMode(Network network, bool debugMode)
        {
            // The enum crosses to Externs as its underlying int, so the Network numbering is what
            // the native call receives.
            Externs.TXADSetNetworkDebugMode((int)network, debugMode);
        }

        public void SetNetworkTestMode(bool testMode)
        {
            Externs.TXADSetGlobalNetworkTestMode(testMode);
        }

        public void SetNetworkTestMode(Network network, bool testMode)
        {
            Externs.TXADSetNetworkTestMode((int)network, testMode);
        }

        public void SetiOSAppPauseOnBackground(bool pause)
        {
            Externs.TXADSetiOSAppPauseOnBackground(pause);
        }

        public void SetGlobalNetworkConfigs(NetworkConfigs networkConfigs)
        {
            Externs.TXADSetGlobalNetworkConfigs(Utils.ToNetworkConfigs(networkConfigs));
        }

        public void SetSegment(Segment segment)
        {
            Externs.TXADSetSegment(Utils.ToSegment(segment));
        }

        public void SetDownloadConfirmNetwork(DownloadNetwork network)
        {
        }

        LineItemFilter mLineItemFilter = null;

        public void SetLineItemFilter(LineItemFilter filter)
        {
            // A null filter is ignored: any filter stored earlier stays stored and its callback
            // stays registered.
            if (filter != null)
            {
                // Stored before the callback is registered, so LineItemFilterCallback finds a
                // filter whenever it can be called.
                mLineItemFilter = filter;
                Externs.TXADSetLineItemFilterCallback(LineItemFilterCallback);
            }
        }

        public string GetUid()
        {
            return Externs.TXADGetUid();
        }

        /// <summary>
        /// Static because the native side is handed a plain function pointer, not a closure. The
        /// attribute lets the AOT runtime marshal it, and instance state is reached through
        /// Instance.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADLineItemFilterCallback))]
        static bool LineItemFilterCallback(IntPtr lineItem)
        {
            return DorneZoClient.Instance.mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        internal delegate Boolean TXADLineItemFilterCallback(IntPtr lineItem);
    }
}
