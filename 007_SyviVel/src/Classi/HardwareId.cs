using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

#if LORMEVAN
namespace LormeVan.Classi
#else
namespace SyviVel.Classi
#endif
{
    public static class HardwareId

    {
        /// <summary>
        /// Each WMI value that is missing or fails adds an empty part, so the ID is always produced
        /// but may change if hardware reports differently.
        /// </summary>
        public static string GetPCID()
        {
            string cpu = GetWmi("Win32_Processor", "ProcessorId");
            string disk = GetWmi("Win32_DiskDrive", "SerialNumber");
            string os = GetWmi("Win32_OperatingSystem", "SerialNumber");

            string combo = cpu + "|" + disk + "|" + os;

            return Sha256(combo); // <-- Hash pseudonimizzato, non riconducibile all'hardware originale
        }

        private static string GetWmi(string cls, string prop)
        {
            try
            {
                using (var s = new ManagementObjectSearcher($"SELECT {prop} FROM {cls}"))
                {
                    foreach (ManagementObject mo in s.Get())
                    {
                        // Only the first instance is used, for example the first disk listed.
                        return mo[prop]?.ToString()?.Trim() ?? "";
                    }
                }
            }
            catch
            {
                // Non esporre eccezioni di sistema, restituisce stringa vuota
            }

            return "";
        }

        private static string Sha256(string input)
        {
            using (var sha = SHA256.Create())
            {
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(input));
                // Base64 of a 32-byte hash is always 44 characters.
                return Convert.ToBase64String(bytes);
            }
        }
    }
}
