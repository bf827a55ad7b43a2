/*
 * Reads a native load mode through its pointer, turning the numeric mode id into LoadMode.Mode and
 * forwarding the other getters to Externs.
 */
using System;
using VelneDor.Api;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class LoadModeClient : ILoadModeClient
    {
        private IntPtr mLoadMode;

        public LoadModeClient(IntPtr loadMode)
        {
            this.mLoadMode = loadMode;
        }

        public LoadMode.Mode GetMode()
        {
            // Ids 2, 3 and 4 map to Parallel, Shuffle and AutoLoad. Id 1 and any other id, such as
            // 0 or 9, fall back to Serial.
            switch (Externs.TXADGetLoadModeId(mLoadMode)) {
                case 2:
                    return LoadMode.Mode.Parallel;
                case 3:
                    return LoadMode.Mode.Shuffle;
                case 4:
                    return LoadMode.Mode.AutoLoad;
                case 1:
                default:
                    return LoadMode.Mode.Serial;
            }
        }

        public int GetParallelCount()
        {
            return Externs.TXADGetLoadModeParallelCount(mLoadMode);
        }

        public bool IsUseWaterfallCacheFirst()
        {
            return Externs.TXADGetLoadModeIsUseWaterfallCacheFirst(mLoadMode);
        }

        public AutoLoadConfig GetAutoLoadConfig()
        {
            // Wraps the nested auto-load config pointer in new objects on every call.
            return new AutoLoadConfig(new AutoLoadConfigClient(Externs.TXADGetLoadModeAutoLoadConfig(mLoadMode)));
        }
    }
}
