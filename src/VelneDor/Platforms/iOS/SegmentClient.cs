/*
 * Exposes a segment's id, priority, channel and condition by querying Externs with the stored
 * pointer each time a getter runs. The object only holds the pointer and does not release it.
 */
using System;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;
using AOT;

namespace VelneDor.Platforms.iOS
{
    public class SegmentClient : ISegmentClient
    {
        private IntPtr mSegment;

        public SegmentClient(IntPtr segment)
        {
            mSegment = segment;
        }

        public String GetId()
        {
            return Externs.TXADGetSegmentId(mSegment);
        }

        public Int32 GetPriority()
        {
            return Externs.TXADGetSegmentPriority(mSegment);
        }

        public String GetChannel()
        {
            return Externs.TXADGetSegmentChannel(mSegment);
        }

        public String GetCondition()
        {
            return Externs.TXADGetSegmentCondition(mSegment);
        }
    }
}
