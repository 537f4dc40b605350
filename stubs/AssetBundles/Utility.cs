// Stand-in for the AssetBundleManager's AssetBundles.Utility: gives the URL of a bundle by name,
// "bundle://<name>", which UnityWebRequest loads as a blank placeholder AssetBundle.
namespace AssetBundles
{
    public static class Utility
    {
        public static string GetAssetBundlePath(string assetBundleName)
        {
            return "bundle://" + assetBundleName;
        }
    }
}
