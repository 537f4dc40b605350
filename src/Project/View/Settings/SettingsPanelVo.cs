/*
 * Panel descriptor with the fixed name SettingsPanel and a settable NotCancellable flag.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.View.Settings
{
    public class SettingsPanelVo : IPanelVo
    {
        public string Name => "SettingsPanel";

        public bool NotCancellable { get; set; }
    }
}
