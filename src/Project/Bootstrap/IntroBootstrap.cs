/*
 * Creates the IntroContext in Awake, before any scene object runs Start.
 */
using JetBrains.Annotations;
using Assets.Scripts.Project.Config;
using strange.extensions.context.impl;

namespace Assets.Scripts.Project.Bootstrap
{
    public class IntroBootstrap : ContextView
    {
        [UsedImplicitly]
        private void Awake()
        {
            context = new IntroContext(this);
        }
    }
}
