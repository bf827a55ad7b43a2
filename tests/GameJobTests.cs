/*
 * Plays the example game through ExampleRun with semicolon-separated commands and checks the
 * printed screens. Steps[0] is the screen before any command and Steps[i] the screen after the
 * i-th command, so every index in an assertion counts commands. Screens are trees of lines in the
 * form name @x,y, then sprite, flags and text. Regexes spanning "\n +" check a child line directly
 * below its parent. Some tests also count calls in the native ad trace or read the prefs file a
 * run leaves behind.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The game's jobs, played from the start (example/) on typed commands.</summary>
    public class GameJobTests
    {
        // A new player: the hint view, the first answer, the new-user reward; then question 2 (B is right).
        const string NewPlayerDone = "wait 4;close;a;close;wait 3";

        /// <summary>
        /// Regex.Escape makes parts such as "TXADShowInterstitialAd(" match literally. Matches
        /// counts non-overlapping hits.
        /// </summary>
        static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

        [Fact]
        public void Loading_WithConsentTheGuestRegistersAndMainOpens()
        {
            // One command: s[0] is the loading screen, and s[1], four seconds later, is the main
            // page with the loading slider gone.
            string[] s = ExampleRun.Play("wait 4").Steps;
            Assert.Contains("LoadingSlider", s[0]);
            Assert.Contains("Topic", s[1]);
            Assert.DoesNotContain("LoadingSlider", s[1]);
        }

        [Fact]
        public void Loading_WithoutConsentTheLoginButtonsShowWhenTheBarIsFull()
        {
            // Without consent the bar reaches 0.65 after 2 s with no login buttons. The buttons
            // appear at s[2], once the bar is full, and guest opens the main page at s[3].
            string[] s = ExampleRun.Play("wait 2;wait 2;guest", "--no-consent").Steps;
            Assert.Contains("slider=0.65", s[1]);
            Assert.DoesNotContain("YkBtnNode", s[1]);
            Assert.Contains("YkBtnNode", s[2]);
            Assert.DoesNotContain("LoadingSlider", s[2]);
            Assert.Contains("Topic", s[3]);
        }

        [Fact]
        public void Loading_AndroidWechatLoginBindsTheActivitysCodeAndMainOpens()
        {
            string prefs = System.IO.Path.GetTempFileName();
            // On Android the wechat command sends a bind request whose bind_code starts with
            // "wxcode-" and opens the main page (s[2]). Tab 2 then shows the bound name at s[3].
            string[] s = ExampleRun.Play("wait 4;wechat;tab 2", "--android", "--no-consent", "--prefs", prefs).Steps;
            Assert.Contains("\"bind_code\":\"wxcode-", s[2]);
            Assert.Contains("Topic", s[2]);
            Assert.Contains("Name @540,1690 text=\"微信用户\"", s[3]);
            // The prefs file written by this run records IsBingVx=1 and isBingYk=0.
            string saved = System.IO.File.ReadAllText(prefs);
            Assert.Contains("IsBingVx=1", saved);
            Assert.Contains("isBingYk=0", saved);
        }

        [Fact]
        public void Loading_ARefusedRegisterShowsItsMessageAsAToast()
        {
            // With an empty --device also in the arguments, the run expects registration to be
            // refused: its message appears as a toast and the login buttons stay.
            string[] s = ExampleRun.Play("wait 4", "--device", "").Steps;
            Assert.Contains("text=\"设备信息缺失,请重试\"", s[1]);
            Assert.Contains("YkBtnNode", s[1]);
            // No server listening: the failure reaches the register reply's toast too.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            // Starting and stopping a listener on port 0 yields a port the system just handed out
            // and nothing listens on. Posting there fails to connect, and that error becomes the
            // toast.
            closed.Start();
            closed.Stop();
            s = ExampleRun.PlayAgainst("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port, "wait 4").Steps;
            Assert.Contains("text=\"Cannot connect to destination host\"", s[1]);
            Assert.Contains("YkBtnNode", s[1]);
        }

        [Fact]
        public void MainPage_ShowsBalanceHintFloatingPacketsAndTheFirstQuestion()
        {
            // s[1] is the first main page: balance 0.00 and the hint of 0.30 still needed.
            string s = ExampleRun.Play("wait 4").Steps[1];
            Assert.Contains("Money @190,1810 text=\"0.00元\"", s);
            Assert.Contains("text=\"再赚0.30元就可以提现\"", s);
            // Floating packets sp0 at 340,1110 and sp2 at 660,1060 hold 0.01 and 0.03. Question 1
            // offers A and B, the correct count is 0, and no hand is shown yet.
            Assert.Matches("sp0 @340,1110 .*\n +Coin .*text=\"0.01元\"", s);
            Assert.Matches("sp2 @660,1060 .*\n +Coin .*text=\"0.03元\"", s);
            Assert.Matches("Topic .*text=\"中国的首都是哪座城市？\"", s);
            Assert.Matches("ABtn .*\n +Text .*text=\"北京\"", s);
            Assert.Matches("BBtn .*\n +Text .*text=\"上海\"", s);
            Assert.Contains("text=\"第1题\"", s);
            Assert.Contains("text=\"答对数:0\"", s);
            Assert.DoesNotContain("Hand @", s);
        }

        [Fact]
        public void NewPlayer_GuideAnyTapRewardThenCoinsBalanceAndNextQuestion()
        {
            // s[1] shows the new-user hint. After close, s[2] puts a hand and a highlight on ABtn
            // at 540,1060.
            string[] s = ExampleRun.Play("wait 4;close;b;close").Steps;
            Assert.Contains("Pop_NewUserHint", s[1]);
            Assert.Matches("ABtn @540,1060 .*\n.*\n +hand ", s[2]);
            Assert.Contains("Highlight @540,1060", s[2]);
            // The player taps b, yet s[3] marks ABtn right, so any tap counts. s[4], after closing
            // the 0.30 reward, shows a coin flying, balance 0.30, question 2 and the hand.
            Assert.Contains("ABtn @540,1060 sprite=btn_right", s[3]);
            Assert.Matches("Pop_NewUserReward .*\n.*\n +Reward .*text=\"0.30元\"", s[3]);
            Assert.Matches("parentOfCurrency .*\n +Coin @", s[4]);
            Assert.Contains("Money @190,1810 text=\"0.30元\"", s[4]);
            Assert.Contains("text=\"第2题\"", s[4]);
            Assert.Contains("Hand @", s[4]);
        }

        [Fact]
        public void Answering_RightAsksFinishWrongShowsTheViewAndLockedTapsAskAgain()
        {
            // NewPlayerDone is five commands, so b is s[6] (right, with a red packet) and close is
            // s[7] (question 3). The next b is s[8] (wrong, with the wrong-answer view), close is
            // s[9], and the seven a taps are s[10] to s[16].
            string[] s = ExampleRun.Play(NewPlayerDone + ";b;close;b;close;a;a;a;a;a;a;a").Steps;
            Assert.Contains("BBtn @540,860 sprite=btn_right", s[6]);
            Assert.Contains("Pop_AnswerRightRedPacket ", s[6]);
            Assert.Contains("text=\"第3题\"", s[7]);
            Assert.Contains("BBtn @540,860 sprite=btn_wrong", s[8]);
            Assert.Contains("Pop_WrongAnswer", s[8]);
            // Through the sixth a tap (s[15]) B stays marked wrong and nothing is reported. The
            // seventh (s[16]) reports ReportStartPlay(3) and resets the sprite.
            Assert.Contains("BBtn @540,860 sprite=btn_wrong", s[15]);
            Assert.DoesNotContain("ReportStartPlay(3)", s[15]);
            Assert.Contains("ReportStartPlay(3)", s[16]);
            Assert.Contains("BBtn @540,860 sprite=btn_normal", s[16]);
        }

        [Fact]
        public void HintVideo_GreysTheWrongOptionAndReportsTheAd()
        {
            // The first hint (s[6]) greys A, the wrong option for question 2. It posts a finish
            // request for question_tip with the rewarded ad's platform, ad id, uid and eCPM 20.
            ExampleRun run = ExampleRun.Play(NewPlayerDone + ";hint;hint;hint");
            string[] s = run.Steps;
            Assert.Contains("ABtn @540,1060 sprite=btn_gray [button disabled]", s[6]);
            Assert.Contains("BBtn @540,860 sprite=btn_normal [button]", s[6]);
            Assert.Contains("text=\"已为你排除错误答案\"", s[6]);
            Assert.Matches("/video/api/v1/finish.*\"missionId\":\"question_tip\",\"adPlatform\":\"Kuaishou\",\"platformAdId\":\"ks-reward-9101\",\"adId\":\"txad-uid-[0-9a-f]+\".*\"ecpm\":\"20\"", s[6]);
            Assert.Contains("TXADShowRewardedVideoAd", run.Native);
            // The online-task popup is absent after the second hint (s[7]) and present after the
            // third (s[8]).
            Assert.DoesNotContain("Pop_AnswerRightRedPacket_ZaiXian", s[7]);
            Assert.Contains("Pop_AnswerRightRedPacket_ZaiXian", s[8]);
        }

        [Fact]
        public void Combo_BelowFullAToastThatVanishes_FullClaimsTheReward()
        {
            // Sixteen commands: combo is s[3] (a toast, since the bar is not full), and wait 2 is
            // s[4] (toast gone). The popup is at s[10], slider=1 at s[14], and the second combo,
            // s[15], gives 0.20. Closing it at s[16] raises the balance from 0.30 to 0.50.
            string[] s = ExampleRun.Play("wait 4;close;combo;wait 2;a;close;wait 3;b;close;a;close;b;close;a;combo;close").Steps;
            Assert.Contains("text=\"还未满足条件,快快去答题哦\"", s[3]);
            Assert.DoesNotContain("还未满足条件", s[4]);
            Assert.Contains("Pop_AnswerRightRedPacket_TianJiang", s[10]);
            Assert.Contains("slider=1", s[14]);
            Assert.Matches("Pop_UserRewardPage .*\n.*\n +Reward .*text=\"0.20元\"", s[15]);
            Assert.Contains("Money @190,1810 text=\"0.50元\"", s[16]);
            Assert.Matches("parentOfCurrency .*\n +Coin @", s[16]);
        }

        [Fact]
        public void IdolNotice_AfterTheSixthAnswerHiddenByTheRedPacketTab()
        {
            // The answers are the a in NewPlayerDone, then b, a, b, a, a. The notice is missing
            // after the fifth (s[12]) and shown after the sixth (s[13]), and it is gone once tab 1
            // and tab 0 have been visited (s[15]).
            string[] s = ExampleRun.Play(NewPlayerDone + ";b;close;a;close;b;close;a;a;tab 1;tab 0").Steps;
            Assert.DoesNotContain("IdolNotice", s[12]);
            Assert.Contains("IdolNotice", s[13]);
            Assert.DoesNotContain("IdolNotice", s[15]);
        }

        [Fact]
        public void Tabs_AnswerPageWithInterstitialRedPacketGroupAndMinePage()
        {
            // Tab 1 (s[3]) shows the red-packet group with its tab scaled to x1.2. Tab 2 (s[4])
            // shows the mine page, and tab 0 (s[5]) the answer page again.
            ExampleRun run = ExampleRun.Play("wait 4;close;tab 1;tab 2;tab 0");
            string[] s = run.Steps;
            Assert.Contains("TwoView", s[3]);
            Assert.Contains("RedPacketFullView", s[3]);
            Assert.DoesNotContain("OneView", s[3]);
            Assert.Matches("Tab1 .* x1.2 ", s[3]);
            Assert.Contains("ThreeView", s[4]);
            Assert.Contains("OneView", s[5]);
            // Over the whole run the native trace holds two interstitial shows.
            Assert.Equal(2, Count(run.Native, "TXADShowInterstitialAd("));
        }

        [Fact]
        public void Withdraw_OpensTheViewAndHidesTheHand()
        {
            // The hand shown after NewPlayerDone (s[5]) is gone once withdraw opens its view
            // (s[6]).
            string[] s = ExampleRun.Play(NewPlayerDone + ";withdraw").Steps;
            Assert.Contains("Hand @", s[5]);
            Assert.DoesNotContain("Hand @", s[6]);
            Assert.Contains("Pop_WithDraw", s[6]);
        }

        [Fact]
        public void AnswerRedPacket_ClaimedAfterTheVideoRaisesTheBalanceAndBringsTheNextQuestion()
        {
            // Claiming after the video posts video_answer_right_reward, closes the packet and adds
            // 0.01 to 0.30, giving 0.31. Question 3 comes next.
            string[] s = ExampleRun.Play(NewPlayerDone + ";b;get").Steps;
            Assert.Contains("Pop_AnswerRightRedPacket ", s[6]);
            Assert.Contains("\"missionId\":\"video_answer_right_reward\"", s[7]);
            Assert.DoesNotContain("Pop_AnswerRightRedPacket ", s[7]);
            Assert.Contains("Money @190,1810 text=\"0.31元\"", s[7]);
            Assert.Contains("text=\"第3题\"", s[7]);
        }

        [Fact]
        public void OnlineTask_ClaimedAfterSixtySecondsRaisesTheBalance()
        {
            // After 61 s the balance is still 0.00 (s[3]). Claiming at s[4] raises it to 0.02 and
            // removes the popup.
            string[] s = ExampleRun.Play("wait 4;close;wait 61;get").Steps;
            Assert.Contains("Money @190,1810 text=\"0.00元\"", s[3]);
            Assert.Contains("Money @190,1810 text=\"0.02元\"", s[4]);
            Assert.DoesNotContain("Pop_AnswerRightRedPacket_ZaiXian", s[4]);
        }

        [Fact]
        public void OnlineTask_EverySixtySecondsButNotOnTopOfItself()
        {
            // 55 s is too early (s[3]). After 65 s one popup shows (s[4]), and after another 60 s
            // there is still exactly one, not two stacked (s[5]).
            string[] s = ExampleRun.Play("wait 4;close;wait 55;wait 10;wait 60").Steps;
            Assert.DoesNotContain("Pop_AnswerRightRedPacket_ZaiXian", s[3]);
            Assert.Equal(1, Count(s[4], "Pop_AnswerRightRedPacket_ZaiXian"));
            Assert.Equal(1, Count(s[5], "Pop_AnswerRightRedPacket_ZaiXian"));
        }

        [Fact]
        public void FloatingPacket_ItsCoinFliesToTheBalance()
        {
            // Tapping packet 0 removes sp0 at s[3], and one second later the coin has arrived
            // (s[4]).
            string[] s = ExampleRun.Play("wait 4;close;packet 0;wait 1").Steps;
            Assert.DoesNotContain("sp0", s[3]);
            Match coin = Regex.Match(s[3], "parentOfCurrency .*\n +Coin @(\\d+),(\\d+)");
            // The coin must be strictly between the balance at 190,1810 and sp0 at 340,1110, hence
            // x from 191 to 339 and y from 1111 to 1809.
            Assert.InRange(int.Parse(coin.Groups[1].Value), 191, 339);
            Assert.InRange(int.Parse(coin.Groups[2].Value), 1111, 1809);
            Assert.DoesNotMatch("parentOfCurrency .*\n +Coin @", s[4]);
        }

        [Fact]
        public void MinePage_SwitchesKeptForTheNextStartProfileLinksCancelAndQuit()
        {
            string prefs = System.IO.Path.GetTempFileName();
            // Eleven commands: tab 2 is s[2], then one step each for sound, push, push, agreement,
            // privacy, service, cancel-account and quit-game, up to s[10].
            string[] s = ExampleRun.Play("wait 4;tab 2;sound;push;push;agreement;privacy;service;cancel-account;quit-game;screen", "--prefs", prefs).Steps;
            Assert.Matches("Name .*text=\"游客\\d{4}\"", s[2]);
            Assert.Matches("ID .*text=\"1000\\d\\d\"", s[2]);
            Assert.Contains("Avatar @240,1660 sprite=Sprite 64x64 mesh=102v/100t", s[2]);
            Assert.Matches("SoundSwitch .*\n +Knob @810,1360 sprite=switch_off", s[3]);
            Assert.Contains("MAudioManager @0,0 volume=0 volume=0", s[3]);
            Assert.Matches("PushSwitch .*\n +Knob @810,1210 sprite=switch_off", s[4]);
            Assert.Matches("PushSwitch .*\n +Knob @870,1210 sprite=switch_on", s[5]);
            Assert.Contains("OpenURL: https://policy.answer.example/user-agreement", s[6]);
            Assert.Contains("OpenURL: https://policy.answer.example/privacy-policy", s[7]);
            Assert.Contains("UdeskHelper.EnterUdesk", s[8]);
            Assert.Contains("Pop_ZhuXiao", s[9]);
            Assert.Matches("ReportEndPlay\\(1, uncompleted, \\d+\\)\nApplication.Quit", s[10]);
            // Only eleven steps, s[0] to s[10]: quit-game ends the program, so the trailing screen
            // command prints nothing.
            Assert.Equal(11, s.Length);
            // Sound off with push on: the next start keeps the sound muted.
            string again = ExampleRun.Play("wait 4;tab 2", "--prefs", prefs).Steps[2];
            Assert.Matches("SoundSwitch .*\n +Knob @810,1360 sprite=switch_off", again);
            Assert.Matches("PushSwitch .*\n +Knob @870,1210 sprite=switch_on", again);
            Assert.Contains("MAudioManager @0,0 volume=0 volume=0", again);
        }

        [Fact]
        public void Barrage_MessagesScrollOffToTheLeft()
        {
            // Three barrage messages are on screen at s[1], and 16 s later all have scrolled off.
            string[] s = ExampleRun.Play("wait 4;wait 16").Steps;
            Assert.Equal(3, Count(s[1], "BarragePer @"));
            Assert.Equal(0, Count(s[2], "BarragePer @"));
        }

        [Fact]
        public void DragBackground_DragAndWheelZoomStayWithinBounds()
        {
            // A drag far past the edge leaves the background at 700,720. Wheel 30 stops at x1.2
            // and wheel -60 at x0.8, which moves it to 560,960. The click leaves a marker at
            // 100,200.
            string[] s = ExampleRun.Play("wait 4;drag 540 960 2000 300;wheel 30;wheel -60;click 100 200").Steps;
            Assert.Contains("DragBg @700,720 sprite", s[2]);
            Assert.Contains("DragBg @700,720 x1.2 sprite", s[3]);
            Assert.Contains("DragBg @560,960 x0.8 sprite", s[4]);
            Assert.Contains("TouchMarker @100,200", s[5]);
        }

        [Fact]
        public void DragBackground_PinchZoomStaysWithinBoundsOnAndroid()
        {
            // On Android a pinch that widens from 200 to 400 zooms to x1.2, and one that narrows
            // from 400 to 100 zooms to x0.8, the background staying at 540,960.
            string[] s = ExampleRun.Play("wait 4;touch 100 100;pinch 200 400;pinch 400 100", "--android").Steps;
            Assert.Contains("TouchMarker @100,100", s[2]);
            Assert.Contains("DragBg @540,960 x1.2 sprite", s[3]);
            Assert.Contains("DragBg @540,960 x0.8 sprite", s[4]);
        }
    }
}
