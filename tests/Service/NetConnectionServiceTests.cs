// Tests of the connection check that ServerContext's start waits on: StatusChanged comes after
// Init, on a later frame, so a listener added right after Init hears it.
using System;
using System.IO;
using Assets.Scripts.Service.NetConnection;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;

namespace Game.Tests.Service
{
    public class NetConnectionServiceTests
    {
        // Binds the connection service as ServerContext does.
        private class ConnectionContext : MVCSContext
        {
            public ConnectionContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                injectionBinder.Bind<INetConnectionService>().To<NetConnectionService>().ToSingleton().CrossContext();
            }
        }

        [Fact]
        public void StatusChangedFollowsInitOnALaterFrame()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "net-tests-" + Guid.NewGuid().ToString("N")));
            var context = new ConnectionContext(new GameObject("Server").AddComponent<ContextView>());
            var service = context.injectionBinder.GetInstance<INetConnectionService>();

            object heard = null;
            var count = 0;
            service.Init(false);
            // Added after Init, as CheckConnectionCommand does.
            context.dispatcher.AddListener(NetConnectionEvent.StatusChanged, (IEvent e) =>
            {
                heard = e.data;
                count++;
            });

            Engine.Step();
            Engine.Step();

            Assert.Equal(1, count);
            Assert.Equal(true, heard);
            Assert.True(service.Available);

            // A check with the same status sends nothing.
            service.Check();
            Assert.Equal(1, count);
        }
    }
}
