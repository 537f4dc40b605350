/*
 * Shows one trooper's stats, skill panel and equipped weapon, and forwards button presses as
 * TrooperScreenEvent dispatches. SetTrooperDetails is the main entry. It picks a hex colour from
 * the trooper's skill type, reads the weapon from InventoryVo, activates the matching skill panel
 * and caches its widgets, then fills the labels and bars and calls ActiveWeaponSkill. The cached
 * skill widgets, the weapon and the _color string are shared state that later calls such as
 * OnClickForInfo, CloseInfos and ShowInfosButton read, so SetTrooperDetails has to run before
 * them.
 */
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.View.Lobby;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Trooper
{
    public class TrooperScreenView : ModelView, IPanelView
    {
        #region Editor
        /// <summary>
        /// Supplies the weapon that is shown: its ItemKey selects the weapon panel and its Item
        /// supplies the stats.
        /// </summary>
        public InventoryVo InventoryVo;
        public Translate NameLabel;
        /// <summary>
        /// This field and _attackInfo, _powerFill and _powerValue are not set in the editor;
        /// ActiveTrooperSkill copies them from the active LobbyTrooperSkill.
        /// </summary>
        private TextMeshProUGUI _powerLevelLabel;
        private GameObject _attackInfo;
        public GameObject HealthInfo;
        public GameObject SpeedInfo;
        public GameObject MedalInfo;
        public AssignedTrooperVo SellectedTrooper;
        public Button SellectTrooperButton;
        private Image _powerFill;
        private TextMeshProUGUI _powerValue;

        public Image HealthFill;
        public TextMeshProUGUI HealthValue;
        public TextMeshProUGUI HealthLevel;

        public Image SpeedFill;
        public TextMeshProUGUI SpeedText;
        public TextMeshProUGUI SpeedLevel;
        public TextMeshProUGUI DogtagText;
        private ItemVo _weaponVo;
        public GameObject[] TrooperSkills;
        public GameObject[] SelectedWeapons;
        public TextMeshProUGUI WeaponInfoLabel;
        /// <summary>
        /// Fills1 holds the base weapon bars and Fills2 the skill-boosted overlay, each indexed 0
        /// attack, 1 range, 2 accuracy.
        /// </summary>
        public Image[] Fills1;
        public Image[] Fills2;
        public TextMeshProUGUI BarTexts;
        public GameObject LeftRightButtons;
        public int WeaponItemid;
        public Sprite[] SkillSprites;
        private Enums.ItemType _activeType;

        public ItemType ActiveType
        {
            get { return _activeType; }
            set { _activeType = value; }
        }
        #endregion
        
        #region Mediator
        public void OnBack()
        {
            dispatcher.Dispatch(TrooperScreenEvent.Back);
        }

        public void OnWeaponTabClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.WeaponTab);
        }

        public void OnSellectTrooperClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.SellectTrooper);
            // Hides the select button once the selection has been dispatched.
            ActiveSellectTrooper(false);
        }

        #endregion

        /// <summary>
        /// Upper bounds that scale the weapon stats onto the 0..1 bar fills; tweentime is the bar
        /// animation length in seconds.
        /// </summary>
        private float AttackMax = 700;
        private float RangeMax = 1.2f;
        private float AccuracyMax = 1f;
        private float tweentime = 0.5f;
        /// <summary>
        /// Activates the skill panel whose SkillType matches and hides all others, caching the
        /// active panel's fill, value, level and info widgets. If several match, the last one wins;
        /// if none match, the cached widgets keep their earlier values.
        /// </summary>
        public void ActiveTrooperSkill(SkillType playerTrooperSkillType)
        {
            for (int i = 0; i < TrooperSkills.Length; i++)
            {
                if (TrooperSkills[i].GetComponent<LobbyTrooperSkill>().SkillType == playerTrooperSkillType)
                {
                    TrooperSkills[i].SetActive(true);
                    _powerFill = TrooperSkills[i].GetComponent<LobbyTrooperSkill>().FillImage;
                    _powerValue = TrooperSkills[i].GetComponent<LobbyTrooperSkill>().BonusPower;
                    _powerLevelLabel = TrooperSkills[i].GetComponent<LobbyTrooperSkill>().LevelLabel;
                    _attackInfo = TrooperSkills[i].GetComponent<LobbyTrooperSkill>().Info;
                }
                else
                {
                    TrooperSkills[i].SetActive(false);
                }
            }
        }
        public void ActiveSellectTrooper(bool active)
        {
            SellectTrooperButton.gameObject.SetActive(active);
        }

        /// <summary>
        /// Shows the weapon panel whose weaponKey equals InventoryVo.ItemKey, hides the rest and
        /// animates the stat bars from _weaponVo.
        /// </summary>
        public void ActiveWeaponSkill(int id, PlayerTrooperVo CurrentTrooper)
        {
            for (int i = 0; i < SelectedWeapons.Length; i++)
            {
                if (SelectedWeapons[i].GetComponent<LobbyWeaponSkill>().weaponKey == InventoryVo.ItemKey)
                {
                    SkillType TempSkillType = SelectedWeapons[i].GetComponent<LobbyWeaponSkill>().SkillType;
                    SelectedWeapons[i].SetActive(true);
                    // The localized WeaponInfo template is filled with _color, a stat and a
                    // newline for each of damage, range and attack speed, so _color must already
                    // be set.
                    var weaponInfoText = model.GetText("WeaponInfo");

                    weaponInfoText = string.Format(weaponInfoText, _color, _weaponVo.Damage, "\n", _color, _weaponVo.Range, "\n", _color, _weaponVo.AttackSpeed, "\n");


                    WeaponInfoLabel.text = weaponInfoText;


                    float attackPower = _weaponVo.Damage;
                    float Range = _weaponVo.Range;
                    float Accuracy = _weaponVo.AttackSpeed;


                    // The attack bar always starts at 0.2 and uses the other 0.8 for damage:
                    // damage 350 gives 0.2 + 0.8*350/700 = 0.6. Range 0.6 gives 0.5, and attack
                    // speed 0.25 gives an accuracy bar of 1 - 0.25 = 0.75.
                    Fills1[0].DOFillAmount(0.2f + (0.8f * attackPower) / AttackMax, tweentime);
                    Fills1[1].DOFillAmount(Range / RangeMax, tweentime);
                    Fills1[2].DOFillAmount(1 - Accuracy / AccuracyMax, tweentime);

                    // The overlay bars are reset to zero first so that a boost from an earlier
                    // trooper does not remain when this one's skill does not match.
                    Fills2[0].DOFillAmount(0f, tweentime);
                    Fills2[1].DOFillAmount(0f, tweentime);
                    Fills2[2].DOFillAmount(0f, tweentime);

                    // Only a trooper whose skill type matches the weapon's gets the overlay. For
                    // example, damage 350 times an attack multiplier of 1.5 gives 525, and 0.2 +
                    // 0.8*525/700 = 0.8.
                    if(CurrentTrooper.Trooper.SkillType == TempSkillType)
                    {
                        attackPower *= CurrentTrooper.GetSkillValue(SkillValueType.Attack);
                        Range *= CurrentTrooper.GetSkillValue(SkillValueType.Range);
                        Accuracy *= CurrentTrooper.GetSkillValue(SkillValueType.Accuracy);

                        Fills2[0].DOFillAmount(0.2f + (0.8f * attackPower) / AttackMax, tweentime);
                        Fills2[1].DOFillAmount(Range / RangeMax, tweentime);
                        Fills2[2].DOFillAmount(1 - Accuracy / AccuracyMax, tweentime);
                    }
                }
                else
                {
                    SelectedWeapons[i].SetActive(false);
                }
            }
        }

        public void SetTrooperDetails(PlayerTrooperVo playerTrooper)
        {

            // Any skill type other than Blue or Green falls through to the last colour.
            if (playerTrooper.Trooper.SkillType == SkillType.Blue)
            {
                _color = "#86C0FF";
            }
            else if (playerTrooper.Trooper.SkillType == SkillType.Green)
            {
                _color = "#86ff8f";
            }
            else
            {
                _color = "#ff9595";
            }

            WeaponItemid = playerTrooper.WeaponInventoryId;
            dispatcher.Dispatch(TrooperScreenEvent.UpdateWeaponId);
            
            _weaponVo = InventoryVo.Item;

            // Must run before the _powerValue, _powerLevelLabel and _powerFill writes below,
            // because it assigns those fields.
            ActiveTrooperSkill(playerTrooper.Trooper.SkillType);
            
            _powerValue.text = ((int)playerTrooper.GetSkillValue(SkillValueType.Attack)).ToString();
            ActiveWeaponSkill(WeaponItemid, playerTrooper);
            NameLabel.SetKey(playerTrooper.Trooper.MetaKey);
            _powerLevelLabel.text = playerTrooper.GetSkillLevel(SkillValueType.Attack).ToString();
            _powerFill.fillAmount = playerTrooper.GetSkillPercent(SkillValueType.Attack);

            HealthValue.text = ((int)playerTrooper.GetSkillValue(SkillValueType.Health)).ToString();
            HealthLevel.text = playerTrooper.GetSkillLevel(SkillValueType.Health).ToString();
            HealthFill.fillAmount = playerTrooper.GetSkillPercent(SkillValueType.Health);

            SpeedText.text = ((int)playerTrooper.GetSkillValue(SkillValueType.Speed)).ToString();
            SpeedLevel.text = playerTrooper.GetSkillLevel(SkillValueType.Speed).ToString();
            SpeedFill.fillAmount = playerTrooper.GetSkillPercent(SkillValueType.Speed);



        }

        public void SetSlot(int index, string key)
        {

        }

        public void OnLeftClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.LeftPage);
            CloseInfos();
        }

        public TextMeshProUGUI UpgradeText;
        /// <summary>
        /// Toggles one info panel (0 health, 1 speed, 2 attack, 3 medal). Clicking an open panel
        /// closes it; otherwise all panels are closed and the chosen one is opened.
        /// </summary>
        public void OnClickForInfo(int type)
        {
            switch (type)
            {
                case 0:
                    _info = HealthInfo;
                    break;
                case 1:
                    _info = SpeedInfo;
                    break;
                case 2:
                    _info = _attackInfo;
                    break;
                case 3:
                    _info = MedalInfo;
                    break;
            }

            if (_info.activeSelf) { _info.SetActive(false); return; }
            CloseInfos();
            _info.SetActive(true);

            Color color = new Color();
            ColorUtility.TryParseHtmlString(_color, out color);
            // Each child without a Button is treated as the text label and tinted with the trooper
            // colour. The medal panel stops after the first such child, and the other panels
            // dispatch UpgradeInfo once for each such child.
            foreach (Transform child in _info.transform)
            {
                if (!child.GetComponent<Button>())
                {
                    UpgradeText = child.GetComponent<TextMeshProUGUI>();
                    UpgradeText.color = color;

                    if(type == 3)
                    {
                        return;
                    }
                    dispatcher.Dispatch(TrooperScreenEvent.UpgradeInfo, type);
                }
            }
        }

        /// <summary>
        /// Hex colour string set by SetTrooperDetails from the skill type.
        /// </summary>
        string _color;
        /// <summary>
        /// Info panel most recently chosen by OnClickForInfo.
        /// </summary>
        GameObject _info;

        public void CloseInfos()
        {
            _attackInfo.SetActive(false);
            HealthInfo.SetActive(false);
            SpeedInfo.SetActive(false);
            MedalInfo.SetActive(false);
        }

        /// <summary>
        /// Enables or disables the first Button under the matching info panel; any other
        /// SkillValueType is ignored.
        /// </summary>
        public void ShowInfosButton(SkillValueType type, bool active)
        {
            switch (type)
            {
                case SkillValueType.Health:
                    HealthInfo.GetComponentInChildren<Button>().interactable = active;
                    break;
                case SkillValueType.Speed:
                    SpeedInfo.GetComponentInChildren<Button>().interactable = active;
                    break;
                case SkillValueType.Attack:
                    _attackInfo.GetComponentInChildren<Button>().interactable = active;
                    break;
            }
        }


        public void OnRightClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.RightPage);
            CloseInfos();
        }

        public void OnTrainClick(int type)
        {
            dispatcher.Dispatch(TrooperScreenEvent.Train, type);
        }

        public void OnShopClick()
        {
            // Weapon panels are hidden before the shop event is dispatched.
            foreach (var item in SelectedWeapons)
            {
                item.SetActive(false);
            }

            dispatcher.Dispatch(TrooperScreenEvent.GunShop);
        }

        public void HideLeftRihtButtons(bool value)
        {
            LeftRightButtons.SetActive(value);
        }

        [UsedImplicitly]
        private void Update()
        {
            // Escape is polled every frame and acts the same as the back button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBack();
            }
        }
        #region IPanelView

        public IPanelVo vo { get; set; }

        #endregion
    }
}
