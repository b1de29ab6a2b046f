// Stand-in for the receipt keys that Unity IAP's obfuscator generates: this build holds none, so
// CrossPlatformValidator can validate no receipt.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
