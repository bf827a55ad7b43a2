// Stand-in for the quiz game's HTTP server: an HttpListener on 127.0.0.1 that answers MNetManager's POSTs and serves placeholder media.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace AnswerServer
{
    public class ApiServer : IDisposable
    {
        // A 64x64 white PNG, served as every avatar.
        private static readonly byte[] AvatarPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAIAAAAlC+aJAAAAS0lEQVR42u3PMQ0AAAwDoPo33UrYvQQckD4XAQEBAQEBAQEBAQEBAQEBAQEBAQEB" +
            "AQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAYHLAMpT0sIcNbcEAAAAAElFTkSuQmCC");

        // One silent MPEG-1 Layer III frame (128 kbit/s, 44.1 kHz: 417 bytes, all-zero side info and data).
        private static readonly byte[] SilentMp3 = MakeSilentMp3();

        private readonly GameRules rules;
        private readonly CancellationTokenSource stopping = new CancellationTokenSource();
        private HttpListener listener;

        public ApiServer()
        {
            rules = new GameRules(() => Domain);
        }

        /// <summary>"http://127.0.0.1:&lt;port&gt;" once started; MNetManager posts to Domain + path.</summary>
        public string Domain { get; private set; }

        /// <summary>How long each POST's reply is held back after the request has been handled.</summary>
        public TimeSpan ReplyDelay { get; set; } = TimeSpan.Zero;

        public void Start()
        {
            if (listener != null)
            {
                throw new InvalidOperationException("already started");
            }
            for (int attempt = 1; ; attempt++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                HttpListener candidate = new HttpListener();
                candidate.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    candidate.Start();
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    // The port was taken between the probe and the listener: try another one.
                    candidate.Close();
                    continue;
                }
                listener = candidate;
                Domain = "http://127.0.0.1:" + port;
                break;
            }
            HttpListener running = listener;
            Task.Run(() => AcceptLoop(running));
        }

        public void Dispose()
        {
            stopping.Cancel();
            if (listener != null)
            {
                listener.Close();
            }
        }

        private async Task AcceptLoop(HttpListener running)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await running.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!running.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private async Task Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            try
            {
                if (request.HttpMethod == "POST" && rules.Knows(path))
                {
                    string raw;
                    using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        raw = await reader.ReadToEndAsync().ConfigureAwait(false);
                    }
                    string reply = rules.Handle(path, raw);
                    TimeSpan delay = ReplyDelay;
                    if (delay > TimeSpan.Zero)
                    {
                        await Task.Delay(delay, stopping.Token).ConfigureAwait(false);
                    }
                    Send(context, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply));
                }
                else if (request.HttpMethod == "GET" && path == "/avatar.png")
                {
                    Send(context, 200, "image/png", AvatarPng);
                }
                else if (request.HttpMethod == "GET" && path.StartsWith("/voice/", StringComparison.Ordinal) && path.EndsWith(".mp3", StringComparison.Ordinal))
                {
                    Send(context, 200, "audio/mpeg", SilentMp3);
                }
                else
                {
                    Send(context, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found"));
                }
            }
            catch (Exception)
            {
                // The client gave up (time-out) or the server is stopping: drop the connection.
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Send(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static byte[] MakeSilentMp3()
        {
            byte[] frame = new byte[417];
            frame[0] = 0xFF;
            frame[1] = 0xFB;
            frame[2] = 0x90;
            frame[3] = 0x44;
            return frame;
        }
    }
}
