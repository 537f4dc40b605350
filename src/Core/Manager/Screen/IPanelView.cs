/*
 * Panel view contract exposing a strange IEventDispatcher and a settable IPanelVo, beside a
 * parameterless void PanelCallback delegate.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Core.Manager.Screen
{
    public delegate void PanelCallback();

    public interface IPanelView {
        IEventDispatcher dispatcher { get; }
        IPanelVo vo { get; set; }
    }
}
