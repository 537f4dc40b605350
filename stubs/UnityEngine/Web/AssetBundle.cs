// Stand-in for UnityEngine.AssetBundle and UnityEngine.Caching: a bundle is a blank placeholder
// named by its path (art is not carried here), holding no assets; Unload destroys the bundle
// object. The cache is always ready.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal AssetBundle(string bundleName)
        {
            name = bundleName;
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            isDestroyed = true;
        }
    }

    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }
    }
}
