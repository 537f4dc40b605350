/*
 * Hands the whole injected player model to the save service on each run; how and where it is
 * stored is left to ISaveService.
 */
using Assets.Scripts.Service.Save;
using Assets.Scripts.Project.Model.Player;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Base
{
    public class SaveCommand : EventCommand
    {
        [Inject]
        public ISaveService saveService { get; set; }
        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            saveService.SaveGame(playerModel);
        }
    }
}
