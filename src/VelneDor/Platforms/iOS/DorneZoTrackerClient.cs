/*
 * Declares the delegate signatures that native code uses to report ad tracking events, in two
 * parallel sets of twelve: one per line item, taking a tracker info pointer, and one per ad unit,
 * taking an ad unit info pointer. Both sets cover request, load, load failure, show call, shown,
 * click, skip, close, video start, video end, reward and reward failure.
 */
using System;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Only the native callback types that Externs names for the tracker; nothing creates a
    /// tracker. The first argument is the tracker client pointer, the second a tracker info (line
    /// item events) or an ad unit info (ad unit events), read through the Externs accessors.
    /// </summary>
    internal static class DorneZoTrackerClient
    {
        /// <summary>
        /// Native code calls these through function pointers, so a bound method must match the
        /// signature exactly; under IL2CPP on iOS such methods have to be static and marked
        /// MonoPInvokeCallback.
        /// </summary>
        internal delegate void TXADTrackAdRequestCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdLoadedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        /// <summary>
        /// Failure callbacks add an int error code and a message string after the info pointer.
        /// </summary>
        internal delegate void TXADTrackAdFailedToLoadCallback(IntPtr trackerClient, IntPtr trackerInfo, int errorCode, string errorMessage);
        internal delegate void TXADTrackAdCallShowCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdShownCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdClickedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdSkippedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdClosedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackVideoStartedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackVideoCompletedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        /// <summary>
        /// Reward callbacks add the reward type and amount as native code reports them.
        /// </summary>
        internal delegate void TXADTrackRewardedCallback(IntPtr trackerClient, IntPtr trackerInfo, string rewardType, int rewardAmount);
        internal delegate void TXADTrackRewardFailedCallback(IntPtr trackerClient, IntPtr trackerInfo);
        internal delegate void TXADTrackAdUnitRequestCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitLoadedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitFailedToLoadCallback(IntPtr trackerClient, IntPtr adUnitInfo, int errorCode, string errorMessage);
        internal delegate void TXADTrackAdUnitCallShowCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitShownCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitClickedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitSkippedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitClosedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitVideoStartedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitVideoCompletedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
        internal delegate void TXADTrackAdUnitRewardedCallback(IntPtr trackerClient, IntPtr adUnitInfo, string rewardType, int rewardAmount);
        internal delegate void TXADTrackAdUnitRewardFailedCallback(IntPtr trackerClient, IntPtr adUnitInfo);
    }
}
