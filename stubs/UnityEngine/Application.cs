// Stand-in for UnityEngine.Application, RuntimePlatform and NetworkReachability. Quit asks the
// engine loop to stop (after OnApplicationQuit); OpenURL logs the address. The product name and
// version come from the host program's assembly; persistentDataPath is set by Engine.Reset.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        private static string persistentPath;

        public static string persistentDataPath
        {
            get
            {
                return persistentPath ?? (persistentPath = Engine.DefaultPersistentDataPath(null));
            }
            internal set { persistentPath = value; }
        }

        public static string productName => (Assembly.GetEntryAssembly()?.GetName().Name) ?? "Game";

        public static string identifier => "local." + productName;

        public static string version
        {
            get
            {
                Version v = Assembly.GetEntryAssembly()?.GetName().Version;
                return v == null ? "1.0" : v.Major + "." + v.Minor;
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        // Settable by tests (stand-in only); Engine.Reset puts it back to a local network.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            if (Engine.QuitRequested)
            {
                return;
            }
            Engine.QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
