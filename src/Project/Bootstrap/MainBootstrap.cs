/*
 * Caps the frame rate at 60 and creates the MainContext in Awake, before any scene object runs
 * Start.
 */
using JetBrains.Annotations;
using Assets.Scripts.Project.Config;
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Bootstrap
{
    public class MainBootstrap : ContextView
    {
        [UsedImplicitly]
        private void Awake()
        {
            Application.targetFrameRate = 60;
            context = new MainContext(this);
        }
    }
}
