/*
 * Keeps save data as bytes in PlayerPrefs, Base64-encoded, with the application identifier as key.
 * LoadData reads the data or, on a first run, seeds it from the template; SaveGame serializes and
 * overwrites it; Clear deletes it. Each operation finishes by dispatching its SaveEvent.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Service.Save.Imp
{
    public class LocalSaveService : AbstractSaveService
    {
        public sealed override void LoadData()
        {
            // The template bytes are the required fallback for a first launch, so loading without
            // them throws.
            if (_templateData == null)
                throw new InvalidOperationException("You have to set template data first!");

            if (PlayerPrefs.HasKey(Application.identifier))
            {
                var base64 = PlayerPrefs.GetString(Application.identifier);
                
                _tempData = Convert.FromBase64String(base64);
            }
            else
            {
                // Copies the template so later edits to _tempData leave it unchanged, then
                // persists the copy at once.
                _tempData = _templateData.ToArray();
                
                PlayerPrefs.SetString(Application.identifier, Convert.ToBase64String(_tempData));
            }
            
            dispatcher.Dispatch(SaveEvent.DataReady);
        }

        public sealed override void ShowSaveManager()
        {
        }

        public sealed override void SaveGame(object savedData)
        {
            _tempData = ToByteArray(savedData);
            
            PlayerPrefs.SetString(Application.identifier, Convert.ToBase64String(_tempData));

            dispatcher.Dispatch(SaveEvent.Saved);
        }
        
        public sealed override void SaveGame(object savedData, Texture2D icon)
        {
            SaveGame(savedData);
        }

        public sealed override void Clear()
        {
            PlayerPrefs.DeleteKey(Application.identifier);
            dispatcher.Dispatch(SaveEvent.Cleared);
        }
    }
}
