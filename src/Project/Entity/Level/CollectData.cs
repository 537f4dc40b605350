/*
 * Payload sent with ItemCollected, holding the collected type and the pickup's Id.
 */
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Entity.Level
{
    public class CollectData
    {
        public CollectibleType Type;
        public string Id;
    }
}
