// Stand-in for the analytics SDK (EmbedSdk): each report is logged and kept in a list.
using System.Collections.Generic;
using UnityEngine;

namespace EmbedSdk.Api
{
    public class Embed
    {
        public static readonly Embed Instance = new Embed();
        public readonly List<string> Reports = new List<string>();

        void Report(string line)
        {
            Reports.Add(line);
            Debug.Log("Embed." + line);
        }

        public void ReportStartPlay(string level) { Report("ReportStartPlay(" + level + ")"); }
        public void ReportEndPlay(int level, string result, int seconds) { Report("ReportEndPlay(" + level + ", " + result + ", " + seconds + ")"); }
        public void ReportAdSceneShow(string sceneId) { Report("ReportAdSceneShow(" + sceneId + ")"); }
        public void ReportAdRewardClick(string sceneId) { Report("ReportAdRewardClick(" + sceneId + ")"); }
    }
}
