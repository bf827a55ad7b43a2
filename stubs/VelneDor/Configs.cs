// Stand-in for the VelneDor ad SDK's network configs and native ad layout (VelneDor.Api), written from the iOS layer's calls.
using System.Collections.Generic;

namespace VelneDor.Api
{
    // Each config is a string (e.g. a JSON object) that the native library keeps a copy of.
    public class NetworkConfigs
    {
        private readonly List<string> mConfigs = new List<string>();

        public List<string> GetConfigs()
        {
            return mConfigs;
        }
    }

    // A layout name plus the areas of it that respond to taps.
    public class NativeAdLayout
    {
        public NativeAdLayout(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public bool Title { get; set; }
        public bool SubTitle { get; set; }
        public bool Body { get; set; }
        public bool Advertiser { get; set; }
        public bool CallToAction { get; set; }
        public bool Icon { get; set; }
        public bool MediaView { get; set; }
        public bool AdChoices { get; set; }
        public bool RatingView { get; set; }
        public bool RatingLabel { get; set; }
        public bool Price { get; set; }
        public bool Store { get; set; }
        public bool RootView { get; set; }
    }
}
