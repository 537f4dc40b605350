/*
 * Relays the view's PlaySoundEffect event to the context dispatcher as AudioEvent.Play, carrying
 * the view's ClipName. OnRegister adds the listener and OnRemove takes it off the view's
 * dispatcher again.
 */
using Assets.Scripts.Project.Events;
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Core.Manager.Audio;

namespace Assets.Scripts.Project.Behaviour
{
    public class FireBehaviourMediator : EventMediator
    {
        [Inject]
        public FireBehaviour view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(FireBehaviourEvent.PlaySoundEffect, OnPlaySoundEffect);
        }

        private void OnPlaySoundEffect()
        {
            // ClipName is read when the event arrives, so a clip changed after registration is the
            // one played.
            dispatcher.Dispatch(AudioEvent.Play, view.ClipName);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(FireBehaviourEvent.PlaySoundEffect, OnPlaySoundEffect);
        }
    }
}
