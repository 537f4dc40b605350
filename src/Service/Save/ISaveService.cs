using UnityEngine;

namespace Assets.Scripts.Service.Save
{
    /// <summary>
    /// Stores one saved object (the player model) and gives it back. Each call reports back with
    /// the matching SaveEvent.
    /// </summary>
    public interface ISaveService
    {
        /// <summary>
        /// The object LoadData falls back to when nothing is saved yet. Must be set before
        /// LoadData.
        /// </summary>
        void SetTemplate(object template);

        /// <summary>
        /// Reads the save, or the template when there is none, then sends SaveEvent.DataReady.
        /// </summary>
        void LoadData();

        /// <summary>
        /// A fresh copy of the data read by LoadData or written by the last SaveGame.
        /// </summary>
        T GetData<T>();

        void SaveGame(object savedData);

        void SaveGame(object savedData, Texture2D icon);

        void ShowSaveManager();

        void Clear();
    }
}
