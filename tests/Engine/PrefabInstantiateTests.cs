// Test of the stand-in engine's prefabs: a prefab loaded from Resources and instantiated twice
// gives two separate copies whose inner references (fields, lists, upward references) point into
// their own copy.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.EngineTests
{
    /// <summary>
    /// The prefab's hierarchy must match the assertions below. Label is the Panel/Label transform,
    /// Part is the PrefabPart on Panel, and Parts holds Part and then the Label's PrefabPart.
    /// </summary>
    public class PrefabHolder : MonoBehaviour
    {
        public Transform Label;
        public PrefabPart Part;
        public List<PrefabPart> Parts;
    }

    /// <summary>
    /// Owner points up from a child to the PrefabHolder on the root.
    /// </summary>
    public class PrefabPart : MonoBehaviour
    {
        public PrefabHolder Owner;
    }

    public class PrefabInstantiateTests
    {
        [Fact]
        public void InstantiatedCopiesReferToThemselves()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N")));
            GameObject prefab = Resources.Load<GameObject>("EngineTests/Holder");

            PrefabHolder first = Object.Instantiate(prefab).GetComponent<PrefabHolder>();
            PrefabHolder second = Object.Instantiate(prefab).GetComponent<PrefabHolder>();

            Assert.NotSame(first, second);
            foreach (PrefabHolder holder in new[] { first, second })
            {
                // Find searches this copy's own hierarchy. Assert.Same therefore proves each
                // field, list entry and Owner points at this copy's objects, not at the prefab's
                // or the other copy's.
                Transform panel = holder.transform.Find("Panel");
                Transform label = holder.transform.Find("Panel/Label");
                Assert.Same(label, holder.Label);
                Assert.Same(panel.GetComponent<PrefabPart>(), holder.Part);
                Assert.Equal(new[] { holder.Part, label.GetComponent<PrefabPart>() }, holder.Parts);
                Assert.Same(holder, holder.Part.Owner);
                // Parts[1] is reached only through the list, so this checks the references held
                // inside list elements too.
                Assert.Same(holder, holder.Parts[1].Owner);
            }
            // Each copy needs its own list object, not just lists with equal contents.
            Assert.NotSame(first.Parts, second.Parts);
        }
    }
}
