// Stand-in for the NativeShare plugin (Assets.Plugins.NativeShare): there is no share sheet, so
// it logs what it would share.
using UnityEngine;

namespace Assets.Plugins
{
    public static class NativeShare
    {
        public static void Share(string body, string filePath, string url, string subject)
        {
            Debug.Log("NativeShare.Share: subject=\"" + subject + "\" body=\"" + body + "\" file=\"" + filePath
                + "\" url=\"" + url + "\"");
        }
    }
}
