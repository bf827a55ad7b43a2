/*
 * Declares the managed entry points into the native ad library that is linked into the iOS app
 * binary, and the platform client classes call it through P/Invoke. Native objects cross the
 * boundary as opaque IntPtr handles. A Create call returns a handle, and later calls take that
 * handle as their first argument. Getters read fields of line items, ad units, segments and
 * content info from handles that other calls return. Callback setters hand static managed
 * delegates to native code, which later invokes them with the client handle it was given at
 * creation.
 */
using System;
using System.Runtime.InteropServices;

using AOT;
using UnityEngine.UI;

namespace VelneDor.Platforms.iOS{
    /// <summary>
    /// Holds only static extern declarations and no state. Every member is internal, so the native
    /// library is reached directly only from code in this assembly.
    /// </summary>
    class Externs{

        #region [ ========================= TXAd ======================== ]
        /// <summary>
        /// Every entry point names the "__Internal" library, which on iOS resolves the symbol from
        /// the statically linked app binary rather than a separate dynamic library.
        /// InterstitialClient calls TXADRelease from its pointer setter on the previously stored ad
        /// handle, so every handle replaced or cleared there passes through it.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADRelease(IntPtr obj);

        /// <summary>
        /// The app identifier string is marshaled as a null-terminated native copy that is valid
        /// only for the duration of the call, so native code has to copy it if it keeps it.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADInit(string appId);

        /// <summary>
        /// Boolean here and bool in later declarations are the same System.Boolean type. With no
        /// MarshalAs attribute, both marshal as a four-byte integer where any nonzero value means
        /// true.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetGdprConsent(Boolean consent);

        [DllImport ("__Internal")]
        internal static extern void TXADSetLogEnable(Boolean enable);

        [DllImport ("__Internal")]
        internal static extern void TXADSetTestMode(Boolean testMode);

        /// <summary>
        /// Takes the test server as a plain string and passes it through unchanged. No format is
        /// checked on the managed side.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetTestServer(string testServer);

        [DllImport ("__Internal")]
        internal static extern void TXADSetGlobalNetworkDebugMode(Boolean debugMode);

        /// <summary>
        /// The network argument is a raw int passed straight through. This declaration does no
        /// range check, so the values the caller passes must match what the native library expects.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetNetworkDebugMode(int network, bool debugMode);

        [DllImport ("__Internal")]
        internal static extern void TXADSetGlobalNetworkTestMode(bool testMode);

        [DllImport ("__Internal")]
        internal static extern void TXADSetNetworkTestMode(int network, bool testMode);

        [DllImport ("__Internal")]
        internal static extern void TXADSetiOSAppPauseOnBackground(bool pause);

        /// <summary>
        /// Expects a collection handle built with TXADCreateNetworkConfigs and
        /// TXADAddNetworkConfig. InterstitialClient gets such a handle from Utils.ToNetworkConfigs
        /// before passing it to the per-ad variant.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetGlobalNetworkConfigs(IntPtr networkConfigs);

        /// <summary>
        /// Expects a handle such as the one TXADCreateSegment returns, which can be given a channel
        /// through TXADSetSegmentChannel before it is passed here.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetSegment(IntPtr segment);

        /// <summary>
        /// Registers the global line-item filter, whose delegate type is declared on DorneZoClient.
        /// As with the per-ad filters, the delegate has to target a static method marked with
        /// MonoPInvokeCallback so that AOT-compiled iOS code can call it.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetLineItemFilterCallback(
            DorneZoClient.TXADLineItemFilterCallback lineItemFilterCallback
        );

        /// <summary>
        /// With a string return type, the marshaler copies the returned native char buffer into a
        /// managed string and then frees that buffer. So the native side must hand back memory
        /// allocated for the caller to release. The same rule applies to every string getter in
        /// this class.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern string TXADGetUid();

        #endregion

        #region [ ========================= TXAdTracker ======================== ]

        /// <summary>
        /// Creates the native tracker around a managed client handle. The returned IntPtr is the
        /// first argument TXADSetTrackerCallbacks expects, so the callbacks can only be set after
        /// creation.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateTracker(IntPtr trackerClient);

