/*
 * Provides a reward's type and amount, either from values given directly or, when built around a
 * native pointer, by reading the native reward on every call.
 */
using System;
using VelneDor.Common;

namespace VelneDor.Platforms.iOS
{
    public class RewardItemClient : IRewardItemClient
    {
        private readonly string mRewardType;
        private readonly int mAmount;
        /// <summary>
        /// This stays IntPtr.Zero under the value constructor, and the getters use it to pick their
        /// source.
        /// </summary>
        private IntPtr mRewardItem;

        public RewardItemClient(string rewardType, int amount)
        {
            this.mRewardType = rewardType;
            this.mAmount = amount;
        }

        public RewardItemClient(IntPtr rewardItem)
        {
            this.mRewardItem = rewardItem;
        }

        public string GetRewardType()
        {
            // A non-zero pointer takes precedence; otherwise the stored type is returned. For
            // example, new RewardItemClient("coin", 5) returns "coin".
            if (mRewardItem != IntPtr.Zero) {
                return Externs.TXADGetRewardItemType(mRewardItem);
            }
            return mRewardType;
        }

        public int GetAmount()
        {
            if (mRewardItem != IntPtr.Zero) {
                return Externs.TXADGetRewardItemAmount(mRewardItem);
            }
            // A pointer-built item whose pointer is zero falls back here and returns 0, the
            // field's default.
            return mAmount;
        }
    }
}
