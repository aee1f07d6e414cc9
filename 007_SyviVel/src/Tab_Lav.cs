namespace SyviVel
{
    /// <summary>
    /// A maintenance job of a customer (a row of Tab_Lavorazione) as frmClienti adds it to the
    /// jobs grid.
    /// </summary>
    public class Tab_Lav
    {
        public int IdCliente { get; set; }
        public int IdMansione { get; set; }
        public int IdCadenza { get; set; }
        public int IdMarca { get; set; }
        public string DescrLavora { get; set; }
        public string NoteLavora { get; set; }
        public string IndirizzoLav { get; set; }
        public string LocalitaLav { get; set; }
        public string PRLav { get; set; }
        public string CAPLav { get; set; }
        public string Altro { get; set; }
    }
}
