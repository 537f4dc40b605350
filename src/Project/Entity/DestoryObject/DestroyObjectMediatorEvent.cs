/*
 * Destroy-object mediator has one value, Boom, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.DestoryObject
{
    public enum DestroyObjectMediatorEvent {
        Boom
    }
}
