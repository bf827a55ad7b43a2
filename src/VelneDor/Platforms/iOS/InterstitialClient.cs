/*
 * Wraps one native interstitial ad behind IInterstitialClient and turns native callbacks into .NET
 * events. The constructor allocates a GCHandle to itself, creates the native ad with that handle,
 * then registers seven static callbacks. Native code passes the handle back to each callback,
 * which recovers the instance and raises the matching event with arguments built by Utils. The
 * configuration, load, readiness, show and destroy calls all forward to Externs with the stored ad
 * pointer. Dispose destroys the native ad and frees the handle.
 */
using System;
using System.Runtime.InteropServices;
using VelneDor.Api;
using VelneDor.Common;

using AOT;

namespace VelneDor.Platforms.iOS
{
    public class InterstitialClient: IInterstitialClient, IDisposable
    {

        /// <summary>
        /// Raw native ad handle. Code writes it through InterstitialAdPtr so that every replacement
        /// passes through the release in the setter.
        /// </summary>
        private IntPtr mInterstitialAdPtr;
        private IntPtr InterstitialAdPtr
        {
            get
            {
                return mInterstitialAdPtr;
            }
            set
            {
                // Releases the stored handle before it is overwritten. On the constructor's first
                // assignment, the released value is the field's default IntPtr.Zero.
                Externs.TXADRelease(mInterstitialAdPtr);
                mInterstitialAdPtr = value;
            }
        }

        /// <summary>
        /// GCHandle to this instance stored as an IntPtr. It is given to native code at creation
        /// and comes back as the first argument of every callback. A normal handle keeps the
        /// instance reachable until Dispose frees it.
        /// </summary>
        private IntPtr mInterstitialClientPtr;

        /// <summary>
        /// Set only by SetLineItemFilter, and only with a non-null filter. LineItemFilterCallback
        /// reads it.
        /// </summary>
        private LineItemFilter mLineItemFilter;

        #region [ ========================= InterstitialClientFFI ======================== ]

        /// <summary>
        /// These delegate types fix the signatures native code calls into. Each takes the client
        /// handle first, and TXADSetInterstitialAdCallbacks binds them by position.
        /// </summary>
        internal delegate void TXADInterstitialDidReceiveAdCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        );

        internal delegate void TXADInterstitialDidFailToReceiveAdWithErrorCallback(
            IntPtr interstitialClient,
            int errorCode,
            string errorMessage
        );
        
