/*
 * Gameplay values with no explicit numbers, so each takes its declaration index: DailyReward is 0,
 * LevelCompleted 1, ShowExtractionPoint 2, and so on to Dialog, which is last. Inserting or moving
 * a member renumbers every member after it and so changes any integer held for one. The list spans
 * level flow, shop and upgrade actions, arrow guidance, tutorial and cinematic toggles. It
 * includes paired values such as Pause and Resume, StartTimer and StopTimer, and DeactivateInput
 * and ActivateInput.
 */
namespace Assets.Scripts.Project.Events
{
    public enum GamePlayEvent
    {
        DailyReward,
        LevelCompleted,
        ShowExtractionPoint,
        Failed,
        ItemCollected,
        LoadLevel,
        InitLevel,
        ClearLevel,
        AbortMission,
        Pause,
        Resume,
        AllEnemiesKilled,
        ItemBought,
        QuestCompleted,
        Buy,
        GiveItem,
        Upgrade,
        UpdateShopList,
        UpgradeTrooper,
        UpgradeTrooperSkill,
        TrooperSkillUpgraded,
        UpdateTrooperDetails,
        LevelUp,
        LobbyTrooperCreated,
        HostageRescued,
        SetTimescale,
		Successed,
		Boom,
        UpdateInventory,
        HidePlayerDetails,
        EnemyBaseEnd,
        EnemyBaseWake,
        DestroyedObject,
        SikorskyDestroyed,
        ShowHealth,
        EnemyBorn,
        DeactivateInput,
        ActivateInput,
        LevelLoaded,
        GoSelectTeamScreen,
        UpdatePlayerDetail,
        GoBackLobbyScreen,
        GoBackMission,
        MissionHover,
        TryAgain,
        SendCollectibleForPachute,
        CloseSelectTeamScreenElements,
        SetMapCamera,
        AirStrike,
        StartTimer,
        StopTimer,
        SendCollectible,
        DestroyObjectBorn,
        ShowTrooperCircle,
        ShowPlayerDetails,
        UpdateUiDragger,
        Map,
        CivilCount,
        GoToExtration,
        PurchaseBullet,
        PurchaseCoin,
        ArrowLookTransform,
        ArrowHostage,
        ArrowLookExit,
        ArrowLookDestroyObj,
        ArrowLookGainIntel,
        Skip,
        TimeOut,
        RestartApp,
		ActiveArrow,
        ChangeTrooper,
        LoadTutorial,
        TutorialFinished,
        HideArrow,
        ArrowLookClearWay,
        UpdateExtratinPoint,
        PlaySong,
        CalculateGrenade,
        CloseGunShop,
        ShowIntroHand,
        CancelFail,
        Rescued,
        EnteredTrooper,
        ShowArrow,
        ShowQuestMessage,
        /// <summary>
        /// The Eneble spelling is part of these member names, so every reference must match it
        /// exactly.
        /// </summary>
        EnebleCinematic,
        DisableCinematic,
        EnebleArrivedLocation,
        DisableArrivedLocation,
        ReachedToExtractionPoint,
        EnebleDestroyObjects,
        RoadClear,
        Dialog
    }
}
