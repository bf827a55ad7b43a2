/*
 * Implements the splash ad interface for iOS with empty bodies. The constructor ignores its ad
 * unit id, and the setters, LoadAd and both Show overloads do nothing. IsReady returns false. No
 * native ad or GCHandle is created in this code, so both pointers start as IntPtr.Zero, and none
 * of the events is raised here. Destroy and Dispose keep the release pattern used by
 * RewardedVideoClient.
 */
using AOT;
using System;
using System.Runtime.InteropServices;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class SplashClient : ISplashClient, IDisposable
    {
        private IntPtr mSplashAdPtr;

        private IntPtr SplashAdPtr
        {
            get { return mSplashAdPtr; }
            // Passes the old pointer to TXADRelease before storing the new one, so one pointer is
            // held at a time.
            set
            {
                Externs.TXADRelease(mSplashAdPtr);
                mSplashAdPtr = value;
            }
        }

        private IntPtr mSplashClientPtr;

        public SplashClient(string adUnitId)
        {
        }

        public event EventHandler<AdEventArgs> OnAdLoaded;

        public event EventHandler<AdEventArgs> OnAdShown;

        public event EventHandler<AdEventArgs> OnAdClicked;

        public event EventHandler<AdEventArgs> OnAdSkipped;

        public event EventHandler<AdEventArgs> OnAdClosed;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void SetExpressAdSize(float width, float height)
        {
        }

        public void SetMuted(bool muted)
        {
        }

        public void SetBottomView(string bottomView)
        {
        }

        public void SetBottomText(string title, string desc)
        {
        }

        public void SetNetworkConfigs(NetworkConfigs networkConfigs)
        {
        }

        public void SetLineItemFilter(LineItemFilter filter)
        {
        }

        public void LoadAd()
        {
        }

        public Boolean IsReady()
        {
            // Constant false.
            return false;
        }

        public void Show(SplashOrientation orientation)
        {
        }

        public void Show(string sceneId, SplashOrientation orientation)
        {
        }

        public void Destroy()
        {
            // Assigning through the property releases the current pointer and leaves IntPtr.Zero.
            SplashAdPtr = IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            // Freed only when non-zero and cleared afterwards, so repeated Dispose calls do not
            // free it twice.
            if (mSplashClientPtr != IntPtr.Zero)
            {
                ((GCHandle)mSplashClientPtr).Free();
                mSplashClientPtr = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Calls Dispose. Unlike RewardedVideoClient, this Dispose does not suppress finalization.
        /// </summary>
        ~SplashClient()
        {
            Dispose();
        }
    }
}
