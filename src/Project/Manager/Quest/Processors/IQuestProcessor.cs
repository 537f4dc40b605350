/*
 * Quest processor contract in which Init is the only member that receives the QuestData and the
 * dispatcher. Activate and the On* callbacks take no data from it. Each callback carries a string
 * id or key, a float time for OnTimeStart, or nothing for OnTimeout and OnRoadClear.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public interface IQuestProcessor
    {
        void Init(QuestData data, IEventDispatcher dispatcher);
        void Activate();
        void OnObjectDestroyed(string id);
        void OnItemCollected(string id);
        void OnTrooperDead(string key);
        void OnEnemyDead(string id);
        void OnDestroyObjectBorn(string id);
        void OnHostageRescued(string id);
        void OnArrivedAtLocation(string id);
        void OnTimeout();
        void OnRoadClear();
        void OnTimeStart(float time);
    }
}
