using System;
using AnswerServer;
using LitJson;
using Xunit;

// The game keeps static state (events, singletons): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The one server stand-in of the test process: MNetManager reads its domain once.</summary>
    static class TestServer
    {
        public static readonly ApiServer Server = new ApiServer();

        static TestServer()
        {
            Server.Start();
            Environment.SetEnvironmentVariable("ANSWER_API_DOMAIN", Server.Domain);
            JsonMapper.RegisterImporter<int, string>(i => i.ToString());
            JsonMapper.RegisterImporter<double, float>(d => (float)d);
        }
    }
}
