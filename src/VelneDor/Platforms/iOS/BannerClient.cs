using System;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Only the native callback types that Externs names for banners; nothing on iOS creates a
    /// banner. The first argument is the client pointer given at creation.
    /// </summary>
    internal static class BannerClient
    {
        internal delegate void TXADBannerAdDidReceiveAdCallback(IntPtr bannerClient, IntPtr lineItem);
        internal delegate void TXADBannerAdDidFailToReceiveAdWithErrorCallback(IntPtr bannerClient, int errorCode, string errorMessage);
        internal delegate void TXADBannerAdWillPresentScreenCallback(IntPtr bannerClient, IntPtr lineItem);
        internal delegate void TXADBannerAdDidDismissScreenCallback(IntPtr bannerClient, IntPtr lineItem);
        internal delegate void TXADBannerAdWillLeaveApplicationCallback(IntPtr bannerClient, IntPtr lineItem);
        internal delegate bool TXADAdLineItemFilterCallback(IntPtr bannerClient, IntPtr lineItem);
    }
}
