// Tests of the language job: texts come from the language files in Resources, and NextLanguage
// switches them and tells the contexts.
using System;
using System.IO;
using Assets.Scripts.Service.Localization;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;

namespace Game.Tests.Service
{
    /// <summary>
    /// Each test builds its own context through Start, so a language set in one test, such as "tr",
    /// is not the starting language of the next.
    /// </summary>
    public class LocalizationServiceTests
    {
        // Binds the localisation service and bridges its event as MainContext does.
        private class LocalizationContext : MVCSContext
        {
            public LocalizationContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                // Bridging LanguageChanged lets the child context in the first test hear the event
                // the service dispatches; the test asserts that heard gets set.
                crossContextBridge.Bind(LocalizationEvent.LanguageChanged);
                // ToSingleton with CrossContext gives one service instance, so the language it
                // switches to is the one every later GetText call sees.
                injectionBinder.Bind<ILocalizationService>().To<SmartLocalizationService>().ToSingleton().CrossContext();
            }
        }

        private static LocalizationContext Start()
        {
            // The Guid's "N" format is 32 hex digits without hyphens, so each start gets a folder
            // name no earlier run used.
            Engine.Reset(Path.Combine(Path.GetTempPath(), "localization-tests-" + Guid.NewGuid().ToString("N")));
            return new LocalizationContext(new GameObject("Main").AddComponent<ContextView>());
        }

        [Fact]
        public void NextLanguageGivesOtherTextsAndTellsTheOtherContexts()
        {
            var context = Start();
            // The child is a bare context with no bindings of its own, so it can only get
            // LanguageChanged through the bridge on the main context.
            var child = new MVCSContext(new GameObject("Level").AddComponent<ContextView>());
            var service = context.injectionBinder.GetInstance<ILocalizationService>();

            // The English text is taken before any switch, as the baseline that the later asserts
            // compare against.
            var english = service.GetText("TryAgain");
            Assert.Equal("Try Again", english);

            object heard = null;
            // The listener keeps e.data, the language code sent with the event, which is then
            // compared with GetDefaultLanguageCode.
            child.dispatcher.AddListener(LocalizationEvent.LanguageChanged, (IEvent e) => heard = e.data);
            service.NextLanguage();

            var other = service.GetText("TryAgain");
            Assert.False(string.IsNullOrEmpty(other));
            Assert.NotEqual(english, other);
            Assert.NotNull(heard);
            Assert.NotEqual(service.GetDefaultLanguageCode(), heard);

            // After the last language the list starts over.
            service.NextLanguage();
            // Two calls bring back both the English text and the default code, so these asserts
            // hold only while the cycle has exactly two languages.
            Assert.Equal(english, service.GetText("TryAgain"));
            Assert.Equal(service.GetDefaultLanguageCode(), heard);
        }

        [Fact]
        public void SetLanguageByCodeAndArgumentsFormatTheText()
        {
            var context = Start();
            var service = context.injectionBinder.GetInstance<ILocalizationService>();

            Assert.Equal("Mission cost: 30", service.GetText("MissionCost", 30));

            service.SetLanguageByCode("tr");
            Assert.Equal("Görev bedeli: 30", service.GetText("MissionCost", 30));

            // A code without a language file keeps the current language.
            service.SetLanguageByCode("xx");
            // This shows that an unknown code does not fall back to the default language: the
            // Turkish text stays.
            Assert.Equal("Görev bedeli: 30", service.GetText("MissionCost", 30));
        }
    }
}
