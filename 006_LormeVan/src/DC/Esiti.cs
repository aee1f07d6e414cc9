/*
 * Result types for a document submission. Esito holds the outcome flag, the idtrx and progressivo
 * values, and a list of Errore code/description pairs.
 */
using System.Collections.Generic;

namespace Esiti
{
        public class Esito
        {
            public bool esito { get; set; }
            public string idtrx { get; set; }
            public string progressivo { get; set; }
            public List<Errore> errori { get; set; }
        }

        public class Errore
        {
            public string codice { get; set; }
            public string descrizione { get; set; }
        }
}
