// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service.
using System.Collections.Generic;
using AdStandIns;

namespace UnityEngine.Advertisements
{
    public class MetaData(string category)
    {
        public string category = category;
        internal Dictionary<string, object> values = new();

        public void Set(string key, object value)
        {
            values[key] = value;
        }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            AdFill.Log("UnityAds", "initialize " + gameId);
            initialized = true;
        }

        public static bool IsReady()
        {
            // Ready only after Initialize and while AdFill.UnityAds is set; no ad is loaded.
            return initialized && AdFill.UnityAds;
        }

        public static void Show()
        {
            AdFill.Log("UnityAds", "show video");
        }

        public static void SetMetaData(MetaData metaData)
        {
            AdFill.Log("UnityAds", "metadata " + metaData.category + " " + string.Join(" ", metaData.values));
        }
    }
}
