/*
 * Exposes the decrypted text of Database.SQLData through the SetDataLicenza getter. It returns an
 * empty string when that setting is empty or decryption throws, and otherwise whatever
 * Sicurezza.Decrypt returns, which is null for unreadable input.
 */
using GestioneRistorante.Models;

namespace GestioneRistorante.Models
{
    class Licenza
    {
        public string SetDataLicenza
        {
            get
            {
                string datiSQL = GestioneRistorante.Data.Database.SQLData;

                if (string.IsNullOrEmpty(datiSQL))
                    return "";

                try
                {
                    return Sicurezza.Decrypt(datiSQL);
                }
                catch
                {
                    return "";
                }
            }
        }
    }
}
