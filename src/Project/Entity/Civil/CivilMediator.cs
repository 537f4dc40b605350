/*
 * Dresses the civilian on registration with the suit the trooper model returns for its Type, and
 * turns the view's death events into game effects. PreDead passes the negated CivilDead score and
 * this transform to ScoreFlyer.Get. Dead sends TrooperEvent.CivilDied on the mediator's
 * dispatcher.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
    using Assets.Scripts.Project.Entity.Level;
    using Assets.Scripts.Project.Enums;
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model.Player;
    using Assets.Scripts.Project.Model.Trooper;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;

    public class CivilMediator : EventMediator
    {
        [Inject]
        public Civil view { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            // These listeners go on the view's own dispatcher, where Civil sends PreDead and Dead.
            // OnRemove takes them off that same dispatcher.
            this.view.dispatcher.AddListener(CivilEvent.Dead, this.OnDead);
            this.view.dispatcher.AddListener(CivilEvent.PreDead, this.OnPreDead);
            this.view.SetSuit(trooperModel.GetCivilData(view.Type));
        }

     
        private void OnPreDead(IEvent payload)
        {
            ScoreFlyer.Get(this.transform, -this.playerModel.GetScoreByType(ScoreType.CivilDead));
        }

        private void OnDead()
        {
            this.dispatcher.Dispatch(TrooperEvent.CivilDied);
        }

        public override void OnRemove()
        {
            this.view.dispatcher.RemoveListener(CivilEvent.Dead, this.OnDead);
            this.view.dispatcher.RemoveListener(CivilEvent.PreDead, this.OnPreDead);
        }
    }
}
