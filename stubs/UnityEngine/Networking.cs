// Stand-in for Unity's UnityWebRequest: real HTTP through HttpClient; a frame waits for the requests sent before it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        internal Task<HttpResponseMessage> task;
        internal CancellationTokenSource cancel;

        internal override void WaitDone()
        {
            if (isDone) return;
            try
            {
                task.Wait();
                HttpResponseMessage response = task.Result;
                request.responseCode = (long)response.StatusCode;
                if (request.downloadHandler != null) request.downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                if (request.responseCode >= 400)
                {
                    request.isHttpError = true;
                    request.error = "HTTP/1.1 " + request.responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (AggregateException e)
            {
                request.isNetworkError = true;
                request.error = e.InnerException is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            request.isDone = true;
            isDone = true;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public bool isNetworkError { get; internal set; }
        public bool isHttpError { get; internal set; }
        public string error { get; internal set; }
        public long responseCode { get; internal set; }
        public bool isDone { get; internal set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        /// <summary>The handlers and their data go with the request.</summary>
        public void Dispose() { uploadHandler = null; downloadHandler = null; }

        /// <summary>
        /// Sending twice is not checked here, unlike Unity, which throws InvalidOperationException
        /// when a request is sent a second time.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
            }
            foreach (KeyValuePair<string, string> h in headers)
            {
                if (message.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { request = this };
            op.cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            op.task = client.SendAsync(message, op.cancel.Token);
            EngineHost.pendingOps.Add(op);
            return op;
        }
    }
}
