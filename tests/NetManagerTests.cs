/*
 * Runs MNetManager calls against the shared ApiServer and reads each reply from the MEventControl
 * event it raises. Every call pumps two engine frames. Raw checks both that the reply reaches the
 * expected event and that a second event stays silent. NewPlayer resets the engine and registers a
 * fresh device, then stores the user id in MPlayerDataManager. Info stores the shown level as
 * GateLv, which Finish sends, so tests call NewPlayer, then Info, before Finish.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using AnswerServer;
using LitJson;
using MyProjectSpace.MySpace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MyProjectSpace.MySpace.MEventControl;

namespace Tests
{
    // MNetManager as the game calls it, on the engine's frames, against one server stand-in for the process
    // (MNetManager reads its Domain once); each reply is read from the MEventControl event it reaches.
    public class NetManagerTests
    {
        static readonly ApiServer Server;

        /// <summary>
        /// Reading TestServer.Server runs its static constructor, which starts the server and sets
        /// ANSWER_API_DOMAIN before the first MNetManager call.
        /// </summary>
        static NetManagerTests() { Server = TestServer.Server; }

        static MNetManager Net => MNetManager.GetInstance();

        /// <summary>
        /// Two frames of 0.05 seconds each; every helper expects the reply to have arrived by the
        /// second.
        /// </summary>
        static void Frames() { EngineHost.Frame(0.05f); EngineHost.Frame(0.05f); }

        // The reply a call brings to `to` (and none to `notTo`).
        static string Raw(MEvent<string> to, Action send, MEvent<string> notTo = null)
        {
            string reply = null, stray = null;
            // With no notTo, the guard subscribes to a fresh event nothing raises, so g can always
            // be released the same way.
            MEventHandle h = to.Subscribe(s => reply = s), g = (notTo ?? new MEvent<string>()).Subscribe(s => stray = s);
            // Releasing in finally keeps a throwing send from leaving subscribers on the static
            // events for later tests.
            try { send(); Frames(); } finally { h.Release(); g.Release(); }
            Assert.Null(stray);
            Assert.NotNull(reply);
            return reply;
        }

        /// <summary>
        /// Relies on the importers that TestServer registers, which turn JSON ints into strings and
        /// doubles into floats, as for data.id.
        /// </summary>
        static RootObject Call(MEvent<string> to, Action send, MEvent<string> notTo = null) => JsonMapper.ToObject<RootObject>(Raw(to, send, notTo));

        /// <summary>
        /// Returns only the "data" member, for replies read by key.
        /// </summary>
        static JsonData Json(MEvent<string> to, Action send) => JsonMapper.ToObject(Raw(to, send))["data"];

        // What Debug.Log writes while `run` runs.
        static string Logged(Action run)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // Debug.Log is observed through Console.Out here, so swapping the writer captures it;
            // finally restores it even if run throws.
            Console.SetOut(log);
            try { run(); } finally { Console.SetOut(console); }
            return log.ToString();
        }

        // A fresh scene set and device, registered as LoadingGame does.
        static RootObject NewPlayer()
        {
            EngineHost.Reset();
            EngineHost.SetDeviceId("net-" + Guid.NewGuid());
            RootObject reg = Call(MRegiset, Net.Register);
            MPlayerDataManager.GetInstance().UserID = reg.data.id;
            return reg;
        }

        // The next question; its level is what Finish sends, as MGameManager.ShowTopic sets it.
        static RootObject Info()
        {
            RootObject info = Call(MAnswerInfo, Net.Info);
            // Without this, Finish sends a stale GateLv and is not counted, as the second Finish
            // below shows.
            MPlayerDataManager.GetInstance().GateLv = info.data.currentLevel;
            return info;
        }

        static RootObject Finish() => Call(MAnswerFinish, () => Net.Finish("1"));

        [Fact]
        public void Register_AnswersAUserIdKeptForTheDevice()
        {
            RootObject reg = NewPlayer();
            Assert.Matches("^[0-9]+$", reg.data.id);
            Assert.Equal(Server.Domain + "/avatar.png", reg.data.avatar);
            Assert.Equal(reg.data.id, Call(MRegiset, Net.Register).data.id);
        }

        [Fact]
        public void Finish_AdvancesLevelAndStreakOnlyForTheLevelShown_AndConsecutiveStopClearsTheStreak()
        {
            NewPlayer();
            Assert.Equal(1, Info().data.currentLevel);
            RootObject done = Finish();
            Assert.Equal(2, done.data.currentLevel);
            Assert.Equal(1, done.data.correctCount);
            // One right answer gives a rate of 0.2, matching the "two right answers of five"
            // refused later.
            Assert.Equal(0.2f, done.data.consecutiveRate);
            // Sent again for level 1 (no info in between): not counted.
            RootObject stale = Finish();
            Assert.Equal(2, stale.data.currentLevel);
            Assert.Equal(1, stale.data.correctCount);
            Assert.Equal(0.0f, Call(MConsecutive, Net.Consecutive).data.consecutiveRate);
            // The stale Finish left correctCount at 1.
            Assert.Equal(1, Info().data.correctCount);
        }

        [Fact]
        public void Submit_CreditsTheBonus_XinrenAndLianDuiOnMsubmit_OthersOnMsubmitNew()
        {
            NewPlayer();
            Info();
            RootObject newUser = Finish();
            Assert.Equal("3000", newUser.data.bonus);
            // The new-user bonus of 3000 must arrive on Msubmit, with MsubmitNew staying silent.
            Assert.Equal(3000, Call(Msubmit, () => Net.Submit(SendAdName.xinren, newUser.data.missionId, newUser.data.bonus), MsubmitNew).data.current_coin);
            // The second right answer, no longer new: the answer reward of 100 + 10 * level.
            Info();
            RootObject right = Finish();
            Assert.True(right.data.hasReward);
            Assert.Equal("video_answer_right_reward", right.data.videoMissionId);
            // 100 + 10 * 2, for the level-2 question answered here.
            Assert.Equal("120", right.data.bonus);
            // TiShi goes to MsubmitNew, and the coins add up: 3000 + 120.
            Assert.Equal(3000 + 120, Call(MsubmitNew, () => Net.Submit(SendAdName.TiShi, right.data.missionId, right.data.bonus), Msubmit).data.current_coin);
            // The streak reward after two right answers of five: refused.
            Assert.Equal(1004, Call(Msubmit, () => Net.Submit(SendAdName.LianDui, "consecutive_reward"), MsubmitNew).code);
        }

        [Fact]
        public void VideoFinish_QuestionTipOnMVideoFinishTeShu_OthersOnMVideoFinish()
        {
            NewPlayer();
            EngineHost.Build(() => new GameObject("MADManager").AddComponent<MADManager>());
            Assert.Equal("已为你排除错误答案", Call(MVideoFinishTeShu, () => Net.Video_Finish("question_tip"), MVideoFinish).data.tips);
            RootObject other = Call(MVideoFinish, () => Net.Video_Finish("consecutive_reward"), MVideoFinishTeShu);
            Assert.Equal(0, other.code);
            Assert.Equal("", other.data.tips);
        }

        [Fact]
        public void Bind_FirstOnMBind_SecondOnMBindTwo_UnBindClearsIt()
        {
            NewPlayer();
            RootObject first = Call(MBind, () => Net.Bind("code-1", 0), MBindTwo);
            Assert.StartsWith("wx_", first.data.wechat_openid);
            Assert.Equal("微信用户", first.data.wechat.nickname);
            RootObject second = Call(MBindTwo, () => Net.Bind("code-2", 1), MBind);
            Assert.NotEqual(first.data.wechat_openid, second.data.wechat_openid);
            // unBind signs without the body: accepted, and the binding is gone.
            RootObject unbound = Call(MUnBind, Net.UnBind);
            Assert.Equal(0, unbound.code);
            Assert.Equal("", unbound.data.wechat_openid);
        }

        [Fact]
        public void WithdrawRequest_RefusedAboveTheBalance_PaidWithinIt()
        {
            NewPlayer();
            Info();
            RootObject reward = Finish();
            Call(Msubmit, () => Net.Submit(SendAdName.xinren, reward.data.missionId, reward.data.bonus));
            // Only the 3000 new-user coins are credited here. The first request is refused with
            // code 1006, and the second is paid in full, leaving coin at 0.
            Assert.Equal(1006, Call(MWithDrawRequest, () => Net.MWithDraw_Request("withdraw_1")).code);
            RootObject paid = Call(MWithDrawRequest, () => Net.MWithDraw_Request("withdraw_03"));
            Assert.Equal(0, paid.code);
            Assert.Equal(0, paid.data.coin);
            Assert.Equal(3000, (int)Json(MWithDrawGetInfo, Net.WithDraw_GetInfo)["withdrawn"]);
        }

        [Fact]
        public void OtherCalls_ReachTheirEvents()
        {
            RootObject reg = NewPlayer();
            Data page = Call(MPage, Net.Page).data;
            Assert.True(page.isNew && !page.canWithdraw);
            Assert.Equal("再赚0.30元就可以提现", page.tips);
            Assert.Equal(3, page.floatCoinList.Count);
            Assert.Equal(Server.Domain + "/voice/q1.mp3", Call(MAnswerInfo, Net.Info).data.voice);
            Assert.Equal(3000, (int)Json(MWithDrawList, Net.WithDraw_List)["list"][0]["coin"]);
            Assert.Equal(0, Call(MLogout, Net.Logout).code);
            JsonData sent = Json(MChatChat, () => Net.Chat_Chat("g1", "你好"));
            Assert.Equal(reg.data.id, (string)sent["userId"]);
            Assert.Equal("你好", (string)sent["message"]);
            int reqId = int.Parse((string)sent["reqId"]);
            // Passing one less than the sent reqId brings back a list with just the message sent
            // above.
            JsonData news = Json(MChatNews, () => Net.Chat_News((reqId - 1).ToString()))["list"];
            Assert.Equal(1, news.Count);
            Assert.Equal(reqId.ToString(), (string)news[0]["reqId"]);
            // popup and saveData have no event of their own (empty branches in DispatchInfo): their replies show in the log.
            string log = Logged(() => { Net.Pop_up(); Net.Save_Data(); Frames(); });
            Assert.Contains("/ques/api/v1/cancel/popup 分发事件的：{\"code\":0", log);
            Assert.Contains("/landing/saveData 分发事件的：{\"code\":0", log);
        }

        [Fact]
        public void TimeOut_RegisterIsSentAgain_OtherCallsShowTheToast()
        {
            NewPlayer();
            EngineHost.Build(() =>
            {
                // Builds the GTips toast holder: an inactive Tip with a Text child, which
                // EngineHost.Describe shows once a toast appears.
                GameObject tips = new GameObject("GTips", typeof(RectTransform)), tip = new GameObject("Tip", typeof(RectTransform));
                tip.transform.SetParent(tips.transform, false);
                new GameObject("Text", typeof(RectTransform)).AddComponent<Text>().transform.SetParent(tip.transform, false);
                tip.SetActive(false);
                tips.AddComponent<GTips>().MaingTip = tip;
            });
            // A 6-second delay with a single 0.05-second frame means no reply is delivered during
            // the call. Register is logged twice, being sent again, and Page shows the timeout
            // toast once.
            Server.ReplyDelay = TimeSpan.FromSeconds(6);
            string log, reply = null;
            MEventHandle h = MRegiset.Subscribe(s => reply = s), g = MPage.Subscribe(s => reply = s);
            try { log = Logged(() => { Net.Register(); Net.Page(); EngineHost.Frame(0.05f); }); }
            finally { Server.ReplyDelay = TimeSpan.Zero; h.Release(); g.Release(); }
            Assert.Null(reply);
            // Two "register" ApiUrl lines: the first send and the resend after the timeout.
            Assert.Equal(2, Regex.Matches(log, "ApiUrl：/app_login/api/v1/register--").Count);
            Assert.Single(Regex.Matches(EngineHost.Describe(), "text=\"超时,请重试\""));
        }
    }
}
