/*
 * Runs a shop carousel: dragging turns a 16-slot wheel of weapon items about its local z axis, and
 * releasing throws it so it coasts and snaps to a slot. Update turns mouse raycasts into yaw
 * angles around this object, sets the wheel's rotation from how far the pointer has moved since
 * the press, and keeps the last five angles. On release, Throw adds momentum, then CheckSnap,
 * FindComingSlot and CheckEmptySlots pick a target rotation and _comingSlot, and a tween turns the
 * wheel there. UpdateSlots runs on every drag frame and every tween update: it moves and scales
 * the items and fills the name, skill icon, button and stat bars for the item in _comingSlot.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Trooper;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using Assets.Scripts.Project.Model.View;
using TMPro;
using strange.extensions.dispatcher.api;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.GunShop
{
    public class WeaponMove : ModelView
    {

        /// <summary>
        /// _angleStep is 360/16, one step per slot, matching the modulo 16 in FindComingSlot. The
        /// start, last and stop angles are the yaw of raycast hits around this object, rounded to
        /// three decimals. _firstAngle is the wheel's z rotation at the press.
        /// </summary>
        private float _startAngle, _lastAngle, _firstAngle, _stopAngle, _angleStep = 22.5f;
        private int _comingSlot;
        /// <summary>
        /// Newest entry is first, with at most five kept, so the last entry is the angle from up to
        /// five drag frames earlier; Throw measures speed against it.
        /// </summary>
        private List<float> _touchList = new List<float>();
        private Vector3 _heroPos;
        /// <summary>
        /// These divide the stats into 0..1 bar fills in UpdateSlots.
        /// </summary>
        private float AttackMax = 700;
        private float RangeMax = 1.2f;
        private float AccuracyMax = 1;
        public Transform[] WeaponSlots;
        public PlayerTrooperVo PlayerTrooper;
        public string CurrentWeaponMetaKey;
        public List<Transform> WeaponsImage;
        public Sprite[] SkillSprites;
        public Sprite[] ButtonSprites;
        public Material[] Materials;
        public GameObject SkillImage, Bars;
        public Image[] Fills1, Fills2;
        private float tweentime = 0.5f;
        public TextMeshProUGUI WeaponName, BarTexts, ButtonText;
        public Button SingleButton;
        private RaycastHit _hit;
        private Ray _ray;
        private bool _moveActive;


        public ShopItemView SelectedWeapon;

        public void Init()
        {
            // Taken before anything moves. UpdateSlots scales each item by its distance to this
            // point.
            _heroPos = WeaponSlots[0].transform.position;
            // Must run before the loop: it places and scales every item, and the loop reads that
            // scale as the pop-in tween's target.
            UpdateSlots();
            foreach (Transform item in WeaponsImage)
            {
                int slotId =item.GetComponent<ShopItemView>().SlotId;
                // Slot 0 and id 100 get no pop-in. The delay grows 0.05 s per slot, so slot 3
                // starts at 0.1 s.
                if (slotId != 100 && slotId != 0)
                {
                    Vector3 scale = item.localScale;
                    item.localScale = Vector3.zero;
                    item.DOScale(scale, 0.5f).SetEase(Ease.OutBack).SetDelay((slotId - 1) * 0.05f);
                }
            }

            WeaponName.transform.localScale = Vector3.zero;
            WeaponName.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack).SetDelay(0.5f);

            SingleButton.transform.localScale = Vector3.zero;
            SingleButton.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack).SetDelay(0.6f);
        }
        private void Update()
        {
            // Checked in the order release, hold, press. On the press frame GetMouseButton is also
            // true, so the hold branch kills a running throw tween before the press branch reads
            // _firstAngle.
            if (Input.GetMouseButtonUp(0))
            {
                _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                _moveActive = false;
                if (Physics.Raycast(_ray, out _hit, 100))
                {
                    _stopAngle = Single.Parse(Math.Round(Quaternion.LookRotation(_hit.point - gameObject.transform.position).eulerAngles.y, 3).ToString());
                    try
                    {
                        // _touchList is made anew by every press, so a press that missed leaves it
                        // empty and nothing is thrown.
                        if (_touchList.Count != 0)
                        {
                            Throw(_stopAngle - _touchList[_touchList.Count - 1]);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning(e);
                        throw;
                    }
                }
                // A release over no collider throws from the last angle the drag reached.
                else if (_touchList.Count != 0)
                {
                    Throw(_lastAngle - _touchList[_touchList.Count - 1]);
                }
            }

            else if (Input.GetMouseButton(0))
            {


                // Stops any throw tween each held frame, so the wheel is caught where it is rather
                // than fighting the tween.
                transform.DOKill();

                // The ray is only recast while a drag is active. The refreshed _hit is what the
                // rotation block below reads in the same frame.
                if (_moveActive)
                {
                    _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(_ray, out _hit, 100))
                    {
                        if (_hit.transform.tag == "UiSlot")
                        {
                            _moveActive = true;
                        }
                        else
                        {
                            _moveActive = false;
                        }
                    }
                    else
                    {
                        // Off every collider the drag stops where it last was.
                        _moveActive = false;
                    }
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                _touchList = new List<float>();

                if (Physics.Raycast(_ray, out _hit, 100))
                {
                    // Only a UiSlot collider starts a drag. Any hit still hides the skill icon and
                    // records the start angles.
                    if (_hit.transform.tag == "UiSlot")
                    {
                        _moveActive = true;
                    }
                    else
                    {
                        _moveActive = false;
                    }
                    SkillImage.gameObject.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
                    _startAngle = Single.Parse(Math.Round(Quaternion.LookRotation(_hit.point - gameObject.transform.position)
                        .eulerAngles.y, 3).ToString());

                    _firstAngle = gameObject.transform.localEulerAngles.z;
                }
            }

            // Runs on the press frame too, with the press raycast's _hit, so the first sample
            // equals _startAngle and the rotation does not jump.
            if (_moveActive)
            {
                _lastAngle = Single.Parse(Math.Round(Quaternion.LookRotation(_hit.point - gameObject.transform.position)
                    .eulerAngles.y, 3).ToString());
                _touchList.Insert(0, Single.Parse(_lastAngle.ToString()));

                if (_touchList.Count > 5)
                {
                    _touchList.RemoveAt(_touchList.Count - 1);
                }

                // The wheel turns by the yaw change with the sign reversed. A press at yaw 90 with
                // z 45, dragged to yaw 80, gives z = 45 + 10 = 55.
                gameObject.transform.localEulerAngles = new Vector3(0f, 0f, _firstAngle + (_startAngle - _lastAngle));
                UpdateSlots();
            }
        }

        private float _finalRot;

        /// <summary>
        /// speedAngle is the yaw change over the last samples. The snap helpers must run in this
        /// order: the snapped rotation gives the slot, and the clamp may then change both.
        /// </summary>
        void Throw(float speedAngle)
        {

            SkillImage.gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuad).SetDelay(0.3f);

            // The swing is three times the speed, against the drag direction. With z 45 and speed
            // 10 the target is 45 - 30 = 15, before snapping.
            _finalRot = gameObject.transform.localEulerAngles.z - speedAngle * 3;

            CheckSnap();
            FindComingSlot();
            CheckEmptySlots(speedAngle);
            // The tween adds the difference to the current z and calls UpdateSlots each update so
            // items follow. A speed of 10 lasts 0.2 + 0.5 = 0.7 s.
            transform.DORotate(new Vector3(0, 0, _finalRot - gameObject.transform.localEulerAngles.z),
                (0.2f + Mathf.Abs(speedAngle * 0.05f)), RotateMode.LocalAxisAdd).SetEase(Ease.OutBack).OnUpdate(UpdateSlots);
        }

        /// <summary>
        /// Rounds _finalRot to the nearest multiple of 22.5: 15 has remainder 15, which is at least
        /// 11.25, so it becomes 22.5. C#'s % keeps the sign, so a negative _finalRot always takes
        /// the first branch and moves to the step nearer zero.
        /// </summary>
        void CheckSnap()
        {
            if (_finalRot % _angleStep < _angleStep * 0.5f)
            {
                _finalRot -= _finalRot % _angleStep;
            }
            else
            {
                _finalRot += _angleStep - _finalRot % _angleStep;
            }
        }

        void FindComingSlot()
        {

            // The +1080 keeps the modulus positive for rotations above -1080. A rotation of 67.5
            // is step 3, and (3 + 14) % 16 gives slot 1; a rotation of 45 gives slot 0.
            _comingSlot =( (int)(Math.Floor(((_finalRot + 1080) % 360) / _angleStep)) + 16 -2)%16;

        }

        /// <summary>
        /// Slots past the last item are empty. A negative speed wraps the target forward to slot 0,
        /// and otherwise it steps back to the last item. With 8 items and slot 12, a negative speed
        /// adds 4 steps (90°) and reaches slot 0; a positive one subtracts 5 steps (112.5°) and
        /// reaches slot 7.
        /// </summary>
        void CheckEmptySlots(float speedAngle)
        {
            if (_comingSlot > WeaponsImage.Count - 1)
            {
                if (speedAngle < 0)
                {
                    _finalRot += (16 - _comingSlot) * _angleStep;
                    _comingSlot = 0;
                }
                else
                {
                    _finalRot -= (_comingSlot - (WeaponsImage.Count - 1)) * _angleStep;
                    _comingSlot = WeaponsImage.Count - 1;
                }
            }
        }
        /// <summary>
        /// Maps Blue, Green and Red to sprites 0, 1 and 2. Any other type leaves the icon
        /// unchanged.
        /// </summary>
        public void UpdateWeaponSkill(SkillType skillType)
        {
            Image image = SkillImage.GetComponent<Image>();
            if (SkillType.Blue == skillType)
            {
                image.sprite = this.SkillSprites[0];
            }
            if (SkillType.Green == skillType)
            {
                image.sprite = this.SkillSprites[1];
            }
            if (SkillType.Red == skillType)
            {
                image.sprite = this.SkillSprites[2];
            }
        }

        public void OnButtonClick()
        {
            // The button's current sprite is the state that UpdateSlots set: sprite 0 buys, sprite
            // 1 equips, and the locked or equipped sprites do nothing.
            if(SingleButton.GetComponent<Image>().sprite == ButtonSprites[0])
            {
                dispatcher.Dispatch(ShopEvent.Buy, SelectedWeapon);
                UpdateSlots();
            }
            else if(SingleButton.GetComponent<Image>().sprite == ButtonSprites[1])
            {
                dispatcher.Dispatch(ShopEvent.Equip);
                UpdateSlots();
            }

        }

        string _color;
        string descriptionText;

        public void UpdateSlots()
        {
            foreach (Transform item in WeaponsImage)
            {
                int slotId = item.GetComponent<ShopItemView>().SlotId;
                if (slotId != 100)
                {
                    SkillImage.SetActive(true);
                    // Each call copies the slot transform's current position, so items track the
                    // slots while the wheel turns.
                    item.transform.position = WeaponSlots[slotId].position;
                    if (slotId == _comingSlot)
                    {
                        SingleButton.gameObject.SetActive(true);
                        SkillImage.SetActive(true);
                        BarTexts.gameObject.SetActive(true);
                        Bars.gameObject.SetActive(true);
                        WeaponName.gameObject.SetActive(true);
                        SelectedWeapon = item.GetComponent<ShopItemView>();
                        WeaponName.text = SelectedWeapon.Name;
                        var skillType = SelectedWeapon.SkillType;
                        UpdateWeaponSkill(skillType);

                        if (SkillType.Blue == skillType)
                        {
                            _color = "#86C0FF";
                        }
                        else if (SkillType.Green == skillType)
                        {
                            _color = "#86ff8f";
                        }
                        else 
                        {
                            _color = "#ff9595";
                        }
                       
                        // Checked in the order locked, then equipped, then not owned (price), then
                        // owned. A locked weapon shows Locked even if it matches
                        // CurrentWeaponMetaKey.
                        if (SelectedWeapon.IsLocked)
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[3];
                            SingleButton.interactable = false;
                            descriptionText = model.GetText("Locked", null);
                            ButtonText.text = descriptionText;
                            ButtonText.fontMaterial = Materials[2];
                        }
                        else if (SelectedWeapon.MetaKey == CurrentWeaponMetaKey)
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[2];
                            SingleButton.interactable = false;
                            descriptionText = model.GetText("Equipped", null);
                            ButtonText.text = descriptionText;
                            ButtonText.fontMaterial = Materials[2];
                        }
                        else if (SelectedWeapon.InventoryCount == 0)
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[0];
                            SingleButton.interactable = true;
                            ButtonText.text = SelectedWeapon.Price;
                            ButtonText.fontMaterial = Materials[0];
                        }
                        else
                        {
                            SingleButton.GetComponent<Image>().sprite = ButtonSprites[1];
                            SingleButton.interactable = true;
                            descriptionText = model.GetText("Equip", null);
                            ButtonText.text = descriptionText;
                            ButtonText.fontMaterial = Materials[1];
                        }

                        string allStateText = model.GetText("WeaponInfo", null);

                        // Arguments are colour, value and newline for damage, range and attack
                        // speed in turn, filling placeholders 0 to 8 of the localized WeaponInfo
                        // text.
                        allStateText = string.Format(allStateText, _color, SelectedWeapon.Damage, 
                            "\n", _color, SelectedWeapon.Range, "\n", _color, SelectedWeapon.AttackSpeed, "\n");

                        BarTexts.text = allStateText;

                        float attack = float.Parse(SelectedWeapon.Damage);
                        float range = float.Parse(SelectedWeapon.Range);
                        float accuracy = float.Parse(SelectedWeapon.AttackSpeed);

                        // The attack bar never drops below 0.2: a damage of 350 fills 0.2 + 0.8 ×
                        // 0.5 = 0.6. A range of 0.6 fills 0.5.
                        Fills1[0].DOFillAmount(0.2f + 0.8f *attack / AttackMax, tweentime);
                        Fills1[1].DOFillAmount(range / RangeMax, tweentime);
                        // This bar is inverted: an attack speed of 0.25 fills 0.75, so a smaller
                        // value shows a longer bar.
                        Fills1[2].DOFillAmount(1 - accuracy / AccuracyMax, tweentime);
                        
                        // The second bars reset to empty and are only refilled when the trooper's
                        // skill type matches the weapon's.
                        Fills2[0].DOFillAmount(0, tweentime);
                        Fills2[1].DOFillAmount(0, tweentime);
                        Fills2[2].DOFillAmount(0, tweentime);

                        if (PlayerTrooper.Trooper.SkillType == SelectedWeapon.SkillType)
                        {
                            // The trooper's multipliers scale the stats. An attack of 350 times
                            // 1.2 is 420, which fills 0.2 + 0.8 × 0.6 = 0.68.
                            attack *= PlayerTrooper.GetSkillValue(SkillValueType.Attack);
                            range *= PlayerTrooper.GetSkillValue(SkillValueType.Range);
                            accuracy *= PlayerTrooper.GetSkillValue(SkillValueType.Accuracy);

                            Fills2[0].DOFillAmount(0.2f + 0.8f * attack / AttackMax, tweentime);
                            Fills2[1].DOFillAmount(range / RangeMax, tweentime);
                            Fills2[2].DOFillAmount(1 - accuracy / AccuracyMax, tweentime);
                        }
                        
                    }
                    else if (_comingSlot >= 14)
                    {
                        SingleButton.gameObject.SetActive(false);
                        SkillImage.SetActive(false);
                        BarTexts.gameObject.SetActive(false);
                        Bars.gameObject.SetActive(false);
                        WeaponName.gameObject.SetActive(false);
                    }

                    // Within 15 units of _heroPos, items with a lower z than _heroPos shrink
                    // linearly to 0, and the others shrink only to half: at distance 6 these give
                    // 0.6 and 0.8. Farther out, they are hidden or fixed at 0.5.
                    if (Vector3.Distance(item.transform.position, _heroPos) < 15)
                    {
                        if (item.transform.position.z < _heroPos.z)
                        {
                            item.transform.localScale = Vector3.one * (1 - Vector3.Distance(item.transform.position,
                                    _heroPos) / 15) ;
                        }
                        else
                        {
                            item.transform.localScale = Vector3.one * (0.5f + 0.5f * (1 - Vector3.Distance(item.transform.position,
                                  _heroPos) / 15));
                        }
                    }
                    else
                    {
                        if (item.transform.position.z < _heroPos.z)
                        {
                            item.transform.localScale = Vector3.zero;
                        }
                        else
                        {
                            item.transform.localScale = Vector3.one * (0.5f );
                        }
                    }
                   
                }
                else
                {
                    // An item with id 100 is not placed or scaled and hides the info panel
                    // whenever the loop reaches it.
                    SingleButton.gameObject.SetActive(false);
                    SkillImage.SetActive(false);
                    BarTexts.gameObject.SetActive(false);
                    Bars.gameObject.SetActive(false);
                    WeaponName.gameObject.SetActive(false);
                }
            }
        }
    }
}
