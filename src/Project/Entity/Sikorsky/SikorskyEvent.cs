/*
 * Has no access modifier, so it is internal to its assembly; Dead is 0.
 */
namespace Assets.Scripts.Project.Entity.Sikorsky
{
    enum SikorskyEvent
    {
        Dead
    }
}
