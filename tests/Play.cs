// Test helper: drives the game as a player would, through the example host's own commands: boots a
// scene on a fresh save folder (offline Main, or online Server with the stand-in game server),
// steps frames, and taps what a player taps.
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Bootstrap;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Save;
using Example;
using strange.extensions.context.impl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public static class Play
    {
        // A new save folder, as a device's first start.
        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
        }

        // Starts the game on that save folder (a new one if null) and runs it until the lobby screen
        // is up. scene is "Main" (offline) or "Server" (online, with the stand-in game server).
        public static void BootToLobby(string scene = "Main", string folder = null)
        {
            Engine.Reset(folder ?? NewFolder());
            if (scene == "Server")
            {
                GameServer.Backend.Register();
            }
            SceneManager.LoadScene(scene);
            Assert.True(RunUntil(() => Current == "LobbyScreen"), "the lobby screen did not open");
        }

        // From the lobby: the start button, the current level on the map (select, then go on) and the
        // team screen's start, until the load chain has loaded the level scene; then a bare
        // LevelBootstrap root in that scene, standing in for the scene's root object (level scenes are
        // not written). root is the boot scene's root, "Main" or "Server".
        public static LevelBootstrap StartLevel(string root = "Main")
        {
            var screens = root + "/ScreenManager/Screens/";
            Run(60);
            Tap(screens + "LobbyScreen(Clone)", "OnGameStartClicked");
            Assert.True(RunUntil(() => Current == "LevelScreen"), "the map did not open");
            Run(120);
            var level = "Level" + Get<IMissionModel>().CurrentLevel.Id;
            Tap(screens + "LevelScreen(Clone)/Container/" + level, "OnClick");
            Tap(screens + "LevelScreen(Clone)/Container/" + level, "OnClick");
            Assert.True(RunUntil(() => Current == "TeamScreen"), "the team screen did not open");
            Run(60);
            Tap(screens + "TeamScreen(Clone)", "OnStartGameClick");
            Assert.True(RunUntil(() => SceneManager.GetSceneByName(level).name != null), "the level scene did not load");

            // New objects go to the first scene, and the stand-in has no call to move one, so the
            // root is given the level scene's place directly.
            var go = new GameObject(level);
            var data = typeof(Scene).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SceneManager.GetSceneByName(level));
            typeof(GameObject).GetField("sceneData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(go, data);
            return go.AddComponent<LevelBootstrap>();
        }

        // The player as the save service reads it back from PlayerPrefs.
        public static IPlayerModel Saved()
        {
            var saveService = Get<ISaveService>();
            saveService.LoadData();
            return saveService.GetData<IPlayerModel>();
        }

        // The screen the screen manager shows.
        public static string Current
        {
            get { return Get<IScreenModel>().Current; }
        }

        public static T Get<T>()
        {
            return MVCSContext.firstContext.injectionBinder.GetInstance<T>();
        }

        // Steps frames until the condition holds (true) or maxFrames ran (false).
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1200)
        {
            for (var frame = 0; frame < maxFrames; frame++)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Step();
            }
            return condition();
        }

        public static void Run(int frames)
        {
            Engine.Run(frames);
        }

        // Taps the public method on the object at that path (from the scene root), then steps a frame.
        public static void Tap(string path, string method, int? argument = null)
        {
            Assert.Null(Host.Tap(path, method, argument == null ? null : argument.ToString()));
            Engine.Step();
        }

        // Presses a key for one frame.
        public static void Key(KeyCode key)
        {
            Assert.Null(Host.Execute("key " + key));
        }

        public static GameObject Find(string path)
        {
            return Host.Find(path);
        }

        // The text of the label at that path.
        public static string Text(string path)
        {
            return At<TextMeshProUGUI>(path).text;
        }

        // The component of type T on the object at that path.
        public static T At<T>(string path) where T : Component
        {
            var found = Host.Find(path);
            Assert.True(found != null, "no object at " + path);
            return found.GetComponent<T>();
        }
    }
}
