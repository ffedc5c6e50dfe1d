/*
 * Holds one achievement's Google Play and Game Center ids and an earned flag.
 */
namespace GameServices
{
    public class Achievement
    {
        public string GooglePlayServiceId;

        public string GameCenterId;

        public bool Earned;
    }
}
