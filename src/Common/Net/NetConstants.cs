/*
 * Holds one shared read-only string, a store link in the market URI scheme.
 */
namespace Game.Common.Net
{
    public class NetConstants
    {
        public static readonly string AppUpdateURL = "market://details?id=XXXXXX";
    }
}
