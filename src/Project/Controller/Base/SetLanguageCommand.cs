/*
 * Applies the language code saved in the player settings to the localization service, but only
 * from the command's second run on.
 */
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Project.Model.Player;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class SetLanguageCommand : EventCommand
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }
        [Inject]
        public ILocalizationService localizationService { get; set; }

        /// <summary>
        /// Static, so one count is shared by every instance for the whole app session.
        /// </summary>
        private static int _callCount;

        public override void Execute()
        {
            _callCount ++;

            // The first call (count 1) returns early; calls 2, 3 and later set the language.
            if (_callCount < 2)
            {
                return;
            }
            localizationService.SetLanguageByCode(playerModel.Settings.Language);
        }
    }
}