        /// <summary>
        /// Registers twenty-four tracker delegates in one call: twelve ad-level events, then twelve
        /// ad-unit-level events with the same names in the same order. P/Invoke binds arguments by
        /// position, so this list must match the native parameter list exactly.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetTrackerCallbacks(
            IntPtr tracker, 
            DorneZoTrackerClient.TXADTrackAdRequestCallback adRequestCallback,
            DorneZoTrackerClient.TXADTrackAdLoadedCallback adLoadedCallback,
            DorneZoTrackerClient.TXADTrackAdFailedToLoadCallback adFailedToLoadCallback,
            DorneZoTrackerClient.TXADTrackAdCallShowCallback adCallShowCallback,
            DorneZoTrackerClient.TXADTrackAdShownCallback adShownCallback,
            DorneZoTrackerClient.TXADTrackAdClickedCallback adClickedCallback,
            DorneZoTrackerClient.TXADTrackAdSkippedCallback adSkippedCallback,
            DorneZoTrackerClient.TXADTrackAdClosedCallback adClosedCallback,
            DorneZoTrackerClient.TXADTrackVideoStartedCallback videoStartedCallback,
            DorneZoTrackerClient.TXADTrackVideoCompletedCallback videoCompletedCallback,
            DorneZoTrackerClient.TXADTrackRewardedCallback rewardedCallback,
            DorneZoTrackerClient.TXADTrackRewardFailedCallback rewardFailedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitRequestCallback adUnitRequestCallback,
            DorneZoTrackerClient.TXADTrackAdUnitLoadedCallback adUnitLoadedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitFailedToLoadCallback adUnitFailedToLoadCallback,
            DorneZoTrackerClient.TXADTrackAdUnitCallShowCallback adUnitCallShowCallback,
            DorneZoTrackerClient.TXADTrackAdUnitShownCallback adUnitShownCallback,
            DorneZoTrackerClient.TXADTrackAdUnitClickedCallback adUnitClickedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitSkippedCallback adUnitSkippedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitClosedCallback adUnitClosedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitVideoStartedCallback adUnitVideoStartedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitVideoCompletedCallback adUnitVideoCompletedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitRewardedCallback adUnitRewardedCallback,
            DorneZoTrackerClient.TXADTrackAdUnitRewardFailedCallback adUnitRewardFailedCallback
       );

        /// <summary>
        /// Splits a tracker info handle into its line item handle, which the LineItem getters below
        /// read.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetTrackerInfoLineItem(IntPtr trackerInfo);

        /// <summary>
        /// Splits the same tracker info handle into an ad content info handle, which the
        /// TXADGetAdContentInfo getters read.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetTrackerInfoAdContentInfo(IntPtr trackerInfo);

        /// <summary>
        /// The ad unit info accessors mirror the tracker info ones, returning either the ad unit
        /// handle for the AdUnit getters or an ad content info handle.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdUnitInfoAdUnit(IntPtr adUnitInfo);

        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdUnitInfoAdContentInfo(IntPtr adUnitInfo);

        /// <summary>
        /// Content info carries its own line item handle, so a line item can be reached from either
        /// tracker info or content info.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdContentInfoLineItem(IntPtr adContentInfo);

        /// <summary>
        /// Each AdContentInfo getter reads one field from the same content info handle. If native
        /// code returns a null pointer, the string marshaler yields a null managed string rather
        /// than an empty one.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoTitle(IntPtr adContentInfo);

        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoSubTitle(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoBody(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoAdvertiser(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoCallToAction(IntPtr adContentInfo);
        
        /// <summary>
        /// IsApp comes back as an int rather than Boolean, so the managed side receives the raw
        /// integer and must turn it into a flag itself.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern int TXADGetAdContentInfoIsApp(IntPtr adContentInfo);
        
        /// <summary>
        /// ContentType, RenderType and AdMode are returned as raw ints whose meanings are set by
        /// the native library. Nothing in this declaration maps them to enums.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern int TXADGetAdContentInfoContentType(IntPtr adContentInfo);

        [DllImport ("__Internal")]
        internal static extern int TXADGetAdContentInfoRenderType(IntPtr adContentInfo);

        [DllImport ("__Internal")]
        internal static extern int TXADGetAdContentInfoAdMode(IntPtr adContentInfo);
        
        /// <summary>
        /// The icon, image, click and video URLs are plain strings under the same return-string
        /// marshaling. Nothing here validates them.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoIconUrl(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoImageUrl(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoClickUrl(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoVideoUrl(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetAdContentInfoVideoDuration(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoRating(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoStore(IntPtr adContentInfo);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdContentInfoPrice(IntPtr adContentInfo);

        #endregion

        #region [ ========================= BannerAd ======================== ]
        /// <summary>
        /// Every ad format below follows the same sequence: create with a managed client handle and
        /// an ad unit id, register callbacks on the returned handle, configure, load, check
        /// readiness, show, and destroy. InterstitialClient follows this order for interstitials.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateBannerAd(
            IntPtr bannerClient,
            string adUnitId
        );

        /// <summary>
        /// Five banner delegates in positional order: received, failed, will present, did dismiss,
        /// will leave. The interstitial and mix full-screen variants place their delegates
        /// differently, so each list must be checked against its own native signature.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerAdCallbacks(
            IntPtr bannerAd,
            BannerClient.TXADBannerAdDidReceiveAdCallback adReceivedCallback,
            BannerClient.TXADBannerAdDidFailToReceiveAdWithErrorCallback adFailedCallback,
            BannerClient.TXADBannerAdWillPresentScreenCallback willPresentCallback,
            BannerClient.TXADBannerAdDidDismissScreenCallback didDismissCallback,
            BannerClient.TXADBannerAdWillLeaveApplicationCallback willLeaveCallback
        );

        /// <summary>
        /// TXADSetBannerAdSize takes a size as an int code, while the express variant below takes
        /// an explicit float width and height.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerAdSize(IntPtr bannerAd, int adSize);

        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerAdExpressAdSize(IntPtr bannerAd, float width, float height);

        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerAdMuted(IntPtr bannerAd, Boolean muted);

        /// <summary>
        /// Per-ad counterpart of TXADSetGlobalNetworkConfigs. It takes the same kind of collection
        /// handle, scoped to one banner.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerAdNetworkConfigs(IntPtr bannerAd, IntPtr networkConfigs);

        /// <summary>
        /// Native code calls this delegate with a line item handle and treats the returned Boolean,
        /// marshaled as a four-byte integer, as accept or reject.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerLineItemFilterCallback(
            IntPtr bannerAd, 
            BannerClient.TXADAdLineItemFilterCallback lineItemFilterCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADLoadBannerAd(IntPtr bannerAd);

        /// <summary>
        /// Readiness comes back as a four-byte BOOL under default marshaling, so the native
        /// function must return an int-sized value.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern Boolean TXADIsBannerAdReady(IntPtr bannerAd);

        /// <summary>
        /// Returns the handle of the line item currently ready to show. The client classes wrap
        /// this handle in a new LineItem.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetBannerAdReadyLineItem(IntPtr bannerAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowBanner(IntPtr bannerAd);

        [DllImport ("__Internal")]
        internal static extern void TXADHideBannerAd(IntPtr bannerAd);

        /// <summary>
        /// Places the banner by an int position code, while TXADSetBannerAdPositionWithPos below
        /// takes explicit int x and y coordinates instead.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerAdPosition(IntPtr bannerAd, int position);

        [DllImport ("__Internal")]
        internal static extern void TXADSetBannerAdPositionWithPos(IntPtr bannerAd, int x, int y);

        /// <summary>
        /// After this call the banner handle is no longer meant to be used. For the interstitial,
        /// the managed client resets its stored handle to IntPtr.Zero at this point.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADDestroyBannerView(IntPtr bannerAd);
        #endregion

        #region [ ========================= InterstitialAd ======================== ]

        /// <summary>
        /// Called from the InterstitialClient constructor with the GCHandle of that instance as
        /// interstitialClient.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateInterstitialAd(
            IntPtr interstitialClient,
            string adUnitId
        );

        /// <summary>
        /// Seven interstitial delegates in positional order: received, failed, will present, will
        /// leave, video start, video complete, did dismiss. Here did-dismiss comes last, unlike in
        /// the banner list.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetInterstitialAdCallbacks(
            IntPtr interstitialAd,
            InterstitialClient.TXADInterstitialDidReceiveAdCallback adReceivedCallback,
            InterstitialClient.TXADInterstitialDidFailToReceiveAdWithErrorCallback adFailedCallback,
            InterstitialClient.TXADInterstitialWillPresentScreenCallback willPresentCallback,
            InterstitialClient.TXADInterstitialWillLeaveApplicationCallback willLeaveCallback,
            InterstitialClient.TXADInterstitialVideoStartCallback videoStartCallback,
            InterstitialClient.TXADInterstitialVideoCompleteCallback videoCompleteCallback,
            InterstitialClient.TXADInterstitialDidDismissScreenCallback didDismissCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADSetInterstitialAdExpressAdSize(IntPtr interstitialAd, float width, float height);

        [DllImport ("__Internal")]
        internal static extern void TXADSetInterstitialAdMuted(IntPtr interstitialAd, Boolean muted);

        [DllImport ("__Internal")]
        internal static extern void TXADSetInterstitialAdNetworkConfigs(IntPtr interstitialAd, IntPtr networkConfigs);

        [DllImport ("__Internal")]
        internal static extern void TXADSetInterstitialLineItemFilterCallback(
            IntPtr interstitialAd, 
            InterstitialClient.TXADAdLineItemFilterCallback lineItemFilterCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADLoadInterstitialAd(IntPtr interstitialAd);

        [DllImport ("__Internal")]
        internal static extern Boolean TXADIsInterstitialAdReady(IntPtr interstitialAd);

        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetInterstitialAdReadyLineItem(IntPtr interstitialAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowInterstitialAd(IntPtr interstitialAd);

        /// <summary>
        /// Same as TXADShowInterstitialAd but also forwards a scene id string. InterstitialClient
        /// exposes both as overloads of Show.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADShowInterstitialAdWithSceneId(IntPtr interstitialAd, string sceneId);

        [DllImport ("__Internal")]
        internal static extern void TXADDestroyInterstitialAd(IntPtr interstitialAd);


        #endregion


        #region [ ========================= RewardedVideoAd ======================== ]

        /// <summary>
        /// Created the same way as the other formats, with the managed client handle and ad unit id
        /// passed to native code.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateRewardedVideoAd(
            IntPtr rewardedVideoClient,
            string adUnitId
        );

        /// <summary>
        /// Nine rewarded video delegates. Did-open is second and the failed-to-receive callback is
        /// fifth, an order that differs from the banner and interstitial lists.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetRewardedVideoAdCallbacks(
            IntPtr rewardedVideoAd,
            RewardedVideoClient.TXADRewardVideoDidReceiveAdCallback adReceivedCallback,
            RewardedVideoClient.TXADRewardVideoDidOpenCallback didOpenCallback,
            RewardedVideoClient.TXADRewardVideoWillLeaveApplicationCallback willLeaveAppCallback,
            RewardedVideoClient.TXADRewardVideoDidCloseCallback didCloseCallback,
            RewardedVideoClient.TXADRewardVideoDidFailToReceiveAdWithErrorCallback adFailToReeciveCallback,
            RewardedVideoClient.TXADRewardVideoDidStartCallback didStartCallback,
            RewardedVideoClient.TXADRewardVideoDidCompleteCallback didCompleteCallback,
            RewardedVideoClient.TXADRewardVideoDidRewardCallback didRewardCallback,
            RewardedVideoClient.TXADRewardVideoDidFailedToRewardCallback didFailedToRewardCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADSetRewardedVideoAdMuted(IntPtr rewardedVideoAd, Boolean muted);

        [DllImport ("__Internal")]
        internal static extern void TXADSetRewardedVideoAdNetworkConfigs(IntPtr rewardedVideoAd, IntPtr networkConfigs);

        [DllImport ("__Internal")]
        internal static extern void TXADSetRewardedVideoAdLineItemFilterCallback(
            IntPtr rewardedVideoAd, 
            RewardedVideoClient.TXADAdLineItemFilterCallback lineItemFilterCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADLoadRewardedVideoAd(IntPtr rewardedVideoAd);

        [DllImport ("__Internal")]
        internal static extern Boolean TXADIsRewardedVideoAdReady(IntPtr rewardedVideoAd);

        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetRewardedVideoAdReadyLineItem(IntPtr rewardedVideoAd);

        /// <summary>
        /// Returns a reward item handle, which is read with TXADGetRewardItemType and
        /// TXADGetRewardItemAmount below.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetRewardedVideoAdRewardItem(IntPtr rewardedVideoAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowRewardedVideoAd(IntPtr rewardedVideoAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowRewardedVideoAdWithSceneId(IntPtr rewardedVideoAd, string sceneId);

        [DllImport ("__Internal")]
        internal static extern void TXADDestroyRewardedVideoAd(IntPtr rewardedVideoAd);

        /// <summary>
        /// The reward type is returned as a string and the amount as an int. The same pair can be
        /// read from the reward item an ad unit exposes through TXADGetAdUnitRewardItem.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern string TXADGetRewardItemType(IntPtr rewardItem);

        [DllImport ("__Internal")]
        internal static extern int TXADGetRewardItemAmount(IntPtr rewardItem);
        #endregion

        #region [ ========================= MixViewAd ======================== ]
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateMixViewAd(
            IntPtr mixViewClient,
            string adUnitId
        );

        /// <summary>
        /// Five mix view delegates, in the same order as the banner callbacks.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdCallbacks(
            IntPtr mixViewAd,
            MixViewClient.TXADMixViewAdDidReceiveAdCallback adReceivedCallback,
            MixViewClient.TXADMixViewAdDidFailToReceiveAdWithErrorCallback adFailedCallback,
            MixViewClient.TXADMixViewAdWillPresentScreenCallback willPresentCallback,
            MixViewClient.TXADMixViewAdDidDismissScreenCallback didDismissCallback,
            MixViewClient.TXADMixViewAdWillLeaveApplicationCallback willLeaveCallback
        );

        /// <summary>
        /// The mix view accepts three kinds of sizing: a banner size code, a layout handle from
        /// TXADCreateNativeAdLayout, and an express width and height.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdBannerAdSize(IntPtr mixViewAd, int adSize);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdLayout(IntPtr mixViewAd, IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdExpressAdSize(IntPtr mixViewAd, float width, float height);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdMuted(IntPtr mixViewAd, Boolean muted);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdNetworkConfigs(IntPtr mixViewAd, IntPtr networkConfigs);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdLineItemFilterCallback(
            IntPtr mixViewAd, 
            MixViewClient.TXADAdLineItemFilterCallback lineItemFilterCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADLoadMixViewAd(IntPtr mixViewAd);

        [DllImport ("__Internal")]
        internal static extern Boolean TXADIsMixViewAdReady(IntPtr mixViewAd);

        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetMixViewAdReadyLineItem(IntPtr mixViewAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowMixView(IntPtr mixViewAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowMixViewWithSceneId(IntPtr mixViewAd, string sceneId);

        [DllImport ("__Internal")]
        internal static extern void TXADHideMixViewAd(IntPtr mixViewAd);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdPosition(IntPtr mixViewAd, int position);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdPositionWithPos(IntPtr mixViewAd, int x, int y);

        /// <summary>
        /// Takes both a position code and x and y coordinates, unlike the two variants above, which
        /// take only one or the other.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetMixViewAdPositionRelative(IntPtr mixViewAd, int position, int x, int y);

        [DllImport ("__Internal")]
        internal static extern void TXADDestroyMixViewAd(IntPtr mixViewAd);
        #endregion

        #region [ ========================= MixFullScreenAd ======================== ]
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateMixFullScreenAd(
            IntPtr mixFullScreenClient,
            string adUnitId
        );

        /// <summary>
        /// Nine mix full-screen delegates, including video start and complete and the two reward
        /// outcomes, which the mix view list does not have.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern void TXADSetMixFullScreenAdCallbacks(
            IntPtr mixFullScreenAd,
            MixFullScreenClient.TXADMixFullScreenAdDidReceiveAdCallback adReceivedCallback,
            MixFullScreenClient.TXADMixFullScreenAdDidFailToReceiveAdWithErrorCallback adFailedCallback,
            MixFullScreenClient.TXADMixFullScreenAdWillPresentScreenCallback willPresentCallback,
            MixFullScreenClient.TXADMixFullScreenAdDidDismissScreenCallback didDismissCallback,
            MixFullScreenClient.TXADMixFullScreenAdWillLeaveApplicationCallback willLeaveCallback,
            MixFullScreenClient.TXADMixFullScreenAdVideoDidStartCallback videoDidStartCallback,
            MixFullScreenClient.TXADMixFullScreenAdVideoDidCompleteCallback videoDidCompleteCallback,
            MixFullScreenClient.TXADMixFullScreenAdDidRewardCallback didRewardCallback,
            MixFullScreenClient.TXADMixFullScreenAdDidFailedToRewardCallback didFailedToRewardCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixFullScreenAdBannerAdSize(IntPtr mixFullScreenAd, int adSize);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixFullScreenAdLayout(IntPtr mixFullScreenAd, IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixFullScreenAdExpressAdSize(IntPtr mixFullScreenAd, float width, float height);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixFullScreenAdMuted(IntPtr mixFullScreenAd, Boolean muted);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixFullScreenAdNetworkConfigs(IntPtr mixFullScreenAd, IntPtr networkConfigs);

        [DllImport ("__Internal")]
        internal static extern void TXADSetMixFullScreenAdLineItemFilterCallback(
            IntPtr mixFullScreenAd, 
            MixFullScreenClient.TXADAdLineItemFilterCallback lineItemFilterCallback
        );

        [DllImport ("__Internal")]
        internal static extern void TXADLoadMixFullScreenAd(IntPtr mixFullScreenAd);

        [DllImport ("__Internal")]
        internal static extern Boolean TXADIsMixFullScreenAdReady(IntPtr mixFullScreenAd);

        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetMixFullScreenAdReadyLineItem(IntPtr mixFullScreenAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowMixFullScreenAd(IntPtr mixFullScreenAd);

        [DllImport ("__Internal")]
        internal static extern void TXADShowMixFullScreenAdWithSceneId(IntPtr mixFullScreenAd, string sceneId);

        [DllImport ("__Internal")]
        internal static extern void TXADDestroyMixFullScreenAd(IntPtr mixFullScreenAd);

        #endregion

        #region [ =============== NativeAdView ============ ]
        /// <summary>
        /// Builds a native layout handle from a string. Each TXADAddInteractiveArea call then adds
        /// one element of that layout as an interactive area, and the handle is passed to
        /// TXADSetMixViewAdLayout or TXADSetMixFullScreenAdLayout.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateNativeAdLayout(string layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaTitle(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaSubTitle(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaBody(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaAdvertiser(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaCallToAction(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaIcon(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaMediaView(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaAdChoices(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaRatingView(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaRatingLabel(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaPrice(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaStore(IntPtr layout);

        [DllImport ("__Internal")]
        internal static extern void TXADAddInteractiveAreaRootView(IntPtr layout);
        #endregion


        #region [ =============== NetworkConfigs ============ ]
        /// <summary>
        /// Creates an empty collection handle, to which TXADAddNetworkConfig appends one config
        /// handle per call.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateNetworkConfigs();

        [DllImport ("__Internal")]
        internal static extern void TXADAddNetworkConfig(IntPtr networkConfigs, IntPtr networkConfig);
        #endregion

        #region [ =============== Segment ============ ]
        /// <summary>
        /// A segment is created empty. The channel is the only field with a setter here; the id,
        /// priority and condition are read-only from the managed side.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADCreateSegment();

        [DllImport ("__Internal")]
        internal static extern string TXADGetSegmentId(IntPtr segment);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetSegmentPriority(IntPtr segment);
        
        [DllImport ("__Internal")]
        internal static extern void TXADSetSegmentChannel(IntPtr segment, string channel);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetSegmentChannel(IntPtr segment);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetSegmentCondition(IntPtr segment);
        #endregion

        #region [ =============== LineItem ============ ]
        /// <summary>
        /// The LineItem getters read one field each from a line item handle. The ad type, network
        /// and priority are raw ints and the eCPM is a float.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern string TXADGetLineItemMediationVersion(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetLineItemName(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetLineItemAdType(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetLineItemNetwork(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetLineItemPriority(IntPtr lineItem);

        [DllImport ("__Internal")]
        internal static extern float TXADGetLineItemEcpm(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetLineItemRequestTimeOut(IntPtr lineItem);
        
        /// <summary>
        /// Header bidding is reported as a Boolean flag, with its own int timeout separate from the
        /// ordinary request timeout above.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern Boolean TXADGetLineItemIsHeaderBidding(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetLineItemHeaderBiddingTimeOut(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetLineItemServerExtras(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetLineItemNetworkAdUnitId(IntPtr lineItem);
        
        /// <summary>
        /// A line item links to its ad unit handle and to a secondary line item handle, and the
        /// three TXADGetSecondaryLineItem getters below read the latter.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetLineItemAdUnit(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetLineItemSecondaryLineItem(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetLineItemTId(IntPtr lineItem);
        
        [DllImport ("__Internal")]
        internal static extern int TXADGetSecondaryLineItemNetwork(IntPtr secondaryLineItem);
        
        [DllImport ("__Internal")]
        internal static extern float TXADGetSecondaryLineItemEcpm(IntPtr secondaryLineItem);
        
        [DllImport ("__Internal")]
        internal static extern string TXADGetSecondaryLineItemAdUnitId(IntPtr secondaryLineItem);
        #endregion

        #region [ =============== AdUnit ============ ]
        /// <summary>
        /// The AdUnit getters read scalar fields directly and return handles for the nested load
        /// mode, reward item, segment and line item array.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern string TXADGetAdUnitName(IntPtr adUnit);

        [DllImport ("__Internal")]
        internal static extern string TXADGetAdUnitId(IntPtr adUnit);
         
        [DllImport ("__Internal")]
        internal static extern int TXADGetAdUnitAdType(IntPtr adUnit);
         
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdUnitLoadMode(IntPtr adUnit);
         
        [DllImport ("__Internal")]
        internal static extern int TXADGetAdUnitBannerAdSize(IntPtr adUnit);
         
        [DllImport ("__Internal")]
        internal static extern int TXADGetAdUnitBannerRefreshInterval(IntPtr adUnit);
         
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdUnitRewardItem(IntPtr adUnit);
         
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdUnitSegment(IntPtr adUnit);
         
        /// <summary>
        /// Returns an array handle rather than the items themselves. Read the count from that
        /// handle, then fetch items by index in the range from zero to the count minus one. Both
        /// follow-up calls take the array handle, not the ad unit handle.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdUnitLineItemArray(IntPtr adUnit);
         
        [DllImport ("__Internal")]
        internal static extern int TXADGetAdUnitLineItemArrayCount(IntPtr lineItemArray);
         
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetAdUnitLineItem(IntPtr lineItemArray, int index);
        #endregion

        #region [ =============== LoadMode ============ ]
        [DllImport ("__Internal")]
        internal static extern int TXADGetLoadModeId(IntPtr loadMode);
       
        [DllImport ("__Internal")]
        internal static extern int TXADGetLoadModeParallelCount(IntPtr loadMode);
       
        [DllImport ("__Internal")]
        internal static extern Boolean TXADGetLoadModeIsUseWaterfallCacheFirst(IntPtr loadMode);
       
        /// <summary>
        /// Returns a nested auto-load config handle, which is read through the AutoLoadConfig
        /// getters below.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern IntPtr TXADGetLoadModeAutoLoadConfig(IntPtr loadMode);
        #endregion

        #region [ =============== AutoLoadConfig ============ ]
        /// <summary>
        /// The AutoLoadConfig getters return counts and minimum and maximum error and freeze times
        /// as ints, and a delay factor as a float, all read from the same handle.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern int TXADGetAutoLoadConfigCacheCount(IntPtr autoLoadConfig);

        [DllImport ("__Internal")]
        internal static extern int TXADGetAutoLoadConfigParallelCount(IntPtr autoLoadConfig);

        [DllImport ("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMinErrorTime(IntPtr autoLoadConfig);

        [DllImport ("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMaxErrorTime(IntPtr autoLoadConfig);

        [DllImport ("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMinFreezeTime(IntPtr autoLoadConfig);

        [DllImport ("__Internal")]
        internal static extern int TXADGetAutoLoadConfigMaxFreezeTime(IntPtr autoLoadConfig);

        [DllImport ("__Internal")]
        internal static extern float TXADGetAutoLoadConfigDelayFactor(IntPtr autoLoadConfig);
        #endregion

        #region [ =============== Screen ============ ]
        /// <summary>
        /// Screen orientation and tablet checks are answered by native code and returned as
        /// four-byte BOOL values.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern Boolean TXADScreen_IsPortrait();

        [DllImport ("__Internal")]
        internal static extern Boolean TXADScreen_IsTablet();
        #endregion

        #region [ =============== ATTracking ============ ]

        /// <summary>
        /// Returns the current tracking authorization status as a raw int. The request call below
        /// takes no return value and instead delivers its outcome to the delegate declared on
        /// ATTrackingManagerClient.
        /// </summary>
        [DllImport ("__Internal")]
        internal static extern int TXADTrackingAuthorizationStatus();

        [DllImport("__Internal")]
        internal static extern void TXADRequestTrackingAuthorization(ATTrackingManagerClient.TXADATTrackingAuthorizationCallback callback);
        #endregion

    }
}
