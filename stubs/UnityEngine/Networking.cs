// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, DownloadHandlerBuffer,
// UploadHandlerRaw): real HTTP through HttpClient, sent in the background; the operation that
// SendWebRequest returns is done, for a coroutine to go on, when the response or the failure arrives.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }
        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        // Lets the request go, with its handlers and their data (Unity disposes the handlers too).
        public void Dispose()
        {
            if (downloadHandler != null) downloadHandler.m_Data = null;
            downloadHandler = null;
            uploadHandler = null;
        }

        /// <summary>
        /// Each call sends the request again, with a fresh message and a fresh operation. Unity
        /// instead throws InvalidOperationException when a request that has already been sent is
        /// sent a second time.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var msg = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                m_Headers.TryGetValue("Content-Type", out string type);
                msg.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(type ?? "application/octet-stream");
            }
            foreach (var h in m_Headers)
                if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            DownloadHandler download = downloadHandler;
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage res = await s_Client.SendAsync(msg))
                    {
                        byte[] body = await res.Content.ReadAsByteArrayAsync();
                        if (download != null) download.m_Data = body;
                        int code = (int)res.StatusCode;
                        if (code >= 400)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + code + " " + res.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.InnerException?.Message ?? e.Message;
                }
                op.m_Done = true;
            });
            return op;
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal volatile bool m_Done;
        public override bool isDone { get { return m_Done; } }
    }

    public abstract class DownloadHandler
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
