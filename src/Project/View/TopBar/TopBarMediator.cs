/*
 * Keeps the top bar view in step with player, wallet, gameplay and server events from the shared
 * dispatcher. OnRegister subscribes seven handlers and OnRemove unsubscribes the same pairs. The
 * element list from UpdatePlayerDetail is stored so that ShowPlayerDetails can bring those
 * elements back after HidePlayerDetails slid them away. XP, level, balance and profile image
 * events each write directly into controls on the view.
 */
using TMPro;
using strange.extensions.mediation.impl;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Wallet;

namespace Assets.Scripts.Project.View.TopBar
{
    public class TopBarMediator : EventMediator
    {
		/// <summary>
		/// Last element set received through UpdatePlayerDetail, reused by OnShow;
		/// HidePlayerDetails leaves it unchanged.
		/// </summary>
		private TopBarElements[] _lastState;   

        [Inject]
        public TopBarView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        public TopBarMediator()
        {
        }

        public override void OnRegister()
        {
            dispatcher.AddListener(PlayerEvent.XpChanged, OnXpChanged);
            dispatcher.AddListener(PlayerEvent.LevelUp, OnLevelUp);
            dispatcher.AddListener(WalletEvent.BalanceUpdated, OnBalanceUpdated);
            dispatcher.AddListener(GamePlayEvent.UpdatePlayerDetail, OnUpdate);
            dispatcher.AddListener(GamePlayEvent.HidePlayerDetails, OnHide);
            dispatcher.AddListener(GamePlayEvent.ShowPlayerDetails, OnShow);
            dispatcher.AddListener(ServerEvent.FacebookImageLoaded, OnFacebookImageLoaded);
        }

		private void OnShow(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload){
			view.Show (_lastState);
		}

		private void OnHide(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload){
			// An empty array makes view.Show slide every element out and bring none back in.
			view.Show (new TopBarElements[]{});
		}


        void OnBalanceUpdated(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // The payload carries only the currency type that changed, and the amount is read
            // fresh from the wallet model.
            Enums.CurrencyType type = (Enums.CurrencyType)payload.data;

            view.SetCurrency(type, walletModel.GetBalance(type));
        }


        void OnXpChanged()
        {
            // RequiredXp is stored on the view so the view holds the player model's current
            // requirement.
            view.RequiredXp = playerModel.GetRequiredXp();
            view.XpBar.value = 7+ 19 * (playerModel.Player.Xp / view.RequiredXp);
            view.LevelLabel.text = playerModel.Player.Level.ToString();

            view.XpBar.value = playerModel.GetCurrentXpPercentage();
        }
        void OnLevelUp()
        {
            view.LevelLabel.text = playerModel.Player.Level.ToString();
        }


		void OnUpdate(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload){
			_lastState = (TopBarElements[])payload.data;
			view.Show (_lastState);
		}


		private void OnFacebookImageLoaded(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
		{
			var texture = (UnityEngine.Texture2D)payload.data;

            // A null texture clears the sprite and hides the image, so no earlier picture stays
            // visible.
            if(texture == null)
            {
                view.ProfileImage.sprite = null;
                view.ProfileImage.gameObject.SetActive(false);
                return;

            }

            view.ProfileImage.gameObject.SetActive(true);
			// The sprite spans the whole texture, and Vector2 zero puts its pivot at the
			// bottom-left corner.
			var sprite = UnityEngine.Sprite.Create(
				texture,
				new UnityEngine.Rect(0f, 0f, texture.width, texture.height),
				new UnityEngine.Vector2());

			view.ProfileImage.sprite = sprite;
		}

        /// <summary>
        /// Removes exactly the listeners added in OnRegister, so the mediator no longer reacts to
        /// any of those events.
        /// </summary>
        public override void OnRemove()
        {
            dispatcher.RemoveListener(PlayerEvent.XpChanged, OnXpChanged);
            dispatcher.RemoveListener(PlayerEvent.LevelUp, OnLevelUp);
            dispatcher.RemoveListener(WalletEvent.BalanceUpdated, OnBalanceUpdated);
            dispatcher.RemoveListener(GamePlayEvent.UpdatePlayerDetail, OnUpdate);
            dispatcher.RemoveListener (GamePlayEvent.HidePlayerDetails, OnHide);
			dispatcher.RemoveListener (GamePlayEvent.ShowPlayerDetails, OnShow);
            dispatcher.RemoveListener(ServerEvent.FacebookImageLoaded, OnFacebookImageLoaded);

        }


    }
}
