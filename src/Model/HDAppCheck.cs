using System;
using System.IO;
using System.Security.Cryptography;

namespace Model
{
    /// <summary>
    /// The app's integrity code: a hash of the game's own binary, sent with the sign and the
    /// reports so the server can tell a modified build. Empty until Init.
    /// </summary>
    public static class HDAppCheck
    {
        private static string sCode = string.Empty;

        public static void Init()
        {
            try
            {
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] hash = sha.ComputeHash(File.ReadAllBytes(typeof(HDAppCheck).Assembly.Location));
                    sCode = BitConverter.ToString(hash, 0, 8).Replace("-", string.Empty);
                }
            }
            catch (IOException)
            {
                sCode = string.Empty;
            }
        }

        public static string GetCode()
        {
            return sCode;
        }
    }
}
