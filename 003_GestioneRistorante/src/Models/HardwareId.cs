/*
 * Builds a machine fingerprint from three values read through WMI: the processor id, the disk
 * serial number and the operating system serial number. It joins them with '|' and returns the
 * SHA-256 of that text in Base64, which is always 44 characters.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace GestioneRistorante.Models
{
    public static class HardwareId
    {
        public static string GetPCID()
        {
            string cpuId = GetWmi("Win32_Processor", "ProcessorId");
            string diskId = GetWmi("Win32_DiskDrive", "SerialNumber");
            string osUuid = GetWmi("Win32_OperatingSystem", "SerialNumber");

            string raw = cpuId + "|" + diskId + "|" + osUuid;
            return Sha256(raw);
        }

        /// <summary>
        /// Returns the property of the first instance the WMI query yields, trimmed. A missing
        /// instance, a null property or any exception gives an empty string, so a failed query
        /// still produces an id; if all three fail, the hashed text is just '||'.
        /// </summary>
        private static string GetWmi(string cls, string prop)
        {
            try
            {
                using (var mos = new ManagementObjectSearcher($"SELECT {prop} FROM {cls}"))
                    foreach (ManagementObject mo in mos.Get())
                        return mo[prop]?.ToString()?.Trim() ?? "";
            }
            catch { }
            return "";
        }

        private static string Sha256(string input)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(input));
                return Convert.ToBase64String(bytes);
            }
        }
    }
}
