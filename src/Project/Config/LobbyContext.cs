/*
 * Configures a StrangeIoC context for the lobby. It attaches mediators to four lobby and team view
 * classes and runs InitializeLobbyCommand when the context starts. Both constructors only pass
 * their arguments on to MVCSContext.
 */
using Assets.Scripts.Project.Controller.Lobby;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Team;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Config
{
    public class LobbyContext : MVCSContext
    {
        public LobbyContext(MonoBehaviour view) : base(view)
        {

        }

        public LobbyContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {

        }
        

        protected override void mapBindings()
        {
            base.mapBindings();
            
            // The class is written with its full global path because its name, Lobby, is also the
            // last part of its own namespace.
            mediationBinder.Bind<global::Assets.Scripts.Project.View.Lobby.Lobby>().To<LobbyMediator>();
            mediationBinder.Bind<LobbyCameraView>().To<LobbyCameraMediator>();
            mediationBinder.Bind<TeamTrooperView>().To<TeamTrooperMediator>();
            mediationBinder.Bind<TeamSlotsView>().To<TeamSlotsMediator>();

            commandBinder.Bind(ContextEvent.START).To<InitializeLobbyCommand>();

        }   
    }
}
