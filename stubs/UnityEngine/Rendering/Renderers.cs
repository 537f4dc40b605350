// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer, TrailRenderer, MeshFilter
// and Gradient: renderers hold their materials (reading `materials` gives this renderer its own
// copies, as in Unity) and are visible while enabled, active and inside an enabled camera's view;
// filters and skinned renderers hold their mesh; a trail holds its settings.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] sharedMaterialsValue = new Material[0];
        // The instance id of the renderer that made its own copies (a copy made by Instantiate has not).
        private int instancedById;

        public bool enabled { get; set; } = true;

        public bool isVisible
        {
            get
            {
                if (!enabled || isDestroyed || gameObject == null || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Vector3 position = transform.position;
                foreach (Camera camera in Camera.allCameras)
                {
                    if (camera.Sees(position))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public Material sharedMaterial
        {
            get { return sharedMaterialsValue.Length > 0 ? sharedMaterialsValue[0] : null; }
            set
            {
                Material[] list = (Material[])sharedMaterialsValue.Clone();
                if (list.Length == 0)
                {
                    list = new Material[1];
                }
                list[0] = value;
                SetShared(list);
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])sharedMaterialsValue.Clone(); }
            set { SetShared(value == null ? new Material[0] : (Material[])value.Clone()); }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        private void SetShared(Material[] list)
        {
            sharedMaterialsValue = list;
            instancedById = 0;
        }

        private void Instance()
        {
            if (instancedById == GetInstanceID())
            {
                return;
            }
            Material[] copies = new Material[sharedMaterialsValue.Length];
            for (int i = 0; i < copies.Length; i++)
            {
                Material source = sharedMaterialsValue[i];
                if (source != null)
                {
                    copies[i] = new Material(source) { name = source.name + " (Instance)" };
                }
            }
            sharedMaterialsValue = copies;
            instancedById = GetInstanceID();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient { get; set; } = new Gradient();

        public float widthMultiplier { get; set; } = 1f;

        // Seconds a trail point lives.
        public float time { get; set; } = 5f;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Gradient
    {
    }
}
