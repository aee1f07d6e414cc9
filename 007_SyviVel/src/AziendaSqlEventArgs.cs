using System;

namespace SyviVel
{
    /// <summary>
    /// L'azienda scelta in GestioneAziendeSqlForm: id e nome in Logo.mdb e la connessione applicata.
    /// </summary>
    public sealed class AziendaSqlEventArgs : EventArgs
    {
        public AziendaSqlEventArgs(int idAzienda, string nomeAzienda, string connessione)
        {
            IdAzienda = idAzienda;
            NomeAzienda = nomeAzienda;
            Connessione = connessione;
        }

        public int IdAzienda { get; }
        public string NomeAzienda { get; }
        public string Connessione { get; }
    }
}
