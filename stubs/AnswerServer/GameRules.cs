// Stand-in for the quiz game server's API logic: one handler per MNetManager path, replies computed from the request and the kept state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace AnswerServer
{
    internal class GameRules
    {
        public const string UnBindPath = "/app_login/api/v1/unBind";
        public const string RegisterPath = "/app_login/api/v1/register";

        private const int StreakGoal = 5;
        private const int StreakBonus = 2000;
        private const int NewUserBonus = 3000;
        // Coins credited per unit of ecpm for a red packet whose value is the ad's ecpm.
        private const int CoinsPerEcpm = 10;
        private const string WindfallMission = "video_differ_reward_windfall_ecpm";
        private const string OnlineMission = "video_differ_reward_online_ecpm";

        private static readonly string[] WithdrawIds = { "withdraw_03", "withdraw_1", "withdraw_5" };
        private static readonly int[] WithdrawCoins = { 3000, 10000, 50000 };

        private readonly object gate = new object();
        private readonly Func<string> domain;
        private readonly List<Question> questions = Question.LoadBank();
        private readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private readonly List<ChatMessage> chat = new List<ChatMessage>();
        private readonly Dictionary<string, Func<Request, User, string>> routes;

        public GameRules(Func<string> domain)
        {
            this.domain = domain;
            routes = new Dictionary<string, Func<Request, User, string>>
            {
                { RegisterPath, (r, u) => Reply.Ok(Profile(u)) },
                { "/app_login/api/v1/bind", Bind },
                { UnBindPath, UnBind },
                { "/app_login/api/v1/logout", (r, u) => Reply.Ok(Reply.Obj()) },
                { "/ques/api/v1/home/page", Page },
                { "/ques/api/v1/next/info", Info },
                { "/ques/api/v1/finish", Finish },
                { "/ques/api/v1/stop/consecutive", StopConsecutive },
                { "/ques/api/v1/cancel/popup", (r, u) => Reply.Ok(Reply.Obj()) },
                { "/mission/api/v1/submit", Submit },
                { "/withdraw/api/coin/list", WithdrawList },
                { "/withdraw/api/v1/get_info", (r, u) => Reply.Ok(Reply.Obj("coin", u.Coin, "withdrawn", u.Withdrawn)) },
                { "/withdraw/api/entry/pay/request_withdraw", RequestWithdraw },
                { "/video/api/v1/finish", VideoFinish },
                { "/chat/api/v1/group/news", ChatNews },
                { "/chat/api/v1/chat", ChatSend },
                { "/landing/saveData", (r, u) => Reply.Ok(Reply.Obj()) },
            };
        }

        public bool Knows(string path)
        {
            return routes.ContainsKey(path);
        }

        /// <summary>The reply text for a POST of <paramref name="raw"/> to a known path.</summary>
        public string Handle(string path, string raw)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(raw);
            }
            catch (JsonException)
            {
                return Reply.Fail(1000, "参数错误");
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    return Reply.Fail(1000, "参数错误");
                }
                Request request = new Request(raw, doc.RootElement);
                if (!request.SignIsValid(path == UnBindPath))
                {
                    return Reply.Fail(1001, "签名错误");
                }
                lock (gate)
                {
                    string device = request.Str("device_id");
                    if (device == "")
                    {
                        return Reply.Fail(1008, "设备信息缺失,请重试");
                    }
                    if (!users.TryGetValue(device, out User user))
                    {
                        if (path != RegisterPath)
                        {
                            return Reply.Fail(1007, "用户不存在,请先登录");
                        }
                        user = NewUser();
                        users.Add(device, user);
                    }
                    return routes[path](request, user);
                }
            }
        }

        private User NewUser()
        {
            string id = (100001 + users.Count).ToString(CultureInfo.InvariantCulture);
            return new User { Id = id, Name = "游客" + id.Substring(id.Length - 4), Avatar = domain() + "/avatar.png" };
        }

        private static Dictionary<string, object> Profile(User u)
        {
            return Reply.Obj("id", u.Id, "name", u.Name, "avatar", u.Avatar, "wechat_openid", u.WechatOpenid);
        }

        private string Bind(Request r, User u)
        {
            string code = r.Str("bind_code");
            if (code == "")
            {
                return Reply.Fail(1002, "绑定失败");
            }
            u.WechatOpenid = "wx_" + Request.Md5Hex(code).Substring(0, 16);
            u.WechatNickname = "微信用户";
            u.WechatHeadimgurl = u.Avatar;
            Dictionary<string, object> data = Profile(u);
            data.Add("wechat", Reply.Obj("headimgurl", u.WechatHeadimgurl, "nickname", u.WechatNickname));
            return Reply.Ok(data);
        }

        private string UnBind(Request r, User u)
        {
            u.WechatOpenid = "";
            u.WechatNickname = "";
            u.WechatHeadimgurl = "";
            return Reply.Ok(Profile(u));
        }

        private string Page(Request r, User u)
        {
            int least = WithdrawCoins[0];
            string tips = u.Coin >= least
                ? "可以提现了"
                : "再赚" + ((least - u.Coin) / 10000.0).ToString("0.00", CultureInfo.InvariantCulture) + "元就可以提现";
            List<object> floats = new List<object>();
            for (int i = 1; i <= 3; i++)
            {
                floats.Add(Reply.Obj("missionId", "float_" + i, "coin", 100 * i + 10 * (u.Level % 10)));
            }
            return Reply.Ok(Reply.Obj("coin", u.Coin, "isNew", u.IsNew, "tips", tips, "canWithdraw", u.Coin >= least, "floatCoinList", floats));
        }

        private static double StreakRate(User u)
        {
            return Math.Min(u.Streak, StreakGoal) / (double)StreakGoal;
        }

        private string Info(Request r, User u)
        {
            Question q = questions[(u.Level - 1) % questions.Count];
            List<object> optionals = new List<object>();
            for (int i = 0; i < q.Optional.Length; i++)
            {
                optionals.Add(Reply.Obj("optional", q.Optional[i], "part", q.Part[i]));
            }
            // Every 4th level brings a windfall packet, every 7th (when not a 4th) an online-task packet.
            string mission = u.Level % 4 == 0 ? WindfallMission : u.Level % 7 == 0 ? OnlineMission : "";
            bool full = u.Streak >= StreakGoal;
            return Reply.Ok(Reply.Obj(
                "currentLevel", u.Level,
                "topic", q.Topic,
                "optionals", optionals,
                "answer", q.Answer,
                "voice", domain() + q.Voice,
                "correctCount", u.CorrectCount,
                "consecutiveTips", full ? "连对红包可领取" : "再答对" + (StreakGoal - u.Streak) + "题领连对红包",
                "consecutiveRate", StreakRate(u),
                "consecutiveMissionId", "consecutive_reward",
                "tips", full ? "点击领取连对红包" : "已连对" + u.Streak + "题",
                "hasReward", mission != "",
                "missionId", mission));
        }

        private string Finish(Request r, User u)
        {
            int.TryParse(r.Str("level"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int level);
            bool counted = level == u.Level && r.Str("result") == "1";
            if (counted)
            {
                u.Level++;
                u.CorrectCount++;
                u.Streak++;
            }
            string mission = "", videoMission = "";
            int bonus = 0;
            if (u.IsNew)
            {
                mission = "new_user_reward";
                bonus = NewUserBonus;
            }
            else if (counted && u.CorrectCount % 2 == 0)
            {
                mission = "answer_right_reward";
                videoMission = "video_answer_right_reward";
                bonus = 100 + 10 * level;
            }
            return Reply.Ok(Reply.Obj(
                "hasReward", mission != "",
                "missionId", mission,
                "videoMissionId", videoMission,
                "bonus", bonus,
                "currentLevel", u.Level,
                "correctCount", u.CorrectCount,
                "consecutiveRate", StreakRate(u)));
        }

        private string StopConsecutive(Request r, User u)
        {
            u.Streak = 0;
            return Reply.Ok(Reply.Obj("consecutiveRate", StreakRate(u)));
        }

        private string Submit(Request r, User u)
        {
            string mission = r.Str("missionId");
            int credit;
            if (mission == "new_user_reward")
            {
                if (!u.IsNew)
                {
                    return Reply.Fail(1003, "新人红包已领取");
                }
                u.IsNew = false;
                credit = NewUserBonus;
            }
            else if (mission == "consecutive_reward")
            {
                if (u.Streak < StreakGoal)
                {
                    return Reply.Fail(1004, "连对红包还未满足条件");
                }
                u.Streak = 0;
                credit = StreakBonus;
            }
            else if (mission.EndsWith("_ecpm") && r.Str("bonus") == "")
            {
                double.TryParse(r.Str("ecpm"), NumberStyles.Float, CultureInfo.InvariantCulture, out double ecpm);
                credit = (int)Math.Round(Math.Max(ecpm, 0) * CoinsPerEcpm);
            }
            else if (!int.TryParse(r.Str("bonus"), NumberStyles.Integer, CultureInfo.InvariantCulture, out credit) || credit < 0)
            {
                credit = 0;
            }
            u.Coin += credit;
            return Reply.Ok(Reply.Obj("current_coin", u.Coin, "bonus", credit, "coin", u.Coin));
        }

        private string WithdrawList(Request r, User u)
        {
            List<object> list = new List<object>();
            for (int i = 0; i < WithdrawIds.Length; i++)
            {
                list.Add(Reply.Obj("mission_id", WithdrawIds[i], "coin", WithdrawCoins[i]));
            }
            return Reply.Ok(Reply.Obj("list", list));
        }

        private string RequestWithdraw(Request r, User u)
        {
            int index = Array.IndexOf(WithdrawIds, r.Str("mission_id"));
            if (index < 0)
            {
                return Reply.Fail(1005, "提现档位不存在");
            }
            if (WithdrawCoins[index] > u.Coin)
            {
                return Reply.Fail(1006, "余额不足");
            }
            u.Coin -= WithdrawCoins[index];
            u.Withdrawn += WithdrawCoins[index];
            return Reply.Ok(Reply.Obj("coin", u.Coin));
        }

        private string VideoFinish(Request r, User u)
        {
            if (r.Str("missionId") == "question_tip")
            {
                u.TipVideos++;
                return Reply.Ok(Reply.Obj("tips", "已为你排除错误答案", "missionId", u.TipVideos % 3 == 0 ? OnlineMission : ""));
            }
            return Reply.Ok(Reply.Obj("tips", "", "missionId", ""));
        }

        private string ChatNews(Request r, User u)
        {
            int.TryParse(r.Str("lastReqId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int last);
            List<object> list = new List<object>();
            foreach (ChatMessage m in chat)
            {
                if (m.ReqId > last)
                {
                    list.Add(ChatJson(m));
                }
            }
            return Reply.Ok(Reply.Obj("list", list));
        }

        private string ChatSend(Request r, User u)
        {
            ChatMessage m = new ChatMessage { ReqId = chat.Count + 1, GroupId = r.Str("groupId"), UserId = u.Id, Message = r.Str("message") };
            chat.Add(m);
            return Reply.Ok(ChatJson(m));
        }

        private static Dictionary<string, object> ChatJson(ChatMessage m)
        {
            return Reply.Obj("reqId", m.ReqId.ToString(CultureInfo.InvariantCulture), "groupId", m.GroupId, "userId", m.UserId, "message", m.Message);
        }
    }
}
