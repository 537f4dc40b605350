/*
 * Shows the texts and icon a confirm or alert panel is given through write-only properties, and
 * reports its two button presses as ConfirmPanelEvent.Confirm and ConfirmPanelEvent.Cancel on the
 * view's own dispatcher, for whatever listens there to handle.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Core.View.Confirm
{
    /// <summary>
    /// Confirm panel (and the alert panel, which has no cancel button). A text left null keeps the
    /// one the prefab shows.
    /// </summary>
    public class ConfirmPanelView : EventView, IConfirmPanelView
    {
        public TextMeshProUGUI TitleLabel;
        public TextMeshProUGUI DescriptionLabel;
        public TextMeshProUGUI ConfirmLabel;
        /// <summary>
        /// Only touched when CancelButtonLabel gets a non-null value, so the alert panel can leave
        /// it unassigned as long as that text stays null.
        /// </summary>
        public TextMeshProUGUI CancelLabel;
        public Image Icon;
        /// <summary>
        /// The sprites IconName can pick from, by sprite name.
        /// </summary>
        public Sprite[] Icons;

        public IPanelVo vo { get; set; }

        public string Title
        {
            set
            {
                if (value != null)
                {
                    TitleLabel.text = value;
                }
            }
        }

        public string Description
        {
            set
            {
                if (value != null)
                {
                    DescriptionLabel.text = value;
                }
            }
        }

        public string ConfirmButtonLabel
        {
            set
            {
                if (value != null)
                {
                    ConfirmLabel.text = value;
                }
            }
        }

        public string CancelButtonLabel
        {
            set
            {
                if (value != null)
                {
                    CancelLabel.text = value;
                }
            }
        }

        public string IconName
        {
            set
            {
                if (value == null) return;
                // Every sprite is checked, so with duplicate names the last match wins; a name
                // matching no sprite leaves the icon as it was.
                foreach (Sprite sprite in Icons)
                {
                    if (sprite.name == value)
                    {
                        Icon.sprite = sprite;
                    }
                }
            }
        }

        public void OnConfirmClick()
        {
            // Sent at once and with no data, so listeners tell the two buttons apart by the event
            // alone.
            dispatcher.Dispatch(ConfirmPanelEvent.Confirm);
        }

        public void OnCancelClick()
        {
            dispatcher.Dispatch(ConfirmPanelEvent.Cancel);
        }
    }
}
