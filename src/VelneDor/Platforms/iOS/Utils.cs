/*
 * Works in two directions. The Generate methods wrap a native line item pointer, or a failure code
 * and message, in event argument objects. The To methods build native objects through the Externs
 * create, set and add calls. ToNetworkConfigs and ToSegment map a null input to IntPtr.Zero, while
 * ToUnityNativeAdLayout reads its layout without a null check. The caller receives each created
 * native pointer, and this class does not free it.
 */
using System;
using System.Runtime.InteropServices;
using VelneDor.Api;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Turns native callback arguments into event arguments, and managed settings into the native
    /// objects that the setters in Externs take.
    /// </summary>
    internal static class Utils
    {
        public static AdEventArgs GenerateAdEventArgs(IntPtr lineItem)
        {
            // A new wrapper is made for each event, so two events for one line item give distinct
            // LineItem objects over the same pointer.
            return new AdEventArgs()
            {
                LineItem = new LineItem(new LineItemClient(lineItem))
            };
        }

        public static AdFailedToLoadEventArgs GenerateAdFailedToLoadEventArgs(int code, string message)
        {
            return new AdFailedToLoadEventArgs()
            {
                Code = code,
                Message = message
            };
        }

        public static IntPtr ToNetworkConfigs(NetworkConfigs networkConfigs)
        {
            if (networkConfigs == null)
            {
                return IntPtr.Zero;
            }
            IntPtr configs = Externs.TXADCreateNetworkConfigs();
            // An empty config list still creates a native list, with no entries, which differs
            // from a null input giving IntPtr.Zero.
            foreach (string config in networkConfigs.GetConfigs())
            {
                // The native side keeps its own copy, so the string is freed right after.
                IntPtr nativeConfig = Marshal.StringToCoTaskMemUTF8(config);
                Externs.TXADAddNetworkConfig(configs, nativeConfig);
                // The buffer must stay valid during the add call, so it is freed only after it.
                Marshal.FreeCoTaskMem(nativeConfig);
            }
            return configs;
        }

        public static IntPtr ToSegment(Segment segment)
        {
            if (segment == null)
            {
                return IntPtr.Zero;
            }
            IntPtr nativeSegment = Externs.TXADCreateSegment();
            // Only the channel is carried over to the native segment.
            Externs.TXADSetSegmentChannel(nativeSegment, segment.GetChannel());
            return nativeSegment;
        }

        public static IntPtr ToUnityNativeAdLayout(NativeAdLayout layout)
        {
            // The layout name goes to the native constructor; a null layout throws here.
            IntPtr nativeLayout = Externs.TXADCreateNativeAdLayout(layout.Name);
            // Each true flag adds one interactive area, in the order listed below; a layout with
            // every flag false gives a named native layout with no interactive areas.
            if (layout.Title)
            {
                Externs.TXADAddInteractiveAreaTitle(nativeLayout);
            }
            if (layout.SubTitle)
            {
                Externs.TXADAddInteractiveAreaSubTitle(nativeLayout);
            }
            if (layout.Body)
            {
                Externs.TXADAddInteractiveAreaBody(nativeLayout);
            }
            if (layout.Advertiser)
            {
                Externs.TXADAddInteractiveAreaAdvertiser(nativeLayout);
            }
            if (layout.CallToAction)
            {
                Externs.TXADAddInteractiveAreaCallToAction(nativeLayout);
            }
            if (layout.Icon)
            {
                Externs.TXADAddInteractiveAreaIcon(nativeLayout);
            }
            if (layout.MediaView)
            {
                Externs.TXADAddInteractiveAreaMediaView(nativeLayout);
            }
            if (layout.AdChoices)
            {
                Externs.TXADAddInteractiveAreaAdChoices(nativeLayout);
            }
            if (layout.RatingView)
            {
                Externs.TXADAddInteractiveAreaRatingView(nativeLayout);
            }
            if (layout.RatingLabel)
            {
                Externs.TXADAddInteractiveAreaRatingLabel(nativeLayout);
            }
            if (layout.Price)
            {
                Externs.TXADAddInteractiveAreaPrice(nativeLayout);
            }
            if (layout.Store)
            {
                Externs.TXADAddInteractiveAreaStore(nativeLayout);
            }
            if (layout.RootView)
            {
                Externs.TXADAddInteractiveAreaRootView(nativeLayout);
            }
            return nativeLayout;
        }
    }
}
