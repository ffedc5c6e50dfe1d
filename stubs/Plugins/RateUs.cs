// Stand-in for the AppAdvisory VSRATE rate-us plug-in: no prompt is drawn; the request is printed and counted.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static int AskedCount;

        public static void ShowRateUsMessage()
        {
            AskedCount++;
            Debug.Log("[rate-us stand-in] rate-us prompt asked for");
        }
    }
}
