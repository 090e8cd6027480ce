// Stand-in for the maker's Lorvator.Utility library. QHostOnSystem stands in for the device check:
// a Host receiver counts as attached only when the environment variable QHOST_ON_SYSTEM is 1.
using System;
using System.Globalization;

namespace Lorvator.Utility
{
    public static class Helpers
    {
        public static DateTime ParseDateTime(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        public static bool QHostOnSystem()
        {
            return Environment.GetEnvironmentVariable("QHOST_ON_SYSTEM") == "1";
        }
    }
}
