/*
 * Game state contract extending IBaseGameModel, so it also carries Reset. Every property is
 * read-write. They cover the level Camera, run, readiness and dragger flags, and int counters for
 * grenades, teams, medals, bullets and stars. Further properties hold the gained amounts, a
 * MedalIndexList, the recommended PurchaseType, and the ReviveUsed and AdActive flags.
 */
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model
{
    public interface IGameModel : IBaseGameModel
    {
        Camera LevelCamera { get; set; }
        bool LevelRunning { get; set; }
        bool LevelCameraReady { get; set; }
        bool DraggerRunning { get; set; }
        bool ShowActiveSellectTrooper { get; set; }
        int GrenadeCount { get; set; }
        PurchaseType RecomendedCurrencyType { get; set; }
        int TeamCount { get; set; }
        int MedalCount { get; set; }
        int BulletCount { get; set; }
        int GainedBullet { get; set; }
        int GainedCoin { get; set; }
        List<int> MedalIndexList { get; set; }
        int GainedScore { get; set; }
        int GainedMedal { get; set; }
        int StarCount { get; set; }
        bool ReviveUsed { get; set; }
        bool AdActive { get; set; }
    }
}
