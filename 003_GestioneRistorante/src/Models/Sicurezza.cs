/*
 * Encrypts and decrypts strings with AES-CBC under a key derived by PBKDF2 from this machine's
 * hardware fingerprint. Text encrypted here therefore decrypts only where HardwareId.GetPCID
 * yields the same value. Encrypt draws a fresh 16-byte salt and stores it in front of the
 * ciphertext, all in Base64. Decrypt splits that salt off, derives the same key and IV from it,
 * and returns null instead of throwing on malformed or undecryptable input.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace GestioneRistorante.Models
{
    public static class Sicurezza
    {
        // Chiave master derivata dall'identificativo hardware del PC
        private static readonly string MasterPassword = HardwareId.GetPCID();
        private static readonly int Iterations = 1000;
        private static readonly int KeySize = 32; // 256 bit

        /// <summary>
        /// Key and IV come from one PBKDF2 stream: the first 32 bytes are the key and the next 16
        /// are the IV. Both change with the salt, and a given salt always yields the same pair.
        /// </summary>
        private static void DeriveKeyAndIv(string password, byte[] salt, out byte[] key, out byte[] iv)
        {
            using (var rfc2898 = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                key = rfc2898.GetBytes(KeySize);
                iv = rfc2898.GetBytes(16);
            }
        }

        public static string Encrypt(string plainText)
        {
            // A new random salt on each call makes two encryptions of the same text differ.
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);

            byte[] key, iv;
            DeriveKeyAndIv(MasterPassword, salt, out key, out iv);

            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] inputBytes = Encoding.UTF8.GetBytes(plainText);
                    byte[] encrypted = encryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);

                    // Salt + dati cifrati
                    byte[] combined = new byte[salt.Length + encrypted.Length];
                    Buffer.BlockCopy(salt, 0, combined, 0, salt.Length);
                    Buffer.BlockCopy(encrypted, 0, combined, salt.Length , encrypted.Length);

                    return Convert.ToBase64String(combined);
                }
            }
        }

        public static string Decrypt(string cipherTextBase64)
        {
            if (string.IsNullOrWhiteSpace(cipherTextBase64))
                return null;

            cipherTextBase64 = cipherTextBase64.Trim();

            // Valid Base64 text has a length that is a multiple of 4 and uses only these
            // characters, so any other input is rejected before decoding.
            if (cipherTextBase64.Length % 4 != 0)
                return null;

            if (!Regex.IsMatch(cipherTextBase64, @"^[A-Za-z0-9\+/=]*$"))
                return null;

            try
            {
                // Input that decodes to fewer than 16 bytes makes the salt copy throw. An
                // exception from decryption, such as a padding error, also lands in the catch, and
                // both cases return null.
                byte[] combined = Convert.FromBase64String(cipherTextBase64);

                byte[] salt = new byte[16];
                Buffer.BlockCopy(combined, 0, salt, 0, 16);

                byte[] encrypted = new byte[combined.Length - 16];
                Buffer.BlockCopy(combined, 16, encrypted, 0, encrypted.Length);

                byte[] key, iv2;
                DeriveKeyAndIv(MasterPassword, salt, out key, out iv2);

                using (Aes aes = Aes.Create())
                {
                    aes.Key = key;
                    aes.IV = iv2;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;

                    using (var decryptor = aes.CreateDecryptor())
                    {
                        byte[] plain = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch
            {
                return null;
            }
        }
    }














}
