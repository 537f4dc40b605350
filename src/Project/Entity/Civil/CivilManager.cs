/*
 * On Start, reports how many direct children it has through its own dispatcher as
 * CivilManagerEvent.CivilCount.
 */
namespace Assets.Scripts.Project.Entity.Civil
{
    using Assets.Scripts.Core.View;

    public class CivilManager : CoreView
    {
        protected override void Start()
        {
            base.Start();
            this.dispatcher.Dispatch(CivilManagerEvent.CivilCount, this.gameObject.transform.childCount);
        }
    }
}