        internal delegate void TXADInterstitialWillPresentScreenCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        );

        internal delegate void TXADInterstitialWillLeaveApplicationCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        );

        internal delegate void TXADInterstitialVideoStartCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        );

        internal delegate void TXADInterstitialVideoCompleteCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        );

        internal delegate void TXADInterstitialDidDismissScreenCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        );

        /// <summary>
        /// The Boolean return value goes back to native code as a four-byte integer that accepts or
        /// rejects the line item.
        /// </summary>
        internal delegate Boolean TXADAdLineItemFilterCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        );

        #endregion

        #region [ ========================= Interface ======================== ]

        public InterstitialClient(string adUnitId)
        {
            // The handle has to exist before TXADCreateInterstitialAd so native code can keep it
            // and return it with every later callback.
            mInterstitialClientPtr = (IntPtr)GCHandle.Alloc(this);

            InterstitialAdPtr = 
            Externs.TXADCreateInterstitialAd(
                mInterstitialClientPtr,
                adUnitId
            );

            // The method groups become delegates over static methods, which AOT-compiled iOS
            // builds require for native-to-managed calls. Registering them here puts them in place
            // before any caller can reach LoadAd.
            Externs.TXADSetInterstitialAdCallbacks(
                InterstitialAdPtr,
                InterstitialDidReceiveAdCallback,
                InterstitialDidFailToReceiveAdWithErrorCallback,
                InterstitialWillPresentScreenCallback,
                InterstitialWillLeaveApplicationCallback,
                InterstitialVideoStartCallback,
                InterstitialVideoCompleteCallback,
                InterstitialDidDismissScreenCallback
            );
        }

        public event EventHandler<AdEventArgs> OnAdLoaded;

        /// <summary>
        /// OnAdShown is raised from the will-present callback and OnAdClicked from the
        /// will-leave-application callback.
        /// </summary>
        public event EventHandler<AdEventArgs> OnAdShown;

        public event EventHandler<AdEventArgs> OnAdClicked;

        public event EventHandler<AdEventArgs> OnAdClosed;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<AdEventArgs> OnVideoStarted;

        public event EventHandler<AdEventArgs> OnVideoCompleted;

        public void SetExpressAdSize(float width, float height)
        {
            Externs.TXADSetInterstitialAdExpressAdSize(
                InterstitialAdPtr,
                width,
                height
            );
        }

        public void SetMuted(bool muted)
        {
            Externs.TXADSetInterstitialAdMuted(
                InterstitialAdPtr,
                muted
            );
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs)
        {
            Externs.TXADSetInterstitialAdNetworkConfigs(
                InterstitialAdPtr,
                Utils.ToNetworkConfigs (networkConfigs)
            );
        }

        /// <summary>
        /// A null filter is ignored, which leaves any earlier filter and its native registration in
        /// place. The field is assigned before the callback is registered.
        /// </summary>
        public void SetLineItemFilter(LineItemFilter filter)
        {
            if (filter != null)
            {
                mLineItemFilter = filter;

                Externs.TXADSetInterstitialLineItemFilterCallback(
                    InterstitialAdPtr,
                    LineItemFilterCallback
                );
            }
        }

        public void LoadAd()
        {
            Externs.TXADLoadInterstitialAd(InterstitialAdPtr);
        }

        public Boolean IsReady()
        {
            return
            Externs.TXADIsInterstitialAdReady(
                InterstitialAdPtr
            );
        }

        public LineItem GetReadyLineItem()
        {
            // Each call wraps the returned handle in a new LineItem, so repeated calls produce
            // distinct wrapper objects.
            IntPtr lineItemNative = 
            Externs.TXADGetInterstitialAdReadyLineItem(
                InterstitialAdPtr
            );

            return new LineItem(new LineItemClient(lineItemNative));
        }

        public void Show()
        {
            Externs.TXADShowInterstitialAd(InterstitialAdPtr);
        }

        public void Show(string sceneId)
        {
            Externs.TXADShowInterstitialAdWithSceneId(
                InterstitialAdPtr,
                sceneId
            );
        }

        public void Destroy()
        {
            Externs.TXADDestroyInterstitialAd(
                InterstitialAdPtr
            );

            // Assigning IntPtr.Zero runs the setter, which releases the handle just destroyed.
            // Later forwarding calls then pass IntPtr.Zero.
            InterstitialAdPtr = IntPtr.Zero;
        }
        #endregion

        #region [ ========================= Methods ======================== ]

        public void Dispose()
        {
            // Destroy runs on every Dispose. On a repeated Dispose it forwards IntPtr.Zero to
            // native code.
            Destroy();
            // The zero check limits freeing the GCHandle to once, however many times Dispose is
            // called.
            if (mInterstitialClientPtr != IntPtr.Zero)
            {
                ((GCHandle)mInterstitialClientPtr).Free();
                mInterstitialClientPtr = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer runs only if Dispose was never called.
        /// </summary>
        ~InterstitialClient()
        {
            Dispose();
        }

        #endregion

        #region [ ========================= Callback ======================== ]

        /// <summary>
        /// Static, with MonoPInvokeCallback, because AOT code cannot hand instance delegates to
        /// native code. The instance is recovered from the handle argument instead.
        /// </summary>
        [MonoPInvokeCallback (typeof (TXADInterstitialDidReceiveAdCallback))]
        private static void InterstitialDidReceiveAdCallback (
            IntPtr interstitialClient,
            IntPtr lineItem
        )
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);

            if (client.OnAdLoaded != null)
            {
                client.OnAdLoaded(
                    client,
                    Utils.GenerateAdEventArgs(lineItem)
                );
            }
        }

        [MonoPInvokeCallback (typeof (TXADInterstitialDidFailToReceiveAdWithErrorCallback))]
        private static void InterstitialDidFailToReceiveAdWithErrorCallback (
            IntPtr interstitialClient,
            int errorCode,
            string errorMessage
        )
        {
            // The error code and message arrive directly from native code, with no line item, and
            // Utils packs them into the failure event arguments.
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);

            if (client.OnAdFailedToLoad != null)
            {
                client.OnAdFailedToLoad(
                    client,
                    Utils.GenerateAdFailedToLoadEventArgs(
                        errorCode,
                        errorMessage
                    )
                );
            }
        }

        [MonoPInvokeCallback (typeof (TXADInterstitialWillPresentScreenCallback))]
        private static void InterstitialWillPresentScreenCallback (
            IntPtr interstitialClient,
            IntPtr lineItem
        )
        {
            // A will-present notification is reported to subscribers as OnAdShown.
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);

            if (client.OnAdShown != null)
            {
                client.OnAdShown(
                    client,
                    Utils.GenerateAdEventArgs(lineItem)
                );
            }
        }

        [MonoPInvokeCallback (typeof (TXADInterstitialWillLeaveApplicationCallback))]
        private static void InterstitialWillLeaveApplicationCallback (
            IntPtr interstitialClient,
            IntPtr lineItem
        )
        {
            // A will-leave-application notification is reported as OnAdClicked.
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);

            if (client.OnAdClicked != null)
            {
                client.OnAdClicked(
                    client,
                    Utils.GenerateAdEventArgs(lineItem)
                );
            }
        }

        [MonoPInvokeCallback (typeof (TXADInterstitialVideoStartCallback))]
        private static void InterstitialVideoStartCallback (
            IntPtr interstitialClient,
            IntPtr lineItem
        )
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);

            if (client.OnVideoStarted != null)
            {
                client.OnVideoStarted(
                    client,
                    Utils.GenerateAdEventArgs(lineItem)
                );
            }
        }

        [MonoPInvokeCallback (typeof (TXADInterstitialVideoCompleteCallback))]
        private static void InterstitialVideoCompleteCallback (
            IntPtr interstitialClient,
            IntPtr lineItem
        )
        {
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);

            if (client.OnVideoCompleted != null)
            {
                client.OnVideoCompleted(
                    client,
                    Utils.GenerateAdEventArgs(lineItem)
                );
            }
        }

        [MonoPInvokeCallback (typeof (TXADInterstitialDidDismissScreenCallback))]
        private static void InterstitialDidDismissScreenCallback (
            IntPtr interstitialClient,
            IntPtr lineItem
        )
        {
            // A did-dismiss notification is reported as OnAdClosed.
            InterstitialClient client = IntPtrToInterstitialClient(interstitialClient);

            if (client.OnAdClosed != null)
            {
                client.OnAdClosed(
                    client,
                    Utils.GenerateAdEventArgs(lineItem)
                );
            }
        }

        [MonoPInvokeCallback (typeof (TXADAdLineItemFilterCallback))]
        private static Boolean LineItemFilterCallback(
            IntPtr interstitialClient,
            IntPtr lineItem
        )
        {
            // Wraps the native line item in a new LineItem and returns the filter's Accept result
            // to native code as the keep or skip decision.
            return IntPtrToInterstitialClient(interstitialClient).mLineItemFilter.Accept(
                new LineItem(new LineItemClient(lineItem))
            );
        }

        private static InterstitialClient IntPtrToInterstitialClient(IntPtr interstitialClient)
        {
            // Converting the IntPtr back to a GCHandle and reading Target recovers the instance.
            // The as cast yields null if the target is not an InterstitialClient.
            return ((GCHandle)interstitialClient).Target as InterstitialClient;
        }
        #endregion
    }
}
