// Test of the stand-in engine's coroutine waits: WaitForSeconds follows scaled simulated time
// (so it stands still while Time.timeScale is 0), WaitForSecondsRealtime follows unscaled time.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests.EngineTests
{
    public class CoroutineTimeTests
    {
        private class Waiter : MonoBehaviour
        {
            public bool scaledDone;
            public bool realtimeDone;

            public IEnumerator WaitScaled(float seconds)
            {
                yield return new WaitForSeconds(seconds);
                scaledDone = true;
            }

            public IEnumerator WaitRealtime(float seconds)
            {
                yield return new WaitForSecondsRealtime(seconds);
                realtimeDone = true;
            }
        }

        /// <summary>
        /// Rounds to whole frames, so the simulated time is the nearest multiple of
        /// Engine.FrameTime to the seconds asked for.
        /// </summary>
        private static void StepFor(float seconds)
        {
            Engine.Run((int)Math.Round(seconds / Engine.FrameTime));
        }

        [Fact]
        public void WaitForSecondsResumesAfterScaledTimeAndRealtimeWaitIgnoresTimeScale()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N")));
            Waiter waiter = new GameObject("Waiter").AddComponent<Waiter>();

            waiter.StartCoroutine(waiter.WaitScaled(1f));
            // After 0.9 s the 1 s wait is still running. Another 0.2 s (about 1.1 s in all) passes
            // it, and the margins absorb the frame rounding.
            StepFor(0.9f);
            Assert.False(waiter.scaledDone);
            StepFor(0.2f);
            Assert.True(waiter.scaledDone);

            // Clears the flag, so the next check sees only the second scaled wait.
            waiter.scaledDone = false;
            // A time scale of 0 freezes scaled time, so the 0.5 s scaled wait can't end. The 2 s
            // of frames is far past the 0.5 s realtime wait.
            Time.timeScale = 0f;
            waiter.StartCoroutine(waiter.WaitScaled(0.5f));
            waiter.StartCoroutine(waiter.WaitRealtime(0.5f));
            StepFor(2f);
            Assert.False(waiter.scaledDone);
            Assert.True(waiter.realtimeDone);
        }
    }
}
