// Stand-in for the quiz game server's storage: the state kept per device, the chat messages and the question bank.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace AnswerServer
{
    /// <summary>What the server keeps for one device_id. Coins are in 1/10000 yuan.</summary>
    internal class User
    {
        public string Id;
        public string Name;
        public string Avatar;
        public string WechatOpenid = "";
        public string WechatNickname = "";
        public string WechatHeadimgurl = "";
        public int Coin;
        public bool IsNew = true;
        public int Level = 1;
        public int CorrectCount;
        public int Streak;
        public int TipVideos;
        public int Withdrawn;
    }

    internal class ChatMessage
    {
        public int ReqId;
        public string GroupId;
        public string UserId;
        public string Message;
    }

    internal class Question
    {
        public string Topic;
        public string[] Optional;
        public string[] Part;
        public string Answer;
        public string Voice;

        /// <summary>Reads the questions.json shipped inside this assembly.</summary>
        public static List<Question> LoadBank()
        {
            List<Question> bank = new List<Question>();
            Assembly assembly = typeof(Question).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("AnswerServer.questions.json"))
            using (JsonDocument doc = JsonDocument.Parse(stream))
            {
                foreach (JsonElement q in doc.RootElement.EnumerateArray())
                {
                    JsonElement options = q.GetProperty("optionals");
                    Question question = new Question
                    {
                        Topic = q.GetProperty("topic").GetString(),
                        Optional = new string[options.GetArrayLength()],
                        Part = new string[options.GetArrayLength()],
                        Answer = q.GetProperty("answer").GetString(),
                        Voice = q.GetProperty("voice").GetString(),
                    };
                    for (int i = 0; i < question.Optional.Length; i++)
                    {
                        question.Optional[i] = options[i].GetProperty("optional").GetString();
                        question.Part[i] = options[i].GetProperty("part").GetString();
                    }
                    bank.Add(question);
                }
            }
            return bank;
        }
    }
}
