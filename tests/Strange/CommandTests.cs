// Tests of the StrangeIoC stand-in's command binder: sequences wait for retained commands, and a
// Once binding runs once.
using System;
using System.Collections.Generic;
using System.IO;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests.Strange
{
    public class CommandTests
    {
        /// <summary>
        /// The log is static because the binder creates the commands itself, so they have no
        /// instance to report to; StartContext clears it for each test.
        /// </summary>
        private static readonly List<string> log = new List<string>();

        private class RetainingCommand : EventCommand
        {
            /// <summary>
            /// This keeps the instance that retained, so the test can release it by hand.
            /// </summary>
            public static RetainingCommand last;

            public override void Execute()
            {
                log.Add("first");
                last = this;
                // Retain holds the sequence; NextCommand does not run until Release is called on
                // this instance.
                Retain();
            }
        }

        private class NextCommand : EventCommand
        {
            public override void Execute()
            {
                log.Add("next");
            }
        }

        private class TestContext : MVCSContext
        {
            public TestContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                // InSequence runs the commands in bind order, and each waits for the one before it
                // to finish.
                commandBinder.Bind("sequence").InSequence().To<RetainingCommand>().To<NextCommand>();
                // With Once, the binding is removed after its first dispatch, so the second "once"
                // dispatch runs nothing.
                commandBinder.Bind("once").To<NextCommand>().Once();
            }
        }

        private static TestContext StartContext()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "strange-tests-" + Guid.NewGuid().ToString("N")));
            log.Clear();
            return new TestContext(new GameObject("Context").AddComponent<ContextView>());
        }

        [Fact]
        public void SequenceWaitsWhileACommandIsRetained()
        {
            TestContext context = StartContext();

            context.dispatcher.Dispatch("sequence");
            // Dispatch returns while the sequence is still parked on the retained command, so only
            // "first" has been logged.
            Assert.Equal(new[] { "first" }, log);

            RetainingCommand.last.Release();
            // Release resumes the sequence synchronously: "next" is in the log by the time Release
            // returns.
            Assert.Equal(new[] { "first", "next" }, log);
        }

        [Fact]
        public void OnceBindingRunsOnce()
        {
            TestContext context = StartContext();

            context.dispatcher.Dispatch("once");
            context.dispatcher.Dispatch("once");

            Assert.Equal(new[] { "next" }, log);
        }
    }
}
