/*
 * Panel descriptor whose Name always returns "TrooperPanel"; NotCancellable is a plain settable
 * flag.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.Trooper
{
    public class TrooperPanelVo : IPanelVo
    {
        public string Name { get { return "TrooperPanel"; } }
        public bool NotCancellable { get ; set ; }
    }
}
