/*
 * Empty event view that TeamSlotsMediator injects as its view.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamSlotsView : EventView
    {
    }
}
