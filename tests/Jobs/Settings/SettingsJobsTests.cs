// Tests driven as a player would through the booted game: the settings screen (volumes, language,
// quality, account toggles, back), quitting with a confirm, sound and music, and the rate-us
// panel. The alert panel's tests are the server errors' (tests/Jobs/Server).
using System;
using System.IO;
using System.Text;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Volume;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Localization;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Jobs.Settings
{
    // What the settings, quit, audio and rate-us tests share.
    internal static class SettingsPlay
    {
        internal const string Panels = "/ScreenManager/Panels/";

        // The settings screen's path under the boot scene's root.
        internal static string Screen(string scene)
        {
            return scene + "/ScreenManager/Screens/SettingsScreen(Clone)";
        }

        // Boots to the lobby and opens the settings screen from the top bar. Online, a first start
        // registers the device (and goes to the tutorial), so the second one reaches the lobby.
        internal static string OpenSettings(string scene = "Main", string folder = null)
        {
            if (scene == "Server" && folder == null)
            {
                folder = Play.NewFolder();
                Engine.Reset(folder);
                GameServer.Backend.Register();
                SceneManager.LoadScene(scene);
                Play.Run(300);
            }
            Play.BootToLobby(scene, folder);
            Play.Tap(scene + "/TopBar", "OnSettingsClicked");
            Assert.True(Play.RunUntil(() => Play.Current == "SettingsScreen"));
            Play.Run(1);
            return Screen(scene);
        }

        // Runs until the panel or screen at that path is up and its views have registered (Start).
        internal static void Shown(string path)
        {
            Assert.True(Play.RunUntil(() => Play.Find(path) != null), "nothing at " + path);
            Play.Run(1);
        }

        // Moves a volume slider as the player drags it.
        internal static void Drag(string slider, float level)
        {
            Play.At<Slider>(slider).value = level;
            Play.Tap(slider, "OnLevelChanged");
        }

        internal static void Dispatch(object evt, object data = null)
        {
            MVCSContext.firstContext.dispatcher.Dispatch(evt, data);
        }

        // What the game writes to the log while act runs.
        internal static string Logged(Action act)
        {
            var old = Console.Out;
            var log = new StringWriter(new StringBuilder());
            Console.SetOut(log);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(old);
            }
            return log.ToString();
        }
    }

    public class SettingsScreenTests
    {
        [Fact]
        public void ControlsSetTheSettingsTheMixerAndTheLanguage()
        {
            var screen = SettingsPlay.OpenSettings();
            var settings = Play.Get<IPlayerModel>().Settings;
            Assert.Equal("User: 0", Play.Text(screen + "/UserId"));
            Assert.StartsWith("Version: ", Play.Text(screen + "/Version"));
            Assert.False(Play.Find(screen + "/Debug").activeSelf);
            Assert.Equal(0.8f, Play.At<Slider>(screen + "/Effects").value);

            var mixed = SettingsPlay.Logged(() =>
            {
                SettingsPlay.Drag(screen + "/Music", 0.5f);
                SettingsPlay.Drag(screen + "/Effects", 0f);
            });
            Assert.Equal(0.5f, settings.Music);
            Assert.Contains("AudioMixer 'GameMixer' sets MusicVolume to -6.0 dB", mixed);
            Assert.Contains("AudioMixer 'GameMixer' sets EffectsVolume to -80.0 dB", mixed);

            Play.Tap(screen + "/Facebook", "OnButtonClick");
            Assert.True(Play.RunUntil(() => Play.Text(screen + "/Facebook/Label") == "Try Again"));
            Play.Tap(screen + "/Language", "OnLanguageClick");
            Assert.Equal("tr", settings.Language);
            Assert.Equal("tr", Play.Text(screen + "/Language/Label"));
            Assert.Equal("Tekrar Dene", Play.Text(screen + "/Facebook/Label"));
            Assert.Equal("Giriş Yap", Play.Text(screen + "/GooglePlay/Label"));

            var level = QualitySettings.GetQualityLevel();
            Play.Tap(screen + "/Quality", "OnNextClick");
            Assert.Equal(level + 1, QualitySettings.GetQualityLevel());
            Assert.Equal(level + 1, settings.Quality);
            Assert.Equal(QualitySettings.names[level + 1], Play.Text(screen + "/Quality/Label"));

            Play.Tap(screen, "OnBackClick");
            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"));
        }

        // Offline, back saves the changed settings, and the next start shows them.
        [Fact]
        public void OfflineSettingsOutliveARestart()
        {
            var folder = Play.NewFolder();
            var screen = SettingsPlay.OpenSettings("Main", folder);
            SettingsPlay.Drag(screen + "/Music", 0.25f);
            Play.Tap(screen + "/Language", "OnLanguageClick");
            Play.Tap(screen + "/Quality", "OnPreviousClick");
            var quality = QualitySettings.GetQualityLevel();
            Play.Tap(screen, "OnBackClick");
            Play.Run(10);

            screen = SettingsPlay.OpenSettings("Main", folder);
            Assert.Equal(0.25f, Play.At<Slider>(screen + "/Music").value);
            Assert.Equal("tr", Play.Text(screen + "/Language/Label"));
            Assert.Equal("Giriş Yap", Play.Get<ILocalizationService>().GetText("Login"));
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
        }

        // Online, back sends the settings to the server only when one of them changed.
        [Fact]
        public void OnlineBackSendsTheSettingsOnlyWhenChanged()
        {
            var screen = SettingsPlay.OpenSettings("Server");
            var log = SettingsPlay.Logged(() =>
            {
                Play.Tap(screen, "OnBackClick");
                Play.Run(10);
            });
            Assert.DoesNotContain("usersettings", log);

            Play.Tap("Server/TopBar", "OnSettingsClicked");
            SettingsPlay.Shown(screen);
            log = SettingsPlay.Logged(() =>
            {
                SettingsPlay.Drag(screen + "/Music", 0.5f);
                Play.Tap(screen, "OnBackClick");
                Play.Run(10);
            });
            Assert.Contains("GameServer: usersettings -> 100", log);
        }

        // The sign-in stand-ins never sign in: Facebook and Game Center end on "Try Again", and
        // Google Play's test sign-in is refused a link by the server and logged out.
        [Fact]
        public void AccountTogglesEndOnTheirFailurePath()
        {
            var screen = SettingsPlay.OpenSettings("Server");
            foreach (var toggle in new[] { "Facebook", "GameCenter", "GooglePlay" })
            {
                Play.Tap(screen + "/" + toggle, "OnButtonClick");
            }
            Assert.True(Play.RunUntil(() => Play.Text(screen + "/GameCenter/Label") == "Try Again"));
            Assert.Equal("Try Again", Play.Text(screen + "/Facebook/Label"));
            Assert.True(Play.RunUntil(() => Play.Text(screen + "/GooglePlay/Label") == "Login"));
        }

        // The toggle follows the server's reply to "link", not the request it sent.
        [Fact]
        public void GooglePlayToggleShowsLogoutOnceTheServerLinks()
        {
            var screen = SettingsPlay.OpenSettings("Server");
            var linked = Encoding.UTF8.GetBytes("{\"success\":true,\"responseCode\":100,\"entity\":\"{}\"}");
            UnityWebRequest.RegisterHandler(GameServer.Backend.Host, request => (200, linked));
            Play.Tap(screen + "/GooglePlay", "OnButtonClick");
            Assert.True(Play.RunUntil(() => Play.Text(screen + "/GooglePlay/Label") == "Logout"));
        }
    }

    public class QuitConfirmTests
    {
        [Fact]
        public void EscapeOnTheLobbyAsksBeforeQuitting()
        {
            Play.BootToLobby();
            var panel = "Main" + SettingsPlay.Panels + "ConfirmPanel(Clone)";
            Play.Key(KeyCode.Escape);
            SettingsPlay.Shown(panel);
            Assert.Equal("Are you sure you want to quit?", Play.Text(panel + "/Description"));
            Assert.Equal(("Ok", "Cancel"), (Play.Text(panel + "/Confirm/Label"), Play.Text(panel + "/Cancel/Label")));

            Play.Tap(panel, "OnCancelClick");
            Assert.Null(Play.Find(panel));
            Play.Run(10);
            Assert.False(Engine.QuitRequested);

            Play.Key(KeyCode.Escape);
            SettingsPlay.Shown(panel);
            Play.Tap(panel, "OnConfirmClick");
            Assert.True(Engine.QuitRequested);
        }
    }

    public class AudioManagerTests
    {
        [Fact]
        public void SoundsAndSongsPlayThroughTheirMixerGroups()
        {
            var screen = SettingsPlay.OpenSettings();
            var audio = Play.At<AudioManager>("Main/AudioManager");
            Assert.Equal("theme", audio.MusicSource.clip.name);
            Assert.Equal("button", audio.Source.clip.name);

            foreach (var key in new[] { "boom", "chest", "damage", "giveItem", "locked", "missionComplate", "button" })
            {
                var log = SettingsPlay.Logged(() => SettingsPlay.Dispatch(AudioEvent.Play, key));
                Assert.Contains("'" + key + "' through mixer group 'Effects'", log);
            }

            SettingsPlay.Dispatch(AudioEvent.StartGameplay);
            Assert.Equal("gameplay", audio.MusicSource.clip.name);
            SettingsPlay.Dispatch(GamePlayEvent.PlaySong);
            Assert.Equal("theme", audio.MusicSource.clip.name);
            // The lobby's song goes on when the lobby shows again.
            Assert.DoesNotContain("plays", SettingsPlay.Logged(() => SettingsPlay.Dispatch(GamePlayEvent.PlaySong)));

            // The volume controls set the mixer that the two sources play through.
            var mixer = Play.At<MusicControlView>(screen + "/Music").Mixer;
            Assert.Same(mixer, audio.MusicSource.outputAudioMixerGroup.audioMixer);
            Assert.Same(mixer, audio.Source.outputAudioMixerGroup.audioMixer);
            Assert.Equal("Music", audio.MusicSource.outputAudioMixerGroup.name);
        }
    }

    public class RateUsPanelTests
    {
        [Fact]
        public void RateUsOpensTheStoreForAGoodRating()
        {
            Play.BootToLobby();
            var panel = "Main" + SettingsPlay.Panels + "RateUsPanel(Clone)";
            foreach (var rate in new[] { 2, 5 })
            {
                SettingsPlay.Dispatch(SystemEvent.RateUsRequest);
                SettingsPlay.Shown(panel);
                var log = SettingsPlay.Logged(() =>
                {
                    Play.Tap(panel, "OnRateClick", rate);
                    Assert.True(Play.RunUntil(() => Play.Find(panel) == null));
                });
                Assert.Equal(rate >= 4, log.Contains("Application.OpenURL: market://details?id="));
                Assert.True(Play.Get<IScreenModel>().RateUsAdviced);
            }
        }
    }
}
