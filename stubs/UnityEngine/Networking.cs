// Stand-in for Unity's UnityWebRequest: real GET through HttpClient to loopback hosts, file:// reads the file;
// any other host fails at once with a network error (this machine has no other network).
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Done() => MarkDone();
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient _client = new HttpClient();

        readonly string _url;

        public UnityWebRequest(string url)
        {
            _url = url;
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation Send()
        {
            var op = new UnityWebRequestAsyncOperation();
            bool ok = Uri.TryCreate(_url, UriKind.Absolute, out var uri) && (uri.IsFile || (uri.IsLoopback && uri.Scheme.StartsWith("http")));
            // A failure or a file read finishes before Send returns, so isDone is already true;
            // Unity's request completes on a later frame.
            if (!ok || (uri.IsFile && !File.Exists(uri.LocalPath)))
            {
                Finish(op, 0, null);
            }
            else if (uri.IsFile)
            {
                Finish(op, 200, File.ReadAllBytes(uri.LocalPath));
            }
            else
            {
                Task.Run(async () =>
                {
                    try
                    {
                        using (var resp = await _client.GetAsync(uri))
                        {
                            Finish(op, (long)resp.StatusCode, await resp.Content.ReadAsByteArrayAsync());
                        }
                    }
                    catch (Exception)
                    {
                        Finish(op, 0, null);
                    }
                });
            }
            return op;
        }

        void Finish(UnityWebRequestAsyncOperation op, long code, byte[] body)
        {
            responseCode = code;
            downloadHandler.data = body;
            isNetworkError = code == 0;
            Thread.MemoryBarrier();
            op.Done();
        }

        /// <summary>
        /// Empty: a pending request still completes, whereas Unity's Dispose aborts it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
