// Tests of each quest processor's rule: which event completes its quest, and which does not.
using System.Collections.Generic;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Manager.Quest.Processors;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Xunit;

namespace Game.Tests.Jobs.Level
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the quest data, the dispatcher and the
    /// completion count below start fresh in every test.
    /// </summary>
    public class QuestProcessorRuleTests
    {
        /// <summary>
        /// Passed to each processor through QuestData; AssertCompleted reads IsCompleted here, so a
        /// processor's completion has to show up on this same object.
        /// </summary>
        private readonly QuestVo _vo = new QuestVo();
        private readonly EventDispatcher _dispatcher = new EventDispatcher();
        /// <summary>
        /// Counts QuestEvent.Completed dispatches; a quest completed twice would show as 2 and fail
        /// AssertCompleted(true).
        /// </summary>
        private int _completions;

        // The processor as QuestManagerMediator sets it up and activates it.
        private T Active<T>() where T : IQuestProcessor, new()
        {
            // The listener is added before Init and Activate, so a completion sent at any point
            // after that is counted.
            _dispatcher.AddListener(QuestEvent.Completed, () => _completions++);
            var processor = new T();
            // The dialog list is empty, so no test depends on dialogs.
            processor.Init(new QuestData(_vo, new QuestObjects { Dialogs = new List<QuestDialog>() }), _dispatcher);
            processor.Activate();
            return processor;
        }

        private void AssertCompleted(bool completed)
        {
            Assert.Equal(completed, _vo.IsCompleted);
            // Completion must mean exactly one Completed event, and no completion must mean none
            // at all.
            Assert.Equal(completed ? 1 : 0, _completions);
        }

        [Fact]
        public void ClearCompletesWhenTheRoadIsClearNotOnArrival()
        {
            var clear = Active<ClearProcessor>();
            // An arrival at the location named "DialogClear" is the case that must not complete
            // the quest.
            clear.OnArrivedAtLocation("DialogClear");
            AssertCompleted(false);
            clear.OnRoadClear();
            AssertCompleted(true);
        }

        [Fact]
        public void CollectCompletesOnlyOnTheBossItem()
        {
            var collect = Active<CollectProcessor>();
            // Neither a different item ("Usb") nor an arrival at "Collect" may complete it; only
            // the "Boss" item does.
            collect.OnItemCollected("Usb");
            collect.OnArrivedAtLocation("Collect");
            AssertCompleted(false);
            collect.OnItemCollected("Boss");
            AssertCompleted(true);
        }

        [Fact]
        public void DefendStartsTheTimerAndCompletesOnTimeOut()
        {
            var timers = new List<object>();
            // Records the data of every StartTimer event, so the assert below sees both how many
            // were sent and their duration.
            _dispatcher.AddListener(GamePlayEvent.StartTimer, (IEvent e) => timers.Add(e.data));
            var defend = Active<DefendProcessor>();
            defend.OnTimeStart(45f);
            Assert.Equal(new List<object> { 45f }, timers);
            AssertCompleted(false);
            defend.OnTimeout();
            AssertCompleted(true);
        }

        [Fact]
        public void DestroyCompletesWhenBothFuelTankAndMastAreDown()
        {
            var destroy = Active<DestroyProcessor>();
            // Both objects are announced as born before either is destroyed; Mast going down alone
            // leaves the quest open.
            destroy.OnDestroyObjectBorn("FuelTank");
            destroy.OnDestroyObjectBorn("Mast");
            destroy.OnObjectDestroyed("Mast");
            AssertCompleted(false);
            destroy.OnObjectDestroyed("FuelTank");
            AssertCompleted(true);
            // Another object going down afterwards does not complete the quest again.
            destroy.OnObjectDestroyed("Barrel");
            AssertCompleted(true);
        }

        [Fact]
        public void GoToCompletesOnlyAtTheExtractionPoint()
        {
            var goTo = Active<GoToProcessor>();
            goTo.OnArrivedAtLocation("DialogRescue");
            AssertCompleted(false);
            goTo.OnArrivedAtLocation("ExtractionPoint");
            AssertCompleted(true);
        }

        [Fact]
        public void RescueCompletesOnAnyRescueNotOnTheDialogSpot()
        {
            var rescue = Active<RescueProcessor>();
            rescue.OnArrivedAtLocation("DialogRescue");
            AssertCompleted(false);
            // A hostage key used nowhere else in the test still completes the quest.
            rescue.OnHostageRescued("Hostage2");
            AssertCompleted(true);
        }
    }
}
