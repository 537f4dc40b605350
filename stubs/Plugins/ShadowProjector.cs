// Stand-in for the asset-store ShadowProjector component (global namespace): a projected blob
// shadow; here it only holds its size and opacity (nothing is drawn).
using UnityEngine;

public class ShadowProjector : MonoBehaviour
{
    public float ShadowSize = 1f;

    public float ShadowOpacity = 1f;
}
