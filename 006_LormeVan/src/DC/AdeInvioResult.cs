namespace LormeVan.DC
{
    /// <summary>
    /// Outcome of one send: the portal's progressive number, transaction id and saved PDF name.
    /// </summary>
    public class AdeInvioResult
    {
        public bool Successo { get; set; }
        public string Esito { get; set; }
        public string Messaggio { get; set; }
        public string ProgDC { get; set; }
        public string IdTrx { get; set; }
        public string NomeFileDC { get; set; }
        public RootObject DocumentoInviato { get; set; }
    }
}
