/*
 * Holds one public constant, Version, set to "1.0".
 */
namespace dorbenor.skladnikiplac.UI.Utils
{
    public static class Tools
    {
        public const string Version = "1.0";

    }

}
