// The host's part of the game: loads the boot scene and runs the stand-in engine loop.
// Usage: dotnet run --project example [-- [server] [frames]]
//   server  boots the online scene "Server" (ServerBootstrap) instead of "Main" (MainBootstrap)
//   frames  stops after that many frames (default 600, 10 s of game time); 0 runs until Application.Quit
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "Main";
            int frames = 600;
            foreach (string arg in args)
            {
                if (arg == "server")
                {
                    scene = "Server";
                }
                else if (!int.TryParse(arg, out frames))
                {
                    Console.Error.WriteLine("usage: example [server] [frames]");
                    return 2;
                }
            }

            // The game's assembly is loaded before the scene names its scripts.
            System.Reflection.Assembly.Load("Game");
            Engine.Reset();
            if (scene == "Server")
            {
                // The online game's backend: the stand-in game server, answering in-process.
                GameServer.Backend.Register();
            }
            SceneManager.LoadScene(scene);
            int ran = Engine.Run(frames);
            Console.WriteLine("Stopped after " + ran + " frames" + (Engine.QuitRequested ? " (Application.Quit)." : "."));
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene loaded = SceneManager.GetSceneAt(i);
                Console.WriteLine("Scene " + loaded.name + ":");
                foreach (GameObject root in loaded.GetRootGameObjects())
                {
                    Print(root.transform, 1);
                }
            }
            return 0;
        }

        // Prints the object tree four levels deep: what is on screen when the run stops.
        private static void Print(Transform node, int depth)
        {
            Console.WriteLine(new string(' ', depth * 2) + node.name + (node.gameObject.activeSelf ? "" : " (inactive)"));
            if (depth < 4)
            {
                foreach (Transform child in node)
                {
                    Print(child, depth + 1);
                }
            }
        }
    }
}
