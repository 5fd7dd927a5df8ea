using System.Security.Cryptography;

namespace ManagedLib.CashReg
{
    // AES-ICM (counter mode) of the RKSV turnover counter
    internal static class RKAesIcm
    {
        public static byte[] GenerateKey()
        {
            using (Aes aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.GenerateKey();
                return aes.Key;
            }
        }
    }
}
