/*
 * Holds the LiveTune version string in a static, writable field.
 */
namespace Unity.LiveTune
{
    public static class LiveTuneMeta
    {
        public static string version = "1.0";
    }
}
