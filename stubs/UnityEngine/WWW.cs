// Stand-in for UnityEngine.WWW: real HTTP through HttpClient; a host other than this machine is reached at the server stand-in (setting GAME_SERVER_URL).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly CancellationTokenSource mCancel = new CancellationTokenSource();
        readonly Dictionary<string, string> mResponseHeaders = new Dictionary<string, string>();
        volatile bool mDone;
        byte[] mBytes = new byte[0];
        string mError;

        public WWW(string url) : this(url, null, null, null) { }

        public WWW(string url, WWWForm form) : this(url, null, null, form) { }

        public WWW(string url, byte[] postData) : this(url, postData, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, WWWForm form)
        {
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(postData == null && form == null ? HttpMethod.Get : HttpMethod.Post, Route(url));
            }
            catch (Exception e)
            {
                mError = e.Message;
                mDone = true;
                return;
            }
            if (form != null) request.Content = form.CreateContent();
            else if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (KeyValuePair<string, string> pair in headers)
                    if (!request.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(pair.Key);
                        request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                    }
            Task.Run(() => Send(request));
        }

        static string Route(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server)) server = "http://127.0.0.1:5080/";
            if (!server.EndsWith("/")) server += "/";
            Uri uri = new Uri(url);
            if (uri.IsLoopback || url.StartsWith(server)) return url;
            return server + uri.Host + uri.PathAndQuery;
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await sClient.SendAsync(request, mCancel.Token))
                {
                    lock (mResponseHeaders)
                    {
                        mResponseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        foreach (var header in response.Headers) mResponseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                        foreach (var header in response.Content.Headers) mResponseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                    }
                    mBytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException)
            {
                mError = mCancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException)
            {
                mError = "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
            finally
            {
                request.Dispose();
                mDone = true;
            }
        }

        public bool isDone { get { return mDone; } }

        public override bool keepWaiting { get { return !mDone; } }

        public string error { get { return mDone ? mError : null; } }

        public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Dictionary<string, string> responseHeaders
        {
            get { lock (mResponseHeaders) return new Dictionary<string, string>(mResponseHeaders); }
        }

        public void Dispose()
        {
            if (!mDone) mCancel.Cancel();
        }
    }
}
