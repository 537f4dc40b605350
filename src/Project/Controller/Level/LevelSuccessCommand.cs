/*
 * Finishes a won level: after a three-second pause it scores the level's stored result, grants XP,
 * medals and the level's currency rewards, marks the result completed, unlocks the next level when
 * this one was the newest, saves and opens the success screen. Execute only starts the Success
 * coroutine on the context view, and the helpers run inside it in a fixed order, sharing
 * _resultVo, _starCount and _score. UpdateXp and CalculateMedals both branch on IsLevelCompleted,
 * which still holds the earlier value while they run because Success sets it true only afterwards.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LevelSuccessCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }
        
        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        /// <summary>
        /// Result record of the current level, fetched once in Success and then read and changed by
        /// UpdateXp and CalculateMedals.
        /// </summary>
        private ResultVo _resultVo;
        /// <summary>
        /// Stars earned this run, from 1 to 3, set by GetStarCount before either helper runs.
        /// </summary>
        private int _starCount;
        private int _score;
        
        public override void Execute()
        {
            // Kept alive for the coroutine; Success releases it.
            Retain();
            ContextView.GetComponent<MonoBehaviour>().StartCoroutine(Success());
        }

        private IEnumerator Success()
        {
            // Waits three seconds of scaled game time before any reward is computed; the command
            // stays retained through the wait.
            yield return new WaitForSeconds(3f);
            _resultVo = resultModel.GetById(missionModel.CurrentLevel.Id);
            // The score comes from the stored result, not from gameModel; it is copied to
            // GainedScore and to _score for GetStarCount.
            gameModel.GainedScore = _score = _resultVo.Score;
            _starCount = GetStarCount(_score);
            // UpdateXp must run before CalculateMedals: on a replay it raises _resultVo.Star,
            // which CalculateMedals then reads through Mathf.Max.
            UpdateXp();
            CalculateMedals();
            // Every reward goes into the wallet at its listed Count; the Gained values below are
            // only recorded in gameModel, and with several rewards of one type the last one wins.
            foreach (var reward in missionModel.CurrentLevel.RewardList)
            {
                walletModel.Add(reward.CurrencyType, reward.Count);
                if (reward.CurrencyType == CurrencyType.Bullet)
                {
                    // Integer division: Count 10 with BulletCount 3 gives 10 + 3 * 5 = 25, while
                    // Count 1 gives 1 + BulletCount * 0 = 1.
                    gameModel.GainedBullet = reward.Count + gameModel.BulletCount*(reward.Count/2);
                }
                else if (reward.CurrencyType == CurrencyType.Coin)
                {
                    gameModel.GainedCoin = reward.Count;
                }
            }
            
            dispatcher.Dispatch(GamePlayEvent.CalculateGrenade);

            // Set only after the helpers, so both of them saw whether the level had been completed
            // before this run.
            _resultVo.IsLevelCompleted = true;
            
            dispatcher.Dispatch(ServerEvent.FinishLevel);

            // Only clearing the newest unlocked level moves the player on; replaying an older one
            // leaves CurrentLevel and LastLevelId as they are. FinishLevel above is dispatched
            // while CurrentLevel is still the finished level.
            if (playerModel.Player.LastLevelId == _resultVo.LevelId)
            {
                missionModel.NextLevel();
                playerModel.Player.LastLevelId = missionModel.CurrentLevel.Id;    
            }

            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "SuccessScreen");
            Release();
        }

        /// <summary>
        /// First clear: medals = this run's MedalCount times stars times the level's
        /// MedalMultiplier, so 4 medals at 2 stars with multiplier 1 give 8. Replay: (this run's
        /// medals plus medals collected before) times the best star count, minus the medal total
        /// already recorded, then times the multiplier; 3 + 2 medals at 3 stars with 8 recorded and
        /// multiplier 1 give 15 - 8 = 7.
        /// </summary>
        private void CalculateMedals()
        {
            int medalCalculated;

            if (_resultVo.IsLevelCompleted)
            {
                medalCalculated = (gameModel.MedalCount + _resultVo.CollectedIndexList.Count)*Mathf.Max(_starCount, _resultVo.Star);

                medalCalculated -= _resultVo.MedalCount;
            }
            else
            {
                medalCalculated = gameModel.MedalCount*_starCount;
            }

            medalCalculated *= missionModel.CurrentLevel.MedalMultiplier;

            walletModel.Add(CurrencyType.Medal, medalCalculated);

            gameModel.GainedMedal = medalCalculated;

            _resultVo.MedalCount += medalCalculated;
            // Overwritten only after its Count was used in the sum above.
            _resultVo.CollectedIndexList = gameModel.MedalIndexList;
        }

        /// <summary>
        /// A level's XP follows its star count: Xp, 1.4 × Xp or 1.7 × Xp. A first clear grants the
        /// full amount for the stars earned; a replay grants only the difference up to the new star
        /// count, and nothing when stars did not rise. With Xp 100, a 2-star first clear gives 140
        /// and a later 3-star replay gives 170 - 140 = 30.
        /// </summary>
        private void UpdateXp()
        {
            if (_resultVo.IsLevelCompleted)
            {
                if (_starCount > _resultVo.Star)
                {
                    var previousStar = _resultVo.Star;
                    _resultVo.Star = _starCount;
                    switch (_starCount)
                    {
                        case 2:
                            playerModel.UpdateXp(missionModel.CurrentLevel.Xp * 1.4f - missionModel.CurrentLevel.Xp);
                            break;
                        case 3:
                            if (previousStar == 2)
                            {
                                playerModel.UpdateXp(missionModel.CurrentLevel.Xp * 1.7f - missionModel.CurrentLevel.Xp * 1.4f);
                            }
                            else
                            {
                                playerModel.UpdateXp(missionModel.CurrentLevel.Xp * 1.7f - missionModel.CurrentLevel.Xp);
                            }   
                            break;
                        // Any other risen star count also gets 1.7 × Xp minus Xp.
                        default:
                            playerModel.UpdateXp(missionModel.CurrentLevel.Xp * 1.7f - missionModel.CurrentLevel.Xp);
                            break;
                    }
                }
            }
            else
            {
                switch (_starCount)
                {
                    case 1:
                        playerModel.UpdateXp(missionModel.CurrentLevel.Xp);
                        break;
                    case 2:
                        playerModel.UpdateXp(missionModel.CurrentLevel.Xp * 1.4f);
                        break;
                    case 3:
                        playerModel.UpdateXp(missionModel.CurrentLevel.Xp * 1.7f);
                        break;
                }
                // A first clear always records the star count, even 1.
                _resultVo.Star = _starCount;
            }
        }
        
        /// <summary>
        /// Below StarDownLimit is 1 star, from StarDownLimit up to but not including StarUpLimit is
        /// 2, and StarUpLimit or more is 3; with limits 100 and 200, scores 99, 150 and 200 give 1,
        /// 2 and 3.
        /// </summary>
        private int GetStarCount(int score)
        {
            var starCount = 1;

            if (score >= missionModel.CurrentLevel.StarDownLimit && score < missionModel.CurrentLevel.StarUpLimit)
            {
                starCount = 2;
            }
            else if (score >= missionModel.CurrentLevel.StarDownLimit)
            {
                starCount = 3;
            }

            gameModel.StarCount = starCount;
            return starCount;
        }
    }
}
