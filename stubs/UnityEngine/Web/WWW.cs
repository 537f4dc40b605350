// Stand-in for UnityEngine.WWW: a GET of the URL through the same in-process handlers as
// UnityWebRequest (see UnityWebRequest.RegisterHandler), done on a later frame; a coroutine can
// yield it until the download is done. error is null on success; texture decodes the body as an
// image (a blank 8x8 texture when it isn't one, or when the download failed).
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;
        private Texture2D decoded;

        public WWW(string url)
        {
            request = new UnityWebRequest(url, "GET");
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SendWebRequest();
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        public string error
        {
            get { return request.isDone ? request.error : null; }
        }

        public byte[] bytes
        {
            get { return (request.isDone ? request.downloadHandler.data : null) ?? new byte[0]; }
        }

        public Texture2D texture
        {
            get
            {
                if (decoded == null)
                {
                    decoded = new Texture2D(8, 8);
                    decoded.LoadImage(bytes);
                }
                return decoded;
            }
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }
}
