// Stand-in fill switches (tests set one false for "no fill") and logging shared by the ad stand-ins.
namespace AdStandIns
{
    public static class AdFill
    {
        public static bool AdMob = true, AudienceNetwork = true, Chartboost = true, AppLovin = true, UnityAds = true;

        public static void Log(string network, string what)
        {
            UnityEngine.Debug.Log("[" + network + "] " + what);
        }

        public static bool Load(string network, string kind, bool fill)
        {
            Log(network, "load " + kind);
            if (!fill)
            {
                Log(network, "no fill " + kind);
            }
            return fill;
        }
    }
}
