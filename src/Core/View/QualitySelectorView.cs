using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// Steps through the quality levels of QualitySettings. Its buttons dispatch
    /// QualitySelectorEvent.Update with 0 for the previous level and 1 for the next.
    /// </summary>
    public class QualitySelectorView : EventView
    {
        public TextMeshProUGUI LevelLabel;

        /// <summary>
        /// Shows the name of the quality level.
        /// </summary>
        public short Level
        {
            set { LevelLabel.text = QualitySettings.names[value]; }
        }

        public int LevelCount
        {
            get { return QualitySettings.names.Length; }
        }

        public void OnPreviousClick()
        {
            dispatcher.Dispatch(QualitySelectorEvent.Update, 0);
        }

        public void OnNextClick()
        {
            dispatcher.Dispatch(QualitySelectorEvent.Update, 1);
        }
    }
}
