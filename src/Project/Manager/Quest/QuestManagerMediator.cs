/*
 * Runs a level's quests one at a time. OnRegister subscribes to gameplay events, then Initialize
 * builds one processor per quest of the current level, sorted by Order and created by reflection
 * from the quest's Type. The first CreateTeam activates the first processor. Each
 * QuestEvent.Completed waits three seconds and activates the next one, and after the last it
 * dispatches ReachedToExtractionPoint. In between, each gameplay event is forwarded only to the
 * processor at _activeIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Controller.Level;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest.Processors;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
    public class QuestManagerMediator : EventMediator
    {
        [Inject] public QuestManager view { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }
        
        [Inject] public IGameModel gameModel { get; set; }

        [Inject] public ILocalizationService localizationService { get; set; }

        /// <summary>
        /// Processors in ascending quest Order. A quest whose processor class is not found is
        /// skipped, so a position in this list may differ from Order - 1.
        /// </summary>
        private List<IQuestProcessor> _processors;

        /// <summary>
        /// Position of the active processor in _processors. It is -1 after Initialize until the
        /// first NextQuest, and every forwarding handler indexes with it directly.
        /// </summary>
        private int _activeIndex;

        /// <summary>
        /// Set once the level's timer start has come; each quest activated after it gets the time
        /// too, so a defend quest that is not first still starts its timer.
        /// </summary>
        private bool _timerStarted;

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.AddListener(GamePlayEvent.Rescued, OnRescued);
            dispatcher.AddListener(GamePlayEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(GamePlayEvent.DestroyedObject, OnDestroyedObject);
            dispatcher.AddListener(GamePlayEvent.TimeOut, OnTimeOut);
            dispatcher.AddListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.AddListener(GamePlayEvent.DestroyObjectBorn, OnDestroyObjectBorn);
            dispatcher.AddListener(GamePlayEvent.RoadClear, OnRoadClear);
            // StartTimer is heard on the view's own dispatcher, not the shared context dispatcher
            // used above.
            view.dispatcher.AddListener(QuestManagerEvent.StartTimer, OnStartTimer);
            // Initialize runs after the listeners are added, and it adds the QuestEvent.Completed
            // listener itself.
            Initialize();
        }

        private void OnTeamCreated()
        {
            // The listener removes itself, so only the first CreateTeam starts the quest chain and
            // later team creations cannot skip a quest.
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, OnTeamCreated);
            NextQuest();
        }

        /// <summary>
        /// Reads the current level's quests and drops null entries through OfType. It sorts them,
        /// resolves each Type to a processor class, and passes the quest data, its scene objects
        /// and the shared dispatcher to Init.
        /// </summary>
        private void Initialize()
        {
            dispatcher.AddListener(QuestEvent.Completed, OnCompleted);
            _processors = new List<IQuestProcessor>();
            List<QuestVo> sortedList = missionModel.CurrentLevel.QuestList.OfType<QuestVo>().ToList();
            // Gives ascending Order. List.Sort is not stable, so quests with equal Order may end
            // up in either order.
            sortedList.Sort(delegate(QuestVo vo, QuestVo otherVo)
            {
                if (vo.Order < otherVo.Order)
                {
                    return -1;
                }
                if (vo.Order > otherVo.Order)
                {
                    return 1;
                }
                return 0;
            });

            foreach (QuestVo questVo in sortedList)
            {
                // A quest Type value T resolves to the class named
                // "Assets.Scripts.Project.Manager.Quest.Processors.TProcessor". Type.GetType with
                // a name that has no assembly searches only the calling assembly and mscorlib.
                string className = "Assets.Scripts.Project.Manager.Quest.Processors." + questVo.Type + "Processor";
                Type theType = Type.GetType(className);
                if (theType != null)
                {
                    IQuestProcessor processor = (IQuestProcessor) Activator.CreateInstance(theType);
                    // Scene objects are matched by Order, counting from 1. For example, Order 3
                    // takes QuestObjects[2], and if the view holds only two entries, obj stays
                    // null.
                    int index = questVo.Order - 1;
                    QuestObjects obj = null;
                    if (view.QuestObjects.Length > index)
                    {
                        obj = view.QuestObjects[index];
                    }
                    processor.Init(new QuestData(questVo, obj), dispatcher);
                    _processors.Add(processor);
                }
                else
                {
                    Debug.LogWarning(className + " not found.");
                }
            }

            // No quest is active yet, so the first NextQuest moves to index 0.
            _activeIndex = -1;
        }

        private void OnCompleted(IEvent payload)
        {
            // Runs on the view's MonoBehaviour, so the delayed step depends on the mediator's game
            // object staying active.
            StartCoroutine(NextQuestInner());
        }

        private IEnumerator NextQuestInner()
        {
            yield return new WaitForSeconds(3f);
            NextQuest();
        }

        private void NextQuest()
        {
            // Advances while a later processor exists. With three processors, indices 0, 1 and 2
            // are activated in turn, and a call made at index 2 takes the else branch. With no
            // processors, the first call goes straight to extraction.
            if (_processors.Count - 1 > _activeIndex)
            {
                _activeIndex++;
                _processors[_activeIndex].Activate();
                // A quest activated after the timer start still gets the current time from the
                // view.
                if (_timerStarted)
                {
                    _processors[_activeIndex].OnTimeStart(view.Time);
                }
            }
            else
            {
                // Enemy deaths stop being forwarded once every quest is done, and then extraction
                // is signalled.
                dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
                dispatcher.Dispatch(GamePlayEvent.ReachedToExtractionPoint);
            }
        }

        private void OnDestroyObjectBorn(IEvent payload)
        {
            _processors[_activeIndex].OnDestroyObjectBorn((string) payload.data);
        }

        private void OnEnemyDied(IEvent payload)
        {
            _processors[_activeIndex].OnEnemyDead((string) payload.data);
        }

        private void OnRoadClear()
        {
            _processors[_activeIndex].OnRoadClear();
        }

        private void OnEnteredTrooper(IEvent payload)
        {
            _processors[_activeIndex].OnArrivedAtLocation((string) payload.data);
        }

        private void OnRescued(IEvent payload)
        {
            _processors[_activeIndex].OnHostageRescued((string) payload.data);
        }

        private void OnTimeOut()
        {
            _processors[_activeIndex].OnTimeout();
        }

        private void OnDestroyedObject(IEvent payload)
        {
            _processors[_activeIndex].OnObjectDestroyed((string) payload.data);
        }

        private void OnItemCollected(IEvent payload)
        {
            // The payload is cast to CollectData, and only its Id reaches the processor.
            CollectData data = (CollectData) payload.data;
            _processors[_activeIndex].OnItemCollected(data.Id);
        }

        private void OnStartTimer(IEvent payload)
        {
            // The flag is set before forwarding, so NextQuest also passes the time to every later
            // quest.
            _timerStarted = true;
            _processors[_activeIndex].OnTimeStart(view.Time);
        }

        /// <summary>
        /// Removes every listener added in OnRegister and Initialize, including the view's
        /// StartTimer listener.
        /// </summary>
        public override void OnRemove()
        {
            dispatcher.RemoveListener(QuestEvent.Completed, OnCompleted);
            dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
            dispatcher.RemoveListener(GamePlayEvent.Rescued, OnRescued);
            dispatcher.RemoveListener(GamePlayEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.RemoveListener(GamePlayEvent.DestroyedObject, OnDestroyedObject);
            dispatcher.RemoveListener(GamePlayEvent.TimeOut, OnTimeOut);
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.RemoveListener(GamePlayEvent.DestroyObjectBorn, OnDestroyObjectBorn);
            dispatcher.RemoveListener(GamePlayEvent.RoadClear, OnRoadClear);
            view.dispatcher.RemoveListener(QuestManagerEvent.StartTimer, OnStartTimer);
        }
    }
}
