// Stand-in for Unity's WWW: downloads with HttpClient (the http_proxy setting can point it at this
// machine), with a timeout. A finished image gives a Texture2D of the size its PNG or JPEG header
// tells; a body that is no such image gives Unity's 8x8 unnamed error texture.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWW : IDisposable {
        /// <summary>
        /// Counts downloads that have started but that isDone has not yet seen finish. Unity's WWW
        /// has no such member. It falls only when isDone, which Dispose also reads, first finds the
        /// task completed.
        /// </summary>
        internal static int pending;
        CancellationTokenSource cancel_ = new CancellationTokenSource();
        Task<byte[]> task_;
        string error_;
        byte[] bytes_;
        bool done_;

        public WWW(string url) {
            Interlocked.Increment(ref pending);
            HttpClientHandler handler = new HttpClientHandler();
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            handler.UseProxy = !string.IsNullOrEmpty(proxy);
            if (handler.UseProxy) {
                handler.Proxy = new WebProxy(proxy);
            }
            HttpClient client = new HttpClient(handler);
            client.Timeout = TimeSpan.FromSeconds(30);
            task_ = Task.Run(async () => {
                HttpResponseMessage response = await client.GetAsync(url, cancel_.Token);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync(cancel_.Token);
            });
        }

        public bool isDone {
            get {
                if (!done_ && task_.IsCompleted) {
                    done_ = true;
                    Interlocked.Decrement(ref pending);
                    if (task_.IsCompletedSuccessfully) {
                        bytes_ = task_.Result;
                    } else {
                        error_ = task_.IsCanceled ? "aborted" : task_.Exception.GetBaseException().Message;
                    }
                }
                return done_;
            }
        }

        public string error { get { return isDone ? error_ : null; } }
        public byte[] bytes { get { return isDone && bytes_ != null ? bytes_ : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture {
            get {
                byte[] b = bytes;
                int w = 8, h = 8;
                bool image = false;
                if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') {
                    w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                    h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                    image = true;
                }
                for (int i = 2; !image && b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < b.Length; i += 2 + ((b[i + 2] << 8) | b[i + 3])) {
                    if (b[i] == 0xFF && b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3) {
                        h = (b[i + 5] << 8) | b[i + 6];
                        w = (b[i + 7] << 8) | b[i + 8];
                        image = true;
                    }
                }
                Texture2D t = new Texture2D(w, h);
                t.name = image ? "www" : string.Empty;
                return t;
            }
        }

        public void Dispose() {
            cancel_.Cancel();
            while (!task_.IsCompleted) {
                Thread.Sleep(1);
            }
            bool unused = isDone;
        }
    }
}
