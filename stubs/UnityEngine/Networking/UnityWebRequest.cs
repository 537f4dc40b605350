// Stand-in for UnityEngine.Networking's UnityWebRequest and UnityWebRequestAsyncOperation. There
// is no network: a request goes to the in-process handler registered for its host with the
// stand-in-only UnityWebRequest.RegisterHandler (cleared on Engine.Resetting) and completes on a
// later frame. No handler for the host gives isNetworkError; a code of 400 or more gives
// isHttpError. An asset bundle URL ("bundle://<name>", see AssetBundles.Utility) needs no handler
// and loads a blank placeholder AssetBundle into a DownloadHandlerAssetBundle.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        // Scheme of the placeholder asset bundle URLs.
        internal const string BundleScheme = "bundle://";

        private static readonly Dictionary<string, Func<UnityWebRequest, (long code, byte[] body)>> handlers =
            new Dictionary<string, Func<UnityWebRequest, (long code, byte[] body)>>(StringComparer.OrdinalIgnoreCase);

        private bool sent;
        private bool disposed;

        static UnityWebRequest()
        {
            Engine.Resetting += () => handlers.Clear();
        }

        public UnityWebRequest(string url) : this(url, "GET")
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = string.IsNullOrEmpty(method) ? "GET" : method;
        }

        // Stand-in only: answers every request whose URL has this host (name, or name:port) with
        // the handler's status code and body. A handler that throws answers 500.
        public static void RegisterHandler(string host, Func<UnityWebRequest, (long code, byte[] body)> handler)
        {
            if (handler == null)
            {
                handlers.Remove(host);
            }
            else
            {
                handlers[host] = handler;
            }
        }

        public string url { get; set; }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public bool isDone { get; private set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get; private set; }

        public string error { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; a request can be sent only once");
            }
            sent = true;
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            operation.Begin(Perform);
            return operation;
        }

        // Disposing a request still in flight aborts it.
        public void Dispose()
        {
            disposed = true;
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }

        // Runs when the operation completes: asks the handler and fills the response.
        private void Perform()
        {
            try
            {
                if (disposed)
                {
                    Fail("Request aborted");
                    return;
                }
                if (url != null && url.StartsWith(BundleScheme, StringComparison.OrdinalIgnoreCase))
                {
                    string bundleName = url.Substring(BundleScheme.Length);
                    if (downloadHandler is DownloadHandlerAssetBundle bundleHandler)
                    {
                        bundleHandler.Receive(new AssetBundle(bundleName));
                    }
                    else
                    {
                        downloadHandler?.Receive(new byte[0]);
                    }
                    return;
                }
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || string.IsNullOrEmpty(uri.Host))
                {
                    Fail("Cannot resolve destination host");
                    return;
                }
                Func<UnityWebRequest, (long code, byte[] body)> handler;
                if (!handlers.TryGetValue(uri.Authority, out handler) && !handlers.TryGetValue(uri.Host, out handler))
                {
                    Fail("Cannot resolve destination host");
                    return;
                }
                (long code, byte[] body) answer;
                try
                {
                    answer = handler(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    answer = (500, new byte[0]);
                }
                if (answer.code >= 400)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + answer.code + " " + ReasonPhrase(answer.code);
                }
                if (downloadHandler is DownloadHandlerAssetBundle)
                {
                    if (!isHttpError)
                    {
                        error = "Failed to decode downloaded data as an AssetBundle";
                    }
                }
                else
                {
                    downloadHandler?.Receive(answer.body ?? new byte[0]);
                }
            }
            finally
            {
                isDone = true;
            }
        }

        private void Fail(string message)
        {
            isNetworkError = true;
            error = message;
        }

        private static string ReasonPhrase(long code)
        {
            if (code < 100 || code > 999)
            {
                return "Unknown";
            }
            using (HttpResponseMessage message = new HttpResponseMessage((HttpStatusCode)code))
            {
                return message.ReasonPhrase ?? "Unknown";
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }

    // Stand-in for UploadHandler: the body sent with a request.
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public byte[] data
        {
            get { return payload; }
        }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }

    // Stand-in for DownloadHandler: receives the response body when the request completes.
    public class DownloadHandler : IDisposable
    {
        private byte[] received;

        public byte[] data
        {
            get { return received; }
        }

        public string text
        {
            get { return received == null ? null : System.Text.Encoding.UTF8.GetString(received); }
        }

        internal virtual void Receive(byte[] body)
        {
            received = body;
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    // Receives a bundle; the CRC is not checked (the stand-in bundles are blank placeholders).
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private AssetBundle bundle;

        public DownloadHandlerAssetBundle(string url, uint crc)
        {
        }

        public AssetBundle assetBundle
        {
            get { return bundle; }
        }

        internal void Receive(AssetBundle loaded)
        {
            bundle = loaded;
            base.Receive(new byte[0]);
        }
    }
}
