/*
 * Settings panel view. Both the back button and the Escape key raise SettingsPanelEvent.Back, and
 * the debug button raises Debug. vo holds the panel's IPanelVo as IPanelView requires.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Settings
{
    public class SettingsPanelView : CoreView, IPanelView
    {
        public GameObject DebugButton;
        public TextMeshProUGUI Version;
        public TextMeshProUGUI UserId;

        public void OnBackClick()
        {
            dispatcher.Dispatch(SettingsPanelEvent.Back);
        }


        public void OnDebugClick()
        {
            dispatcher.Dispatch(SettingsPanelEvent.Debug);
        }

        [UsedImplicitly]
        private void Update()
        {
            // One Back per Escape press, identical to the back button.
            if (Input.GetKeyDown(KeyCode.Escape))
                dispatcher.Dispatch(SettingsPanelEvent.Back);
        }

        public IPanelVo vo { get; set; }
    }
}
