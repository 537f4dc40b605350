/*
 * On Start, looks up the TextMeshPro font material's shader by name with Shader.Find and assigns
 * the result. The existing shader is kept when the lookup returns nothing.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Core.Tools
{
    [RequireComponent(typeof(TextMeshPro))]
    public class ShaderFix : MonoBehaviour
    {
        [UsedImplicitly]
        private void Start()
        {
            // fontSharedMaterial is shared, so the reassigned shader affects every text that uses
            // this material.
            var material = GetComponent<TextMeshPro>().fontSharedMaterial;
            var shaderName = material.shader.name;

            var shader = Shader.Find(shaderName);
            if (shader != null)
            {
                material.shader = shader;
            }
        }
    }
}
