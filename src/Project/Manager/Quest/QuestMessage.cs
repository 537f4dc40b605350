/*
 * Holds a quest message text, whether it marks completion, and a display duration, set through
 * either the empty or the full constructor.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
    public class QuestMessage
    {
        public float Duration { get; set; }

        public bool IsCompleted { get; set; }

        public string Message { get; set; }

        public QuestMessage()
        {
        }

        public QuestMessage(string message, bool isCompleted, float duration)
        {
            Duration = duration;
            IsCompleted = isCompleted;
            Message = message;
        }
    }
}
