// Stand-in for UnityEngine.UI's LayoutGroup and VerticalLayoutGroup: components the game only
// switches off and on to refresh a list; no layout is computed, as nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }
}
