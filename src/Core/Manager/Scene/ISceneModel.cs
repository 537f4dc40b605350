/*
 * Layered scene contract: each method targets a SceneLayer (Background 0, Middle 1, Foreground 2),
 * and one LoadScene overload adds a reload flag; both overloads return bool.
 */
namespace Assets.Scripts.Core.Manager.Scene
{
    public enum SceneLayer
    {
        Background,
        Middle,
        Foreground
    }

    public interface ISceneModel {
        bool LoadScene(string name, SceneLayer layer, bool reload);
        bool LoadScene(string name, SceneLayer layer);
        void ReloadLayer(SceneLayer layer);
        void Clear(SceneLayer layer);
        void ClearLayers(SceneLayer[] layers);
    }
}
