// The host's part of the game: loads the boot scene and runs the stand-in engine loop.
// Usage: dotnet run --project example [-- [server] [frames]]
//   server  boots the online scene "Server" (ServerBootstrap) instead of "Main" (MainBootstrap)
//   frames  stops after that many frames (default 600, 10 s of game time); 0 runs until Application.Quit
// With standard input redirected, after those frames it reads the player's commands, one a line
// (see Host.Execute), until the input ends.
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
            Engine.Run(frames);
            if (Console.IsInputRedirected)
            {
                string line;
                while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                {
                    Console.WriteLine("> " + line);
                    string error = Host.Execute(line);
                    if (error != null)
                    {
                        Console.WriteLine(error);
                    }
                }
            }
            Console.WriteLine("Stopped after " + Time.frameCount + " frames" + (Engine.QuitRequested ? " (Application.Quit)." : "."));
            Host.Show();
            return 0;
        }
    }
}
