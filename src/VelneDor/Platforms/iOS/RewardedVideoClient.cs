/*
 * Wraps one native rewarded video ad for a placement and turns its native callbacks into C#
 * events. The constructor allocates a GCHandle to itself and passes it to the native ad as an
 * opaque client pointer. Every static callback gets that pointer back and resolves it to the
 * instance before raising the matching event. LoadAd, IsReady, Show and the getters forward the
 * stored ad pointer to Externs. Dispose destroys the native ad and frees the handle.
 */
using AOT;
using System;
using System.Runtime.InteropServices;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class RewardedVideoClient : IRewardedVideoClient, IDisposable
    {
        #region native callback signature

        /// <summary>
        /// Every native signature starts with the client pointer given to
        /// TXADCreateRewardedVideoAd, so a static handler can recover its instance.
        /// </summary>
        internal delegate void TXADRewardVideoDidReceiveAdCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        internal delegate void TXADRewardVideoDidOpenCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        internal delegate void TXADRewardVideoWillLeaveApplicationCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        internal delegate void TXADRewardVideoDidCloseCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        /// <summary>
        /// A load failure carries an error code and message instead of a line item pointer.
        /// </summary>
        internal delegate void TXADRewardVideoDidFailToReceiveAdWithErrorCallback(IntPtr rewardedVideoClient, int errorCode, string errorMessage);

        internal delegate void TXADRewardVideoDidStartCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        internal delegate void TXADRewardVideoDidCompleteCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        /// <summary>
        /// Reward data arrives as a type string and an amount, not as a native reward object.
        /// </summary>
        internal delegate void TXADRewardVideoDidRewardCallback(IntPtr rewardedVideoClient, IntPtr lineItem, string rewardType, int rewardAmount);

        internal delegate void TXADRewardVideoDidFailedToRewardCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        internal delegate bool TXADAdLineItemFilterCallback(IntPtr rewardedVideoClient, IntPtr lineItem);

        #endregion

        /// <summary>
        /// Native ad object. Assigning through RewardedVideoAdPtr hands the old value to
        /// TXADRelease first.
        /// </summary>
        private IntPtr mRewardedVideoAdPtr;

        private IntPtr RewardedVideoAdPtr
        {
            get { return mRewardedVideoAdPtr; }
            // Every assignment releases the previously held pointer before storing the new one, so
            // only one pointer is held at a time. At the first assignment in the constructor, the
            // old value is still IntPtr.Zero.
            set
            {
                Externs.TXADRelease(mRewardedVideoAdPtr);
                mRewardedVideoAdPtr = value;
            }
        }

        /// <summary>
        /// GCHandle of this object cast to IntPtr, and the client pointer the native ad passes
        /// back. It is reset to IntPtr.Zero after being freed.
        /// </summary>
        private IntPtr mRewardedVideoClientPtr;

        public RewardedVideoClient(string placementName)
        {
            // The handle must exist before the ad is created, because its pointer is an argument
            // to TXADCreateRewardedVideoAd.
            mRewardedVideoClientPtr = (IntPtr)GCHandle.Alloc(this);
            RewardedVideoAdPtr = Externs.TXADCreateRewardedVideoAd(mRewardedVideoClientPtr, placementName);
            // Registers nine static handlers, one per event. The line item filter callback is
            // registered separately in SetLineItemFilter, and only when a filter is given.
            Externs.TXADSetRewardedVideoAdCallbacks(RewardedVideoAdPtr,
                RewardedVideoDidReceiveAdCallback,
                RewardedVideoDidOpenCallback,
                RewardedVideoWillLeaveApplicationCallback,
                RewardedVideoDidCloseCallback,
                RewardedVideoDidFailToReceiveAdWithErrorCallback,
                RewardedVideoDidStartCallback,
                RewardedVideoDidCompleteCallback,
                RewardedVideoDidRewardCallback,
                RewardedVideoDidFailedToRewardCallback
            );
        }

        public event EventHandler<AdEventArgs> OnAdLoaded;

        public event EventHandler<AdEventArgs> OnAdShown;

        /// <summary>
        /// Raised from the native will-leave-application callback.
        /// </summary>
        public event EventHandler<AdEventArgs> OnAdClicked;

        public event EventHandler<AdEventArgs> OnAdClosed;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<AdEventArgs> OnVideoStarted;

        public event EventHandler<AdEventArgs> OnVideoCompleted;

        public event EventHandler<RewardedEventArgs> OnRewarded;

        public event EventHandler<AdEventArgs> OnRewardFailed;

        public void SetMuted(bool muted)
        {
            Externs.TXADSetRewardedVideoAdMuted(RewardedVideoAdPtr, muted);
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs)
        {
            Externs.TXADSetRewardedVideoAdNetworkConfigs(RewardedVideoAdPtr, Utils.ToNetworkConfigs(networkConfigs));
        }

        LineItemFilter mLineItemFilter = null;

        public void SetLineItemFilter(LineItemFilter filter)
        {
            // Null is ignored. The filter is stored before the callback is registered, so
            // LineItemFilterCallback always finds one.
            if (filter != null)
            {
                mLineItemFilter = filter;
                Externs.TXADSetRewardedVideoAdLineItemFilterCallback(RewardedVideoAdPtr, LineItemFilterCallback);
            }
        }

        public void LoadAd()
        {
            Externs.TXADLoadRewardedVideoAd(RewardedVideoAdPtr);
        }

        public bool IsReady()
        {
            return Externs.TXADIsRewardedVideoAdReady(RewardedVideoAdPtr);
        }

        public LineItem GetReadyLineItem()
        {
            // Builds a new LineItem around whatever pointer the native ad reports as ready, on
            // each call.
            return new LineItem(new LineItemClient(Externs.TXADGetRewardedVideoAdReadyLineItem(RewardedVideoAdPtr)));
        }

        public RewardItem GetRewardItem()
        {
            // Wraps the native reward item pointer. This differs from OnRewarded, which builds its
            // RewardItemClient from a type and an amount.
            return new RewardItem(new RewardItemClient(Externs.TXADGetRewardedVideoAdRewardItem(RewardedVideoAdPtr)));
        }

        public void Show()
        {
            Externs.TXADShowRewardedVideoAd(RewardedVideoAdPtr);
        }

        public void Show(string sceneId)
        {
            Externs.TXADShowRewardedVideoAdWithSceneId(RewardedVideoAdPtr, sceneId);
        }

        public void Destroy()
        {
            // Destroys the native ad. Assigning IntPtr.Zero afterwards sends the old pointer to
            // TXADRelease, and any later call passes IntPtr.Zero.
            Externs.TXADDestroyRewardedVideoAd(RewardedVideoAdPtr);
            RewardedVideoAdPtr = IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            // The handle is freed only while non-zero and then cleared, so a second Dispose skips
            // this step, although Destroy runs again.
            if (mRewardedVideoClientPtr != IntPtr.Zero)
            {
                ((GCHandle)mRewardedVideoClientPtr).Free();
                mRewardedVideoClientPtr = IntPtr.Zero;
            }
            // Stops the finalizer from running Dispose after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        ~RewardedVideoClient()
        {
            Dispose();
        }

        /// <summary>
        /// Every handler follows one pattern. It resolves the instance from the handle and raises
        /// its event only if there are subscribers. Most build their arguments through Utils from
        /// the line item pointer.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADRewardVideoDidReceiveAdCallback))]
        static void RewardedVideoDidReceiveAdCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnAdLoaded != null)
            {
                that.OnAdLoaded(that, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidOpenCallback))]
        static void RewardedVideoDidOpenCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnAdShown != null)
            {
                that.OnAdShown(that, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoWillLeaveApplicationCallback))]
        static void RewardedVideoWillLeaveApplicationCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnAdClicked != null)
            {
                that.OnAdClicked(that, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidCloseCallback))]
        static void RewardedVideoDidCloseCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnAdClosed != null)
            {
                that.OnAdClosed(that, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidFailToReceiveAdWithErrorCallback))]
        static void RewardedVideoDidFailToReceiveAdWithErrorCallback(IntPtr rewardedVideoClient, int errorCode, string errorMessage)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnAdFailedToLoad != null)
            {
                // Passes the native error code and message through Utils, since no line item is
                // involved.
                that.OnAdFailedToLoad(that, Utils.GenerateAdFailedToLoadEventArgs(errorCode, errorMessage));
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidStartCallback))]
        static void RewardedVideoDidStartCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnVideoStarted != null)
            {
                that.OnVideoStarted(that, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidCompleteCallback))]
        static void RewardedVideoDidCompleteCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnVideoCompleted != null)
            {
                that.OnVideoCompleted(that, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidRewardCallback))]
        static void RewardedVideoDidRewardCallback(IntPtr rewardedVideoClient, IntPtr lineItem, string rewardType, int rewardAmount)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnRewarded != null)
            {
                // Built here rather than through Utils, because the reward item is made from the
                // separate type and amount arguments.
                RewardedEventArgs rewardedEventArgs = new RewardedEventArgs();
                rewardedEventArgs.LineItem = new LineItem(new LineItemClient(lineItem));
                rewardedEventArgs.RewardItem = new RewardItem(new RewardItemClient(rewardType, rewardAmount));
                that.OnRewarded(that, rewardedEventArgs);
            }
        }

        [MonoPInvokeCallback(typeof(TXADRewardVideoDidFailedToRewardCallback))]
        static void RewardedVideoDidFailedToRewardCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            var that = IntPtrToRewardedVideoClient(rewardedVideoClient);
            if (that.OnRewardFailed != null)
            {
                that.OnRewardFailed(that, Utils.GenerateAdEventArgs(lineItem));
            }
        }

        /// <summary>
        /// Returns the stored filter's Accept result for the pointer it is given. The callback is
        /// registered only after a filter is stored.
        /// </summary>
        [MonoPInvokeCallback(typeof(TXADAdLineItemFilterCallback))]
        static bool LineItemFilterCallback(IntPtr rewardedVideoClient, IntPtr lineItem)
        {
            return IntPtrToRewardedVideoClient(rewardedVideoClient).mLineItemFilter.Accept(new LineItem(new LineItemClient(lineItem)));
        }

        private static RewardedVideoClient IntPtrToRewardedVideoClient(IntPtr rewardedVideoClient)
        {
            // Casting the IntPtr back to GCHandle recovers the handle made in the constructor. The
            // as cast gives null if the target is not a RewardedVideoClient.
            return ((GCHandle)rewardedVideoClient).Target as RewardedVideoClient;
        }
    }
}
