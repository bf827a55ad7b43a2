/*
 * Exposes a native auto-load config through IAutoLoadConfigClient: each getter passes the held
 * pointer to the matching Externs function and returns the result as is, with no range checks and
 * no caching, so every call reads native code again.
 */
using System;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    /// <summary>
    /// Reads a native auto-load config. Every getter queries native code, and the pointer is never
    /// released.
    /// </summary>
    public class AutoLoadConfigClient : IAutoLoadConfigClient
    {
        private IntPtr mAutoLoadConfig;

        public AutoLoadConfigClient(IntPtr autoLoadConfig)
        {
            this.mAutoLoadConfig = autoLoadConfig;
        }

        public int GetCacheCount()
        {
            return Externs.TXADGetAutoLoadConfigCacheCount(mAutoLoadConfig);
        }

        public int GetParallelCount()
        {
            return Externs.TXADGetAutoLoadConfigParallelCount(mAutoLoadConfig);
        }

        /// <summary>
        /// Minimum and maximum come from separate native calls; nothing here checks that the
        /// minimum is not above the maximum.
        /// </summary>
        public int GetMinErrorTime()
        {
            return Externs.TXADGetAutoLoadConfigMinErrorTime(mAutoLoadConfig);
        }

        public int GetMaxErrorTime()
        {
            return Externs.TXADGetAutoLoadConfigMaxErrorTime(mAutoLoadConfig);
        }

        public int GetMinFreezeTime()
        {
            return Externs.TXADGetAutoLoadConfigMinFreezeTime(mAutoLoadConfig);
        }

        public int GetMaxFreezeTime()
        {
            return Externs.TXADGetAutoLoadConfigMaxFreezeTime(mAutoLoadConfig);
        }

        public float GetDelayFactor()
        {
            return Externs.TXADGetAutoLoadConfigDelayFactor(mAutoLoadConfig);
        }
    }
}
