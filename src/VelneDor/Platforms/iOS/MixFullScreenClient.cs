/*
 * Drives one native mixed full-screen ad from managed code and turns its native callbacks into C#
 * events. The constructor allocates a GCHandle to itself and passes it as an IntPtr when creating
 * the native ad, then registers static callbacks. Native code hands that same IntPtr back, and
 * each callback turns it into the instance and raises the matching event. Setters, LoadAd, IsReady
 * and Show forward straight to the native ad pointer. Destroy tears down and releases the native
 * ad, and Dispose also frees the handle.
 */
using System;
using System.Runtime.InteropServices;

using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class MixFullScreenClient : IMixFullScreenClient, IDisposable
    {
        /// <summary>
        /// Native ad object. It is written only through MixFullScreenAdPtr, so the old value is
        /// released on every reassignment.
        /// </summary>
        private IntPtr mMixFullScreenAdPtr;
        /// <summary>
        /// GCHandle to this instance, stored as an IntPtr. It is the context native code passes
        /// back to every callback, and while allocated it keeps the instance from being collected.
        /// </summary>
        private IntPtr mMixFullScreenClientPtr;
        /// <summary>
        /// Filter read by LineItemFilterCallback. Only a non-null value is ever stored here.
        /// </summary>
        private LineItemFilter mLineItemFilter;

        private IntPtr MixFullScreenAdPtr
        {
            get
            {
                return mMixFullScreenAdPtr;
            }
            // The previous pointer goes to TXADRelease before the new one is stored. Every
            // assignment, including Destroy's reset to IntPtr.Zero, therefore hands the old native
            // object back.
            set
            {
                Externs.TXADRelease(mMixFullScreenAdPtr);
                mMixFullScreenAdPtr = value;
            }
        }

        public MixFullScreenClient(string adUnitId)
        {
            // The handle has to exist first because the native ad is created with it as its
            // callback context.
            mMixFullScreenClientPtr = (IntPtr)GCHandle.Alloc(this);
            MixFullScreenAdPtr = Externs.TXADCreateMixFullScreenAd(mMixFullScreenClientPtr, adUnitId);
            // Registration follows creation directly. Each callback is a static method marshalled
            // to native code, and its MonoPInvokeCallback attribute marks it for ahead-of-time
            // compilation.
            Externs.TXADSetMixFullScreenAdCallbacks(
                MixFullScreenAdPtr,
                MixFullScreenDidReceiveAdCallback,
                MixFullScreenDidFailToReceiveAdWithErrorCallback,
                MixFullScreenWillPresentScreenCallback,
                MixFullScreenDidDismissScreenCallback,
                MixFullScreenWillLeaveApplicationCallback,
                MixFullScreenVideoDidStartCallback,
                MixFullScreenVideoDidCompleteCallback,
                MixFullScreenDidRewardCallback,
                MixFullScreenDidFailedToRewardCallback);
        }

        /// <summary>
        /// These are raised from the static callbacks below. When an event has no subscriber, its
        /// callback does nothing.
        /// </summary>
        public event EventHandler<AdEventArgs> OnAdLoaded;
        public event EventHandler<AdEventArgs> OnAdShown;
        public event EventHandler<AdEventArgs> OnAdClicked;
        public event EventHandler<AdEventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<AdEventArgs> OnVideoStarted;
        public event EventHandler<AdEventArgs> OnVideoCompleted;
        public event EventHandler<RewardedEventArgs> OnRewarded;
        public event EventHandler<AdEventArgs> OnRewardFailed;
        
        public void SetBannerAdSize(BannerAdSize adSize)
        {
            // The enum is passed as its int value.
            Externs.TXADSetMixFullScreenAdBannerAdSize(MixFullScreenAdPtr, (int)adSize);
        }

        public void SetNativeAdLayout(NativeAdLayout layout)
        {
            // A null layout is ignored, and nothing is sent to native code.
            if (layout != null) {
                var unityNativeAdLayout = Utils.ToUnityNativeAdLayout(layout);
                Externs.TXADSetMixFullScreenAdLayout(MixFullScreenAdPtr, unityNativeAdLayout);
            }
        }

        public void SetExpressAdSize(float width, float height)
        {
            Externs.TXADSetMixFullScreenAdExpressAdSize(MixFullScreenAdPtr, width, height);
        }

        public void SetMuted(bool muted)
        {
            Externs.TXADSetMixFullScreenAdMuted(MixFullScreenAdPtr, muted);
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs)
        {
            // Unlike the layout and filter setters, this does no null check before the conversion.
            Externs.TXADSetMixFullScreenAdNetworkConfigs(MixFullScreenAdPtr, Utils.ToNetworkConfigs(networkConfigs));
        }

        public void SetLineItemFilter(LineItemFilter filter)
        {
            // A null filter is ignored, so any filter set earlier stays in use. The filter is
            // stored before the callback is registered, so the callback finds it whenever native
            // code calls it.
            if (filter != null) {
                mLineItemFilter = filter;
                Externs.TXADSetMixFullScreenAdLineItemFilterCallback(MixFullScreenAdPtr, LineItemFilterCallback);
            }
        }

        public void SetBackPressEnable(bool enable)
        {
        }

        public void LoadAd()
        {
            Externs.TXADLoadMixFullScreenAd(MixFullScreenAdPtr);
        }

        public bool IsReady()
        {
            return Externs.TXADIsMixFullScreenAdReady(MixFullScreenAdPtr);
        }

        public LineItem GetReadyLineItem()
        {
            // Wraps the native ready line item pointer in a new LineItemClient and LineItem on
            // every call.
            return new LineItem(new LineItemClient(Externs.TXADGetMixFullScreenAdReadyLineItem(MixFullScreenAdPtr)));
        }

        public void Show()
        {
            Externs.TXADShowMixFullScreenAd(MixFullScreenAdPtr);
        }

        public void Show(string sceneId)
        {
            // Same as Show(), but the scene id is passed through to native code.
            Externs.TXADShowMixFullScreenAdWithSceneId(MixFullScreenAdPtr, sceneId);
        }

        public void Destroy()
        {
            // The native destroy runs on the current pointer first. Resetting the property then
            // releases that pointer and leaves IntPtr.Zero, which any later forwarding call will
            // pass on.
            Externs.TXADDestroyMixFullScreenAd(MixFullScreenAdPtr);
            MixFullScreenAdPtr = IntPtr.Zero;
        }

        /// <summary>
        /// It frees the GCHandle, so native callbacks must not arrive after this point. The
        /// finalizer runs only if Dispose was never called.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            // Together with the reset below, the zero check lets a repeated Dispose skip freeing
            // the handle a second time.
            if (mMixFullScreenClientPtr != IntPtr.Zero)
            {
                ((GCHandle)mMixFullScreenClientPtr).Free();
                mMixFullScreenClientPtr = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        ~MixFullScreenClient()
        {
            // Reusing Dispose means the finalizer also destroys the native ad and frees the
            // handle.
            Dispose();
        }

        #region ObjC callbacks

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidReceiveAdCallback))]
        private static void MixFullScreenDidReceiveAdCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            // Turns the context pointer back into the instance; every callback below opens the
            // same way.
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            // The null check avoids invoking an event that has no subscribers.
            if (mixFullScreenAd.OnAdLoaded != null) {
                mixFullScreenAd.OnAdLoaded(mixFullScreenAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidFailToReceiveAdWithErrorCallback))]
        private static void MixFullScreenDidFailToReceiveAdWithErrorCallback(IntPtr mixFullScreenClient, int errorCode, string errorMessage)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (mixFullScreenAd.OnAdFailedToLoad != null) {
                mixFullScreenAd.OnAdFailedToLoad(mixFullScreenAd, Utils.GenerateAdFailedToLoadEventArgs(errorCode, errorMessage));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdWillPresentScreenCallback))]
        private static void MixFullScreenWillPresentScreenCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            // The native will-present notice is reported as OnAdShown.
            if (mixFullScreenAd.OnAdShown != null) {
                mixFullScreenAd.OnAdShown(mixFullScreenAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidDismissScreenCallback))]
        private static void MixFullScreenDidDismissScreenCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            // Dismissal is reported as OnAdClosed.
            if (mixFullScreenAd.OnAdClosed != null) {
                mixFullScreenAd.OnAdClosed(mixFullScreenAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdWillLeaveApplicationCallback))]
        private static void MixFullScreenWillLeaveApplicationCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            // Leaving the application is reported as a click, through OnAdClicked.
            if (mixFullScreenAd.OnAdClicked != null) {
                mixFullScreenAd.OnAdClicked(mixFullScreenAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdVideoDidStartCallback))]
        private static void MixFullScreenVideoDidStartCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (mixFullScreenAd.OnVideoStarted != null) {
                mixFullScreenAd.OnVideoStarted(mixFullScreenAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdVideoDidCompleteCallback))]
        private static void MixFullScreenVideoDidCompleteCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (mixFullScreenAd.OnVideoCompleted != null) {
                mixFullScreenAd.OnVideoCompleted(mixFullScreenAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidRewardCallback))]
        private static void MixFullScreenDidRewardCallback(IntPtr mixFullScreenClient, IntPtr lineItem, string rewardType, int rewardAmount)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (mixFullScreenAd.OnRewarded != null) {
                // Rewards get their own args. The line item is wrapped directly, and the reward is
                // built from the passed type and amount through RewardItemClient's value
                // constructor, not from a native reward pointer.
                var args = new RewardedEventArgs() {
                    LineItem = new LineItem(new LineItemClient(lineItem)),
                    RewardItem = new RewardItem(new RewardItemClient(rewardType, rewardAmount))
                };
                mixFullScreenAd.OnRewarded(mixFullScreenAd, args);
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADMixFullScreenAdDidFailedToRewardCallback))]
        private static void MixFullScreenDidFailedToRewardCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            if (mixFullScreenAd.OnRewardFailed != null) {
                mixFullScreenAd.OnRewardFailed(mixFullScreenAd, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [AOT.MonoPInvokeCallback(typeof(TXADAdLineItemFilterCallback))]
        private static bool LineItemFilterCallback(IntPtr mixFullScreenClient, IntPtr lineItem)
        {
            var mixFullScreenAd = IntPtrToMixFullScreenClient(mixFullScreenClient);
            // Hands the filter's Accept result back to native code. A new LineItem wrapper is
            // built for each check.
            return mixFullScreenAd.mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        /// <summary>
        /// These delegate signatures must match, parameter for parameter, what native code calls.
        /// The first parameter is the GCHandle IntPtr created in the constructor.
        /// </summary>
        internal delegate void TXADMixFullScreenAdDidReceiveAdCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        internal delegate void TXADMixFullScreenAdDidFailToReceiveAdWithErrorCallback(IntPtr mixFullScreenClient, int errorCode, string errorMessage);
        internal delegate void TXADMixFullScreenAdWillPresentScreenCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        internal delegate void TXADMixFullScreenAdDidDismissScreenCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        internal delegate void TXADMixFullScreenAdWillLeaveApplicationCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        internal delegate void TXADMixFullScreenAdVideoDidStartCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        internal delegate void TXADMixFullScreenAdVideoDidCompleteCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        internal delegate void TXADMixFullScreenAdDidRewardCallback(IntPtr mixFullScreenClient, IntPtr lineItem, string rewardType, int rewardAmount);
        internal delegate void TXADMixFullScreenAdDidFailedToRewardCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr mixFullScreenClient, IntPtr lineItem);
        #endregion

        private static MixFullScreenClient IntPtrToMixFullScreenClient(IntPtr mixFullScreenClient)
        {
            // Casting the IntPtr back to GCHandle recovers the constructor's handle. The `as`
            // yields null if the handle's target is not a MixFullScreenClient.
            return ((GCHandle)mixFullScreenClient).Target as MixFullScreenClient;
        }
    }
}
