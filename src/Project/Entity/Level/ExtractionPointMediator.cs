/*
 * Reveals the extraction point on request and points the guide arrow at it. Reaching it ends the
 * level.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ExtractionPointMediator : EventMediator
    {
        [Inject]
        public ExtractionPoint view { get; set; }
        [Inject]
        public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.ReachedToExtractionPoint, OnReached);
            dispatcher.AddListener(GamePlayEvent.ShowExtractionPoint, OnShowExtractionPoint);
        }

        /// <summary>
        /// The model's transform is sent only after Show, so the arrow aims at a visible object.
        /// </summary>
        public void OnShowExtractionPoint(IEvent payload)
        {
            view.Show();
            dispatcher.Dispatch(GamePlayEvent.ArrowLookTransform, view.Model.transform);
        }

        /// <summary>
        /// Reaching the point dispatches, in order, level completed, tutorial finished and stop
        /// timer.
        /// </summary>
        private void OnReached(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.LevelCompleted);
            dispatcher.Dispatch(GamePlayEvent.TutorialFinished);

            dispatcher.Dispatch(GamePlayEvent.StopTimer);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.ReachedToExtractionPoint, OnReached);
            dispatcher.RemoveListener(GamePlayEvent.ShowExtractionPoint, OnShowExtractionPoint);
        }
    }
}
