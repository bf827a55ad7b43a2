// Stand-in for the analytics SDK (EmbedSdk): each report is logged.
using UnityEngine;

namespace EmbedSdk.Api
{
    public class Embed
    {
        public static readonly Embed Instance = new Embed();

        void Report(string line)
        {
            Debug.Log("Embed." + line);
        }

        public void ReportStartPlay(string level) { Report("ReportStartPlay(" + level + ")"); }
        public void ReportEndPlay(int level, string result, int seconds) { Report("ReportEndPlay(" + level + ", " + result + ", " + seconds + ")"); }
        public void ReportAdSceneShow(string sceneId) { Report("ReportAdSceneShow(" + sceneId + ")"); }
        public void ReportAdRewardClick(string sceneId) { Report("ReportAdRewardClick(" + sceneId + ")"); }
    }
}
