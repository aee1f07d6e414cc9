using System;

namespace GestioneRistorante.Models
{
    /// <summary>
    /// Process-wide licence flag; any code can set it and nothing here persists it.
    /// </summary>
    public static class StatoLicenza
    {
        public static bool Valida { get; set; }

        /// <summary>
        /// Sets Valida from the licence date in SQLData by the rule the management program applies
        /// to the same date: refused when the date is missing, unreadable or more than 30 days old.
        /// </summary>
        public static void Verifica()
        {
            Valida = DateTime.TryParse(new Licenza().SetDataLicenza, out DateTime data) && (DateTime.Now - data).TotalDays <= 30;
        }
    }
}
