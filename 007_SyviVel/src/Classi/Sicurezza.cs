using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

#if LORMEVAN
namespace LormeVan.Classi
#else
namespace SyviVel.Classi
#endif
{



    public static class Sicurezza
    {
        // Usa un PBKDF2 derivato da una "chiave master" + salt per generare key & iv.
        // La MasterPassword è calcolata localmente (non in chiaro nel codice) partendo dall'identificativo hardware.
        private static readonly string MasterPassword = HardwareId.GetPCID();

        // Iterazioni PBKDF2
        private static readonly int Iterations = 1000;

        // Lunghezza chiave (32 = AES-256)
        private static readonly int KeySize = 32;

        // Derivazione chiave/iv
        private static void DeriveKeyAndIv(string password, byte[] salt, out byte[] key, out byte[] iv)
        {
            using (var derive = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                key = derive.GetBytes(KeySize); // 32 bytes for AES-256
                // Key and IV both come from one derivation stream, so the same salt always gives
                // the same key and IV.
                iv = derive.GetBytes(16); // 16 bytes IV
            }
        }

        // Encrypt: genera salt casuale (16 byte), deriva key+iv, AES-CBC-PKCS7, e restituisce Base64(salt + cipher)
        public static string Encrypt(string plainText)
        {
            // A fresh salt per call gives a different ciphertext each time for equal text.
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            byte[] key, iv;
            DeriveKeyAndIv(MasterPassword, salt, out key, out iv);

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                    byte[] cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);

                    // prepend salt
                    byte[] saltedCipher = new byte[salt.Length + cipherBytes.Length];
                    Buffer.BlockCopy(salt, 0, saltedCipher, 0, salt.Length);
                    Buffer.BlockCopy(cipherBytes, 0, saltedCipher, salt.Length, cipherBytes.Length);

                    // The output is 16 salt bytes followed by a ciphertext that is a multiple of
                    // 16. Even an empty string pads to 16 bytes.
                    return Convert.ToBase64String(saltedCipher);
                }
            }
        }

        // Decrypt: prende Base64 contenente prima salt + cipher e restituisce il testo (oppure null se fallisce)
        public static string Decrypt(string cipherTextBase64)
        {
            if (string.IsNullOrWhiteSpace(cipherTextBase64))
                return null;

            // Pulisci spazi/newline
            cipherTextBase64 = cipherTextBase64.Trim();

            // Controlla lunghezza multipla di 4 (richiesto da Base64)
            if (cipherTextBase64.Length % 4 != 0)
                return null;

            // Controlla che contenga solo caratteri validi Base64
            if (!Regex.IsMatch(cipherTextBase64, @"^[A-Za-z0-9\+/=]*$"))
                return null;

            try
            {
                // Input shorter than 16 bytes, a wrong key or bad padding all throw here. The
                // catch turns each of these into null.
                byte[] combined = Convert.FromBase64String(cipherTextBase64);

                byte[] salt = new byte[16];
                Buffer.BlockCopy(combined, 0, salt, 0, salt.Length);

                byte[] cipher = new byte[combined.Length - salt.Length];
                Buffer.BlockCopy(combined, salt.Length, cipher, 0, cipher.Length);

                byte[] key, iv;
                DeriveKeyAndIv(MasterPassword, salt, out key, out iv);

                using (var aes = Aes.Create())
                {
                    aes.Key = key;
                    aes.IV = iv;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;

                    using (var decryptor = aes.CreateDecryptor())
                    {
                        byte[] plainBytes = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                        return Encoding.UTF8.GetString(plainBytes);
                    }
                }
            }
            catch
            {
                // Qualsiasi errore → restituisce null
                return null;
            }
        }
    }

    /// <summary>
    /// The cipher of the ADE PIN and passwords in table Azienda: Sicurezza's, except that a NULL,
    /// empty or unreadable value decrypts to "" (the callers trim the result).
    /// </summary>
    public static class SicurezzaPaasword
    {
        public static string Encrypt(string plainText) => Sicurezza.Encrypt(plainText);
        public static string Decrypt(string cipherText) => Sicurezza.Decrypt(cipherText) ?? "";
    }
}
