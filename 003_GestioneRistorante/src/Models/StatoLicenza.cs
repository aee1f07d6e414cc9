namespace GestioneRistorante.Models
{
    /// <summary>
    /// Process-wide licence flag; any code can set it and nothing here persists it.
    /// </summary>
    public static class StatoLicenza
    {
        public static bool Valida { get; set; }
    }
}
