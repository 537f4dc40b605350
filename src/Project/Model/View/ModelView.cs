/*
 * Event view that receives the shared IViewModel through injection.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Model.View
{
	public class ModelView : EventView
	{
		[Inject]
		public IViewModel model { get; set; }
	}
}
