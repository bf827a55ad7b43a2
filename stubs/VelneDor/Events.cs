// Stand-in for the VelneDor ad SDK's event arguments and line item filter (VelneDor.Api), written from the iOS layer's calls.
using System;

namespace VelneDor.Api
{
    public class AdEventArgs : EventArgs
    {
        public LineItem LineItem { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }

    public class RewardedEventArgs : AdEventArgs
    {
        public RewardItem RewardItem { get; set; }
    }

    // The app decides, line item by line item, which ones a load may use.
    public abstract class LineItemFilter
    {
        public abstract bool Accept(LineItem lineItem);
    }
}
