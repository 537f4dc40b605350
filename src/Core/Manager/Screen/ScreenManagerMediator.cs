/*
 * Loads screens and panels from Resources in response to dispatcher events and places them under
 * the view's containers. A screen change first instantiates the new screen. It then destroys the
 * outgoing screen and every open panel, and records the names in the screen model. A "Back"
 * request is redirected to the model's Previous name. Opened panels are kept in a list so the next
 * screen change can destroy them. Listeners added in OnRegister are removed again in OnRemove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.NetConnection;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Screen
{
    public class ScreenManagerMediator : EventMediator
    {
        /// <summary>
        /// Holds the outgoing screen only between instantiating the new one and Clean, which
        /// destroys it.
        /// </summary>
        private GameObject _previousScreen;
        /// <summary>
        /// Seeded in OnRegister from the container's first child, so a screen already placed in the
        /// scene is destroyed on the first change.
        /// </summary>
        private GameObject _currentScreen;
        /// <summary>
        /// Every panel opened since the last screen change; Clean destroys and clears them.
        /// </summary>
        private List<GameObject> _panels;
        private bool _paused;

        [Inject] public ScreenManager view { get; set; }

        [Inject] public IScreenModel screenModel { get; set; }

        [Inject] public IBackendService backendService { get; set; }

        [Inject] public INetConnectionService netConnectionService { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(ScreenEvent.ChangeScreen, OnChangeScreen);
            dispatcher.AddListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.AddListener(ScreenEvent.ShowLoader, OnShowLoader);
            dispatcher.AddListener(ScreenEvent.HideLoader, OnHideLoader);

            // Only the first child is taken. With an empty container _currentScreen stays null,
            // and the first change has no screen to destroy.
            if (view.ScreenContainer.childCount > 0)
            {
                _currentScreen = view.ScreenContainer.GetChild(0).gameObject;
            }

            _panels = new List<GameObject>();
        }

        private void OnOpenPanel(IEvent payload)
        {
            if (payload == null)
            {
                return;
            }

            // Null data is logged and no panel is opened.
            var vo = (IPanelVo) payload.data;
            if (vo == null)
            {
                Debug.LogError("You have to send IPanelVo!!");
                return;
            }

            CreateNewPanel(vo);
        }

        private void CreateNewPanel(IPanelVo vo)
        {
            StartCoroutine(IsPanelLoaded(vo));
        }

        private IEnumerator IsPanelLoaded(IPanelVo vo)
        {
            // vo.Name is a path relative to a Resources folder; the coroutine resumes once the
            // asynchronous load completes.
            var request = Resources.LoadAsync(vo.Name, typeof(GameObject));
            yield return request;

            if (request.asset == null)
            {
                Debug.LogError("Panel not found!! " + vo.Name);
                yield break;
            }

            var newPanel = Instantiate(request.asset as GameObject);
            // The prefab must carry an IPanelView component, and the vo is handed to it before the
            // panel is parented.
            newPanel.GetComponent<IPanelView>().vo = vo;
            // Passing false keeps the prefab's local placement rather than preserving its world
            // position; scale is then forced to one.
            newPanel.transform.SetParent(view.PanelContainer, false);
            newPanel.transform.localScale = Vector3.one;
            _panels.Add(newPanel);
        }

        private void OnShowLoader(IEvent payload)
        {
            view.ShowLoader();
        }

        private void OnHideLoader(IEvent payload)
        {
            view.HideLoader();
        }

        private void OnChangeScreen(IEvent payload)
        {
            // The connection check runs on every request, including null, duplicate and "Back"
            // requests.
            netConnectionService.Check();

            if (payload == null)
            {
                Debug.LogWarning("No name sent for screen.");
                return;
            }

            var screen = (string) payload.data;

            // Current is written only after a load completes, so a repeat request made while that
            // screen is still loading is not caught here.
            if (screenModel.Current == screen)
            {
                Debug.LogWarning("Already opened screen:" + screen);
                return;
            }

            // "Back" re-dispatches ChangeScreen with the model's Previous name, so this handler
            // runs again and the duplicate check applies to the target.
            if (screen == "Back")
            {
                screen = screenModel.Previous;
                dispatcher.Dispatch(ScreenEvent.ChangeScreen, screen);
                return;
            }

            StartCoroutine(IsScreenLoaded(screen));
        }

        private IEnumerator IsScreenLoaded(string name)
        {
            var request = Resources.LoadAsync(name, typeof(GameObject));
            yield return request;

            if (request.asset == null)
            {
                Debug.LogWarning("No screen found: " + name);
                yield break;
            }

            var newScreen = Instantiate(request.asset as GameObject);
            newScreen.transform.SetParent(view.ScreenContainer, false);
            newScreen.transform.localScale = Vector3.one;

            // The swap must precede Clean, so Clean destroys the outgoing screen and not the new
            // one.
            _previousScreen = _currentScreen;
            _currentScreen = newScreen;

            // Example: going from "GameScreen" to "SettingsScreen" and then to "CoinShopScreen"
            // leaves Previous as "GameScreen", because "SettingsScreen" is ignored, so "Back"
            // returns there.
            if (!screenModel.IgnoreHistory.Contains(screenModel.Current))
            {
                screenModel.Previous = screenModel.Current;
            }

            // Clean also hides the loader and destroys every panel, including those opened over
            // the outgoing screen.
            Clean();
            // Set only after a successful load; a missing asset leaves the model and the screens
            // unchanged.
            screenModel.Current = name;
        }

        private void Clean()
        {
            view.HideLoader();
            foreach (var panel in _panels)
            {
                Destroy(panel);
            }

            _panels.Clear();

            if (_previousScreen != null)
            {
                Destroy(_previousScreen);
            }
        }

        [UsedImplicitly]
        private void OnApplicationQuit()
        {
            if (backendService != null)
            {
                backendService.Logout();
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(ScreenEvent.ChangeScreen, OnChangeScreen);
            dispatcher.RemoveListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.RemoveListener(ScreenEvent.ShowLoader, OnShowLoader);
            dispatcher.RemoveListener(ScreenEvent.HideLoader, OnHideLoader);
        }
    }
}
