/*
 * Command that advances the injected localization service to its next language, reading no event
 * data and touching no other state.
 */
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
namespace Assets.Scripts.Project.Controller.Base
{
    public class ChangeLanguageCommand : EventCommand
    {
        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void Execute()
        {
            localizationService.NextLanguage();
        }
    }
}
