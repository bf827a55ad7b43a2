/*
 * Drives one native mixed view ad placed on screen and relays its native callbacks as C# events. A
 * GCHandle to this instance is the context passed to native creation and returned in each static
 * callback, which resolves it and raises the event. Position, size, layout, config and filter
 * setters forward straight to the native ad pointer, and Show, Hide and IsReady act on it as well.
 * Destroy tears down and releases the native ad, and Dispose also frees the handle.
 */
using System;
using System.Runtime.InteropServices;

using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class MixViewClient : IMixViewClient, IDisposable
    {
        /// <summary>
        /// Native ad object. It is reassigned only through MixViewAdPtr so the previous value is
        /// released.
        /// </summary>
        private IntPtr mMixViewAdPtr;
        /// <summary>
        /// GCHandle to this instance, stored as an IntPtr. Native code returns it to every
        /// callback, and it keeps the instance reachable until it is freed.
        /// </summary>
        private IntPtr mMixViewClientPtr;
        /// <summary>
        /// Filter read by LineItemFilterCallback. Only non-null values are stored.
        /// </summary>
        private LineItemFilter mLineItemFilter;

        private IntPtr MixViewAdPtr
        {
            get
            {
                return mMixViewAdPtr;
            }
            set
            {
                // Releasing before replacing means Destroy's reset to IntPtr.Zero also releases
                // the destroyed native object.
                Externs.TXADRelease(mMixViewAdPtr);
                mMixViewAdPtr = value;
            }
        }

        public MixViewClient(string adUnitId)
        {
            // The handle must exist before creation because it is the native ad's callback
            // context.
            mMixViewClientPtr = (IntPtr)GCHandle.Alloc(this);
            MixViewAdPtr = Externs.TXADCreateMixViewAd(mMixViewClientPtr, adUnitId);
            // Five callbacks are registered here: receive, fail, present, dismiss and leave
            // application. The filter callback is registered separately, in SetLineItemFilter.
            Externs.TXADSetMixViewAdCallbacks(
                MixViewAdPtr,
                MixViewAdDidReceiveAdCallback,
                MixViewAdDidFailToReceiveAdWithErrorCallback,
                MixViewAdWillPresentScreenCallback,
                MixViewAdDidDismissScreenCallback,
                MixViewAdWillLeaveApplicationCallback);
        }

        /// <summary>
        /// Raised from the static callbacks below. Any event with no subscriber is skipped.
        /// </summary>
        public event EventHandler<AdEventArgs> OnAdLoaded;
        public event EventHandler<AdEventArgs> OnAdShown;
        public event EventHandler<AdEventArgs> OnAdClicked;
        public event EventHandler<AdEventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void SetPosition(AdPosition position)
        {
            // AdPosition is passed as its int value.
            Externs.TXADSetMixViewAdPosition(MixViewAdPtr, (int)position);
        }

        public void SetPosition(int x, int y)
        {
            Externs.TXADSetMixViewAdPositionWithPos(MixViewAdPtr, x, y);
        }

        public void SetPositionRelative(AdPosition position, int offsetX, int offsetY)
        {
            // Sends both the preset position and the two offsets in one native call.
            Externs.TXADSetMixViewAdPositionRelative(MixViewAdPtr, (int)position, offsetX, offsetY);
        }

        public void SetBannerAdSize(BannerAdSize adSize)
        {
            Externs.TXADSetMixViewAdBannerAdSize(MixViewAdPtr, (int)adSize);
        }

        public void SetExpressAdSize(float width, float height)
        {
            Externs.TXADSetMixViewAdExpressAdSize(MixViewAdPtr, width, height);
        }

        public void SetMuted(bool muted)
        {
            Externs.TXADSetMixViewAdMuted(MixViewAdPtr, muted);
        }

        public void SetNativeAdLayout(NativeAdLayout layout)
        {
            // A null layout is ignored, and nothing is sent to native code.
            if (layout != null) {
                var unityNativeAdLayout = Utils.ToUnityNativeAdLayout(layout);
                Externs.TXADSetMixViewAdLayout(MixViewAdPtr, unityNativeAdLayout);
            }
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs)
        {
            Externs.TXADSetMixViewAdNetworkConfigs(MixViewAdPtr, Utils.ToNetworkConfigs(networkConfigs));
        }

        public void SetLineItemFilter(LineItemFilter filter)
        {
            // A null filter leaves any earlier filter in place. The field is set before the
            // callback is registered, so the callback always finds a filter.
            if (filter != null) {
                mLineItemFilter = filter;
                Externs.TXADSetMixViewAdLineItemFilterCallback(MixViewAdPtr, LineItemFilterCallback);
            }
        }

        public void SetWidth(int widthPx)
        {
        }

        public void SetHeight(int heightPx)
        {
        }

        public void SetAndroidWidth(float widthDp)
        {
        }

        public void SetAndroidHeight(float heightDp)
        {
        }

        public void LoadAd()
        {
            Externs.TXADLoadMixViewAd(MixViewAdPtr);
        }

        public bool IsReady()
        {
            return Externs.TXADIsMixViewAdReady(MixViewAdPtr);
        }

        public LineItem GetReadyLineItem()
        {
            // Every call wraps the native ready line item pointer in a new LineItemClient and
            // LineItem.
            return new LineItem(new LineItemClient(Externs.TXADGetMixViewAdReadyLineItem(MixViewAdPtr)));
        }

        public void Show()
        {
            Externs.TXADShowMixView(MixViewAdPtr);
        }

        public void Show(string sceneId)
        {
            // Same as Show(), with the scene id passed through to native code.
            Externs.TXADShowMixViewWithSceneId(MixViewAdPtr, sceneId);
        }

        public void Hide()
        {
            // Unlike Destroy, Hide leaves the native ad pointer held and unreleased.
            Externs.TXADHideMixViewAd(MixViewAdPtr);
        }

        public void Destroy()
        {
            // The native destroy runs first. Resetting the property then releases the pointer and
            // leaves IntPtr.Zero for any later call.
            Externs.TXADDestroyMixViewAd(MixViewAdPtr);
            MixViewAdPtr = IntPtr.Zero;
        }

        /// <summary>
        /// After the GCHandle is freed, callbacks can no longer find this instance. The
        /// finalizer runs only if Dispose was never called.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            // The zero check and reset let a second Dispose skip freeing the handle again.
            if (mMixViewClientPtr != IntPtr.Zero)
            {
                ((GCHandle)mMixViewClientPtr).Free();
                mMixViewClientPtr = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        ~MixViewClient()
        {
            Dispose();
        }

        #region ObjC callback

        [AOT.MonoPInvokeCallback(typeof(TXADMixViewAdDidReceiveAdCallback))]
        private static void MixViewAdDidReceiveAdCallback(IntPtr mixViewClient, IntPtr lineItem)
        {
            // Turns the context pointer back into the instance; each callback below starts the
            // same way.
            var mixViewAd = IntPtrToMixViewClient(mixViewClient);
            if (mixViewAd.OnAdLoaded != null) {
                mixViewAd.OnAdLoaded(mixViewAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixViewAdDidFailToReceiveAdWithErrorCallback))]
        private static void MixViewAdDidFailToReceiveAdWithErrorCallback(IntPtr mixViewClient, int errorCode, string errorMessage)
        {
            var mixViewAd = IntPtrToMixViewClient(mixViewClient);
            if (mixViewAd.OnAdFailedToLoad != null) {
                mixViewAd.OnAdFailedToLoad(mixViewAd, Utils.GenerateAdFailedToLoadEventArgs(errorCode, errorMessage));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixViewAdWillPresentScreenCallback))]
        private static void MixViewAdWillPresentScreenCallback(IntPtr mixViewClient, IntPtr lineItem)
        {
            var mixViewAd = IntPtrToMixViewClient(mixViewClient);
            // The native will-present notice becomes OnAdShown.
            if (mixViewAd.OnAdShown != null) {
                mixViewAd.OnAdShown(mixViewAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixViewAdDidDismissScreenCallback))]
        private static void MixViewAdDidDismissScreenCallback(IntPtr mixViewClient, IntPtr lineItem)
        {
            var mixViewAd = IntPtrToMixViewClient(mixViewClient);
            // Dismissal becomes OnAdClosed.
            if (mixViewAd.OnAdClosed != null) {
                mixViewAd.OnAdClosed(mixViewAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixViewAdWillLeaveApplicationCallback))]
        private static void MixViewAdWillLeaveApplicationCallback(IntPtr mixViewClient, IntPtr lineItem)
        {
            var mixViewAd = IntPtrToMixViewClient(mixViewClient);
            // Leaving the application is reported as a click, through OnAdClicked.
            if (mixViewAd.OnAdClicked != null) {
                mixViewAd.OnAdClicked(mixViewAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADAdLineItemFilterCallback))]
        private static bool LineItemFilterCallback(IntPtr mixViewClient, IntPtr lineItem)
        {
            var mixViewAd = IntPtrToMixViewClient(mixViewClient);
            // The filter's Accept result goes back to native code, with a new LineItem wrapper
            // built for each check.
            return mixViewAd.mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        /// <summary>
        /// These signatures must match what native code calls. The first parameter is always the
        /// GCHandle IntPtr from the constructor.
        /// </summary>
        internal delegate void TXADMixViewAdDidReceiveAdCallback(IntPtr mixViewAdClient, IntPtr lineItem);
        internal delegate void TXADMixViewAdDidFailToReceiveAdWithErrorCallback(IntPtr mixViewAdClient, int errorCode, string errorMessage);
        internal delegate void TXADMixViewAdWillPresentScreenCallback(IntPtr mixViewAdClient, IntPtr lineItem);
        internal delegate void TXADMixViewAdDidDismissScreenCallback(IntPtr mixViewAdClient, IntPtr lineItem);
        internal delegate void TXADMixViewAdWillLeaveApplicationCallback(IntPtr mixViewAdClient, IntPtr lineItem);
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr mixViewAdClient, IntPtr lineItem);
        #endregion

        private static MixViewClient IntPtrToMixViewClient(IntPtr mixViewClient)
        {
            // Casting back to GCHandle recovers the handle, and the `as` yields null if its target
            // is not a MixViewClient.
            return ((GCHandle)mixViewClient).Target as MixViewClient;
        }
    }
}
