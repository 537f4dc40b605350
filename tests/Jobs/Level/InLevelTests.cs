// Tests of the jobs inside a level: the level is reached as a player reaches it (lobby -> map ->
// level 1 -> team -> start), and a bare LevelBootstrap root stands in for the level scene's root
// (level scenes are not written). What the level scene's own objects would send (the chopper's
// CreateTeam, the spawner's TeamCreated, a death, an arrival) is dispatched as they send it.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Bootstrap;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Service.Save;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs.Level
{
    public class InLevelTests
    {
        private const string Screens = "Main/ScreenManager/Screens/";
        private const string Hud = Screens + "HudScreen(Clone)";

        private static string Current => Play.Get<IScreenModel>().Current;

        private static IEventDispatcher Dispatcher => MVCSContext.firstContext.dispatcher;

        // Lobby -> map -> level 1 -> team -> start, then the level root once the level scene has
        // loaded; returns when the HUD is up.
        private static GameObject StartLevel()
        {
            Play.BootToLobby();
            Play.Run(5);
            Play.Tap(Screens + "LobbyScreen(Clone)", "OnGameStartClicked");
            Assert.True(Play.RunUntil(() => Current == "LevelScreen"));
            Play.Run(60);
            Play.Tap(Screens + "LevelScreen(Clone)/Container/Level1", "OnClick");
            Play.Tap(Screens + "LevelScreen(Clone)/Container/Level1", "OnClick");
            Assert.True(Play.RunUntil(() => Current == "TeamScreen"));
            Play.Run(60);
            Play.Tap(Screens + "TeamScreen(Clone)", "OnStartGameClick");
            Assert.True(Play.RunUntil(() => SceneManager.GetSceneByName("Level1").name == "Level1"), "the level scene did not load");
            var level = new GameObject("Level1");
            level.AddComponent<LevelBootstrap>();
            Assert.True(Play.RunUntil(() => Current == "HudScreen"), "the HUD did not open");
            Play.Run(5);
            return level;
        }

        // Stands in for the level's TrooperSpawner: a trooper object per assigned trooper, with the
        // parts its template carries, then TeamCreated.
        private static void SpawnSquad()
        {
            foreach (var assigned in Play.Get<ITeamModel>().AssignedList)
            {
                var trooper = new GameObject(assigned.PlayerTrooper.TrooperKey);
                trooper.SetActive(false);
                trooper.AddComponent<Trooper>().Vo = assigned;
                trooper.AddComponent<DamageTaker>();
                trooper.AddComponent<FireBehaviour>();
                trooper.AddComponent<NavMeshAgent>();
                trooper.AddComponent<SphereCollider>();
                trooper.AddComponent<Animator>();
                var sensor = new GameObject("Sensor");
                sensor.transform.SetParent(trooper.transform);
                sensor.AddComponent<TrooperSensor>();
                trooper.SetActive(true);
                assigned.TrooperObject = trooper;
                assigned.NormalizedHealth = 1f;
            }
            Play.Run(1);
            Dispatcher.Dispatch(TrooperEvent.TeamCreated);
            Play.Run(60);
        }

        // Adds a level object under the level root, its fields set before it wakes.
        private static T AddToLevel<T>(GameObject level, System.Action<T> setUp = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            go.transform.SetParent(level.transform);
            var component = go.AddComponent<T>();
            setUp?.Invoke(component);
            go.SetActive(true);
            return component;
        }

        private static List<object> Record(object evt)
        {
            var seen = new List<object>();
            Dispatcher.AddListener(evt, (IEvent e) => seen.Add(e.data));
            return seen;
        }

        private static string Label(string path)
        {
            return Play.At<TextMeshProUGUI>(path).text;
        }

        [Fact]
        public void LevelLoadedMakesThePoolsAndOpensTheHud()
        {
            StartLevel();

            Assert.Equal(50, Object.FindObjectsOfType<Bullet>().Length);
            Assert.Equal(6, Object.FindObjectsOfType<Grenade>().Length);
            Assert.Equal(15, Object.FindObjectsOfType<ScoreFlyer>().Length);
            Assert.Equal(3, Object.FindObjectsOfType<Bubble>().Length);
            Assert.Equal("HudScreen", Current);
        }
    }
}
