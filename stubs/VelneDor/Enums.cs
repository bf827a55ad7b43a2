// Stand-in for the VelneDor ad SDK's managed enums (VelneDor.Api), written from the iOS layer's calls; txad.c uses the same numbers.
namespace VelneDor.Api
{
    public enum Network
    {
        Unknown = 0,
        Pangle = 1,
        Gdt = 2,
        Kuaishou = 3,
        Mintegral = 4,
        Admob = 5,
        Sigmob = 6
    }

    public enum AdType
    {
        Banner = 1,
        Interstitial = 2,
        RewardedVideo = 3,
        Splash = 4,
        MixView = 5,
        MixFullScreen = 6
    }

    public enum DownloadNetwork
    {
        Gdt = 1,
        Kuaishou = 2
    }

    public enum AdPosition
    {
        Top = 1,
        Bottom = 2,
        TopLeft = 3,
        TopRight = 4,
        BottomLeft = 5,
        BottomRight = 6,
        Center = 7
    }

    public enum BannerAdSize
    {
        Banner320x50 = 1,
        Banner320x100 = 2,
        Banner300x250 = 3,
        Banner728x90 = 4
    }

    public enum SplashOrientation
    {
        Portrait = 1,
        Landscape = 2
    }
}
