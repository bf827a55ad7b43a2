/*
 * Answers two screen queries for iOS through one shared instance, returning the Externs result for
 * portrait orientation and for tablet form factor unchanged.
 */
using AOT;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class ScreenUtilClient : IScreenUtilClient
    {
        private static ScreenUtilClient sInstance = new ScreenUtilClient();

        public static ScreenUtilClient Instance
        {
            get { return sInstance; }
        }

        private ScreenUtilClient()
        {
        }

        public bool IsPortrait()
        {
            return Externs.TXADScreen_IsPortrait();
        }
        
        public bool IsTablet()
        {
            return Externs.TXADScreen_IsTablet();
        }
    }
}
