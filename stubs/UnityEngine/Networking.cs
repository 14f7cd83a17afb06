// Part of the stand-in for the Unity engine: UnityWebRequest and WWW, real HTTP through one HttpClient in the background.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    internal static class Http
    {
        /// <summary>
        /// Every request here stops after 30 seconds and reports "Request timeout", whereas a
        /// UnityWebRequest has timeout 0 by default and waits with no limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        internal static int pending;
        internal static readonly SemaphoreSlim arrived = new SemaphoreSlim(0);
        internal static int generation;

        internal sealed class Reply
        {
            public long code;
            public string reason;
            public byte[] body = Array.Empty<byte>();
            public Dictionary<string, string> headers = new Dictionary<string, string>();
            public string failure;
        }

        // Starts the request; `done` runs on the main thread, at the start of a frame, once the answer is there.
        internal static void Send(string method, string url, byte[] body, Dictionary<string, string> headers, Action<Reply> done)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                World.mainThread.Enqueue(() => done(new Reply { failure = "Cannot resolve destination host" }));
                return;
            }
            int gen = generation;
            Interlocked.Increment(ref pending);
            Task.Run(async () =>
            {
                var reply = new Reply();
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), url);
                    if (body != null) msg.Content = new ByteArrayContent(body);
                    foreach (var h in headers)
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                        {
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    using HttpResponseMessage res = await client.SendAsync(msg);
                    reply.code = (long)res.StatusCode;
                    reply.reason = res.ReasonPhrase;
                    reply.body = await res.Content.ReadAsByteArrayAsync();
                    foreach (var h in res.Headers.Concat(res.Content.Headers))
                        reply.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                }
                catch (TaskCanceledException) { reply.failure = "Request timeout"; }
                catch (Exception) { reply.failure = "Cannot connect to destination host"; }
                if (gen == generation) World.mainThread.Enqueue(() => done(reply));
                Interlocked.Decrement(ref pending);
                arrived.Release();
            });
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        Http.Reply reply;

        public WWW(string url)
        {
            this.url = url;
            Http.Send("GET", url, null, new Dictionary<string, string>(), r => reply = r);
        }

        public string url { get; }
        public bool isDone => reply != null;

        // Lets go of the answer's body and headers.
        public void Dispose() => reply = null;

        public override bool keepWaiting => !isDone;
        public byte[] bytes => reply?.body ?? Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);

        public string error =>
            reply == null ? null : reply.failure ?? (reply.code >= 400 ? reply.code + " " + reply.reason : null);

        // Upper-case keys, as Unity gives them, with the status line under "STATUS".
        public Dictionary<string, string> responseHeaders
        {
            get
            {
                if (reply == null || reply.failure != null) return new Dictionary<string, string>();
                return new Dictionary<string, string>(reply.headers) { ["STATUS"] = "HTTP/1.1 " + reply.code + " " + reply.reason };
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] payload;
        public byte[] data => payload;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public abstract class DownloadHandler
    {
        internal byte[] received;
        public byte[] data => received;
        public string text => received == null ? null : Encoding.UTF8.GetString(received);
        internal virtual void Received(byte[] body) => received = body;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }

        internal override void Received(byte[] body)
        {
            base.Received(body);
            texture = new Texture2D(0, 0);
            texture.LoadImage(body);
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Http.Reply reply;

        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => reply != null;
        public long responseCode => reply?.code ?? 0;
        public string error => reply == null ? null : reply.failure ?? (reply.code >= 400 ? "HTTP/1.1 " + reply.code + " " + reply.reason : null);

        // Lets go of the answer and of the handlers with their buffers.
        public void Dispose()
        {
            reply = null;
            uploadHandler = null;
            downloadHandler = null;
        }

        public void SetRequestHeader(string name, string value)
        {
            if (value != null) headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call starts a fresh send through Http.Send, whereas Unity throws when
            // SendWebRequest is called a second time on the same request.
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Http.Send(method, url, uploadHandler?.data, headers, r =>
            {
                if (r.failure == null) downloadHandler?.Received(r.body);
                reply = r;
                op.Complete();
            });
            return op;
        }
    }
}
