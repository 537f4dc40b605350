/*
 * Keeps a running score for the level from gameplay events and stores it when the level ends.
 * ScoreManager is an empty view that only anchors the mediator. The mediator looks up the points
 * for each event in playerModel by ScoreType. It adds points for each enemy death and each
 * completed quest, subtracts them for each civilian death, and adds a multiple for a reported
 * civilian count. On LevelCompleted it passes the total together with the current level to
 * resultModel.
 */
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Manager
{
    public class ScoreManager : EventView 
    {
        
    }
    
    public class ScoreManagerMediator : EventMediator
    {
        [Inject] public ScoreManager view { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public IResultModel resultModel { get; set; }
        
        [Inject] public IMissionModel missionModel { get; set; }

        /// <summary>
        /// Starts at 0 for each new mediator and can go below 0, since civilian deaths subtract.
        /// </summary>
        private int _score;

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(TrooperEvent.CivilDied, OnCivilDied);
            dispatcher.AddListener(QuestEvent.Completed, OnQuestCompleted);
            dispatcher.AddListener(GamePlayEvent.LevelCompleted,OnLevelCompleted);
            dispatcher.AddListener(GamePlayEvent.CivilCount,OnCivilCount);
        }

        private void OnCivilCount(IEvent payload)
        {
            // Adds the CivilDead points multiplied by the count in the payload, so 10 points and a
            // payload of 3 add 30. The payload is unboxed as int, so any other payload type throws
            // InvalidCastException.
            _score+=playerModel.GetScoreByType(ScoreType.CivilDead)*(int)payload.data;
        }

        private void OnLevelCompleted(IEvent payload)
        {  
            // Only the total is handed over; _score keeps its value afterwards.
            resultModel.Add(missionModel.CurrentLevel,_score);
        }

        private void OnCivilDied(IEvent payload)
        {
            _score-=playerModel.GetScoreByType(ScoreType.CivilDead);   
        }

        private void OnQuestCompleted(IEvent payload)
        {
            _score+=playerModel.GetScoreByType(ScoreType.QuestCompleted);   
        }

        private void OnEnemyDied(IEvent payload)
        {
            _score+=playerModel.GetScoreByType(ScoreType.EnemyDead);   
        }
        
        /// <summary>
        /// Removes the five listeners added in OnRegister.
        /// </summary>
        public override void OnRemove()
        {
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.RemoveListener(TrooperEvent.CivilDied, OnCivilDied);
            dispatcher.RemoveListener(QuestEvent.Completed, OnQuestCompleted);
            dispatcher.RemoveListener(GamePlayEvent.LevelCompleted,OnLevelCompleted);
            dispatcher.RemoveListener(GamePlayEvent.CivilCount,OnCivilCount);
        }
    }
}
