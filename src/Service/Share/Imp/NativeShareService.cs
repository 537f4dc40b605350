using System.IO;
using Assets.Plugins;
using UnityEngine;
using strange.extensions.context.api;

namespace Assets.Scripts.Service.Share.Imp
{
    public class NativeShareService : IShareService
    {
        public void Message(string message)
        {
            NativeShare.Share(message, string.Empty, GetAppUrl(), Application.productName);
        }

        public void Image(Texture2D image)
        {
            // Each image share overwrites the same screenshot.png in persistent storage before
            // sharing its path.
            var path = Application.persistentDataPath + "/screenshot.png";

            var bytes = image.EncodeToPNG();
            File.WriteAllBytes(path, bytes);

            NativeShare.Share(string.Empty, path, GetAppUrl(), Application.productName);
        }

        public void Link(string link)
        {
            NativeShare.Share(string.Empty, string.Empty, link, Application.productName);
        }

        private string GetAppUrl()
        {
            return "market://details?id=" + Application.identifier;
        }
    }
}
