using UnityEngine;

namespace Assets.Scripts.Service.Share
{
    /// <summary>
    /// Shares a text, an image or a link through the platform's share sheet.
    /// </summary>
    public interface IShareService
    {
        void Message(string message);

        void Image(Texture2D image);

        void Link(string link);
    }
}
