// Stand-in for the Android native plugin behind HDNative: the country from the system culture and a push token generated for this run.
using System;
using System.Globalization;

namespace Device
{
    public static class NativeDevice
    {
        static readonly string sPushToken = Guid.NewGuid().ToString("N");

        public static string Logger = string.Empty;

        public static void GetCountry(Action<string> callback)
        {
            string country;
            try
            {
                country = new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
            }
            catch (ArgumentException)
            {
                country = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            callback(country);
        }

        public static void GetPushToken(Action<string> callback)
        {
            callback(sPushToken);
        }
    }
}
