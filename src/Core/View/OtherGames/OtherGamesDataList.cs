/*
 * ScriptableObject asset holding the list of other-game entries; DataPath is the project-relative
 * path of that asset under an Editor folder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core.View.OtherGames
{
    [Serializable]
    public class OtherGamesDataList : ScriptableObject
    {
        [NonSerialized]
        public const string DataPath = "Assets/Scripts/Core/Editor/OtherGames/OtherGamesData.asset";

        public List<OtherGameData> List;
    }
}
