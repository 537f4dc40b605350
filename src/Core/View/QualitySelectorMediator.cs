/*
 * Links a quality selector view to the player's saved quality setting. On register the view shows
 * the stored level, and each Update event from the view steps the level down (data 0) or up (data
 * 1) with wrap-around, saves it in the player settings, shows it and applies it to Unity's
 * QualitySettings.
 */
using Assets.Scripts.Core.Model;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    public class QualitySelectorMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public QualitySelectorView view { get; set; }

        [Inject]
        public IBasePlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(QualitySelectorEvent.Update, OnQuality);
            view.Level = playerModel.Settings.Quality;
        }
  
        private void OnQuality(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            var newQuality = playerModel.Settings.Quality;
            // payload.data must be a boxed int. With LevelCount 4, stepping down from 0 wraps to 3
            // and stepping up from 3 wraps to 0; any other value leaves the level unchanged but
            // still saves and reapplies it.
            if ((int)payload.data == 0)
            {
                newQuality--;
                if (newQuality < 0)
                {
                    newQuality = (short)(view.LevelCount-1);
                }
            }
            else if ((int)payload.data == 1)
            {
                newQuality++;
                if (newQuality == view.LevelCount)
                {
                    newQuality = 0;
                }
            }
            playerModel.Settings.Quality = newQuality;
            view.Level = playerModel.Settings.Quality;
            QualitySettings.SetQualityLevel(newQuality);
        }
        
        public override void OnRemove()
        {
            this.view.dispatcher.RemoveListener(QualitySelectorEvent.Update, OnQuality);
        }
    }
}
