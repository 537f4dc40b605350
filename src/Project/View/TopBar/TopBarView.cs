/*
 * Top bar UI whose three click handlers play a button sound and switch screens through the
 * inherited model, while SetCurrency writes balances into labels and Show animates the element
 * objects. Start parks each object in objs at local y 200. Show tweens every object back to y 200,
 * then tweens down to y 0 those whose GameObject name matches one of the requested TopBarElements
 * values.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.View;

namespace Assets.Scripts.Project.View.TopBar
{
    public class TopBarView : ModelView
    {
        public Slider XpBar;
		public TextMeshProUGUI LevelLabel;
		public TextMeshProUGUI SoftLabel;
		public TextMeshProUGUI HardLabel;
		public GameObject LeftPanel;
		public GameObject RightPanel;
		public GameObject SettingButton;
		public GameObject[] objs;
        public Image ProfileImage;

        /// <summary>
        /// Starts at 100 and is overwritten by TopBarMediator with the player model's required XP.
        /// </summary>
        public float RequiredXp = 100;

        protected override void Start()
        {
            base.Start();
			for (int i = 0; i < objs.Length; i++) {
				Vector3 pos = objs [i].transform.localPosition;
				pos.y = 200;
				objs [i].transform.localPosition = pos;
			}
        }


        public void OnCoinClick()
        {
            model.PlayAudio("button");
            model.ChangeScreen("CoinShopScreen");
        }

        public void OnMedalClick()
        {
            model.PlayAudio("button");
            model.ChangeScreen("BulletShopScreen");
        }

        public void OnSettingsClicked()
        {
            model.PlayAudio("button");
            model.ChangeScreen("SettingsScreen");
        }

		/// <summary>
		/// Only Coin and Bullet have labels; other currency types are ignored.
		/// </summary>
		public void SetCurrency(CurrencyType type,int amount){
            if(type == CurrencyType.Coin)
                SoftLabel.text = amount.ToString();
            if(type == CurrencyType.Bullet)
                HardLabel.text = amount.ToString();
		}


		public void Show(TopBarElements[] list){
			for (int i = 0; i < objs.Length; i++) {
				// Objects leave with a 0.1 s stagger per index, and SetUpdate(true) runs the tween
				// on unscaled time so it still plays when Time.timeScale is 0.
				objs[i].transform.DOLocalMoveY(200, .7f).SetEase(Ease.InBack).SetDelay(0.1f * i).SetUpdate (true);
			}

			for (int i = 0; i < list.Length; i++) {
				// Matching uses the enum value's name, so each requested element needs an object
				// in objs named exactly like it.
				GameObject g = objs.FirstOrDefault (o => o.name == list [i].ToString());
				// DOKill cancels the outgoing tween queued above for this object, so it moves down
				// instead of continuing up.
				g.transform.DOKill ();
				g.transform.DOLocalMoveY(0, .7f).SetEase(Ease.OutBack).SetUpdate (true);
			}
		}
	
    }
}
