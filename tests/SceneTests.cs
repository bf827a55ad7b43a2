using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game in this process, on the start's scenes, where a job needs what typed commands can't give.</summary>
    public class SceneTests
    {
        const float FrameTime = 1f / 30;

        // The game posts to the process's one server stand-in.
        static SceneTests() { _ = TestServer.Server; }

        // A new player with consent, as the start plays it: Main opens after the loading bar.
        static void StartGame()
        {
            EngineHost.Reset();
            EngineHost.SetPlayerPrefsFile(Path.GetTempFileName());
            EngineHost.SetDeviceId("scene-" + Guid.NewGuid());
            TGCenterSdk.Api.TGCenter.UserAgreed = true;
            Scenes.Register();
            EngineHost.LoadScene("Loading");
            EngineHost.Run(4, FrameTime);
        }

        [Fact]
        public void Loading_ARegisterReplyAfterMainOpenedLeavesMainAlone()
        {
            StartGame();
            GameObject main = EngineHost.FindAny("GameManager");
            Assert.NotNull(main);
            MNetManager.GetInstance().Register();
            EngineHost.Run(0.5f, FrameTime);
            Assert.True(main);
        }

        [Fact]
        public void DragBackground_WithAContainerTheZoomedPanelStillReachesItsEdges()
        {
            StartGame();
            GameObject bg = EngineHost.FindAny("Canvas/DragBg");
            bg.GetComponent<DragBg>().container = EngineHost.FindAny("Canvas").transform as RectTransform;
            EngineHost.SetScroll(30);
            EngineHost.Frame(FrameTime);
            Vector2 from = new Vector2(540, 960), to = new Vector2(2000, 960);
            EngineHost.Drag(bg, FrameTime, Enumerable.Range(0, 6).Select(i => from + (to - from) * (i / 5f)).ToArray());
            // 1680 wide at x1.2 on a 1080 wide screen: its left edge meets the screen's at x 840.
            Assert.Equal(840, Math.Round(bg.transform.position.x));
        }
    }
}
