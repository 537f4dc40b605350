// Tests of the save job: the player model handed to SaveGame is what LoadData and GetData give
// back after a restart.
using System;
using System.IO;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Save;
using Assets.Scripts.Service.Save.Imp;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests.Service
{
    /// <summary>
    /// The first test calls StartAndLoad twice on one folder to act as a restart; the second test
    /// uses a folder nothing has saved to.
    /// </summary>
    public class SaveServiceTests
    {
        // Binds the save service as MainContext does.
        private class SaveContext : MVCSContext
        {
            public SaveContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                // As a singleton, every GetInstance within one context returns the same
                // LocalSaveService.
                injectionBinder.Bind<ISaveService>().To<LocalSaveService>().ToSingleton().CrossContext();
            }
        }

        // Starts the game's process over on the given save folder and loads the save as
        // LoadUserDataCommand does.
        private static ISaveService StartAndLoad(string folder, out SaveContext context)
        {
            // Resetting on a folder already saved to is what lets the second start read the
            // earlier save; a new folder reads nothing and falls back to the template.
            Engine.Reset(folder);
            context = new SaveContext(new GameObject("Main").AddComponent<ContextView>());
            var saveService = context.injectionBinder.GetInstance<ISaveService>();

            // The reset template supplies what GetData returns when no save exists, such as Level
            // 1, LastLevelId 1 and language "en".
            var template = new PlayerModel();
            template.Reset();
            saveService.SetTemplate(template);

            var ready = 0;
            // The listener is added before LoadData and the count is checked right after it, so
            // DataReady must be dispatched inside LoadData, exactly once.
            context.dispatcher.AddListener(SaveEvent.DataReady, () => ready++);
            saveService.LoadData();
            Assert.Equal(1, ready);
            return saveService;
        }

        [Fact]
        public void SavedPlayerComesBackAfterARestart()
        {
            var folder = Path.Combine(Path.GetTempPath(), "save-tests-" + Guid.NewGuid().ToString("N"));
            // The out parameter hands back each start's context; the second call replaces it,
            // leaving the Saved listener on the old dispatcher.
            SaveContext context;

            var saveService = StartAndLoad(folder, out context);
            var player = saveService.GetData<IPlayerModel>();
            Assert.Equal(1, player.Player.Level);

            // Each field differs from its template value, so a field dropped by the save would
            // show up after the restart as its default, for example Level 1 instead of 7.
            player.Player.Name = "Rex";
            player.Player.Level = 7;
            player.Player.Xp = 1250f;
            player.Player.LastLevelId = 4;
            player.Settings.Language = "tr";
            player.Settings.Music = 0.25f;

            var saved = 0;
            context.dispatcher.AddListener(SaveEvent.Saved, () => saved++);
            saveService.SaveGame(player);
            // Saved is counted right after SaveGame returns, so saving is synchronous.
            Assert.Equal(1, saved);

            saveService = StartAndLoad(folder, out context);
            var loaded = saveService.GetData<IPlayerModel>();

            Assert.Equal("Rex", loaded.Player.Name);
            Assert.Equal(7, loaded.Player.Level);
            // Exact float equality works here because 1250 and 0.25 are both exactly representable
            // in binary.
            Assert.Equal(1250f, loaded.Player.Xp);
            Assert.Equal(4, loaded.Player.LastLevelId);
            Assert.Equal("tr", loaded.Settings.Language);
            Assert.Equal(0.25f, loaded.Settings.Music);
        }

        [Fact]
        public void WithoutASaveTheTemplateComesBack()
        {
            var folder = Path.Combine(Path.GetTempPath(), "save-tests-" + Guid.NewGuid().ToString("N"));
            SaveContext context;

            var saveService = StartAndLoad(folder, out context);
            var player = saveService.GetData<IPlayerModel>();

            Assert.Equal(1, player.Player.Level);
            Assert.Equal(1, player.Player.LastLevelId);
            Assert.Equal("en", player.Settings.Language);
        }
    }
}
