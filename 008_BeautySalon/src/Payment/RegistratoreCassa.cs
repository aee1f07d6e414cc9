/*
 * Turns a sale into the text commands of a cash register driven through a file, and picks the
 * register implementation from the saved settings. Callers fill a RichiestaRegistratoreCassa with
 * its lines, get an IRegistratoreCassa from RegistratoreCassaFactory.Crea and call one of its
 * operations. The XON/XOFF implementation overwrites a single FileXONXOFF.log in the configured
 * folder on each call. The unconfigured one silently skips the commercial document but refuses the
 * drawer and closing commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;

namespace BeautySalon.Payment
{
    public class RigaRegistratoreCassa
    {
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        /// <summary>
        /// Written in cents without a separator after formatting to two decimals, so 12.5 becomes
        /// "1250".
        /// </summary>
        public decimal PrezzoUnitarioIvato { get; set; }
        public int Plu { get; set; }
        /// <summary>
        /// Only a value above zero emits a discount command tied to the line's PLU.
        /// </summary>
        public decimal ScontoRigaLordo { get; set; }
    }

    public class RichiestaRegistratoreCassa
    {
        public List<RigaRegistratoreCassa> Righe { get; private set; }
        /// <summary>
        /// Payment id; the XON/XOFF writer accepts only 1 to 5 and maps each to its own code.
        /// </summary>
        public int Pagamento { get; set; }
        public decimal Resto { get; set; }
        public decimal ScontoLordo { get; set; }
        /// <summary>
        /// Must be above zero whenever ScontoLordo is above zero on the XON/XOFF path.
        /// </summary>
        public int PluSconto { get; set; }

        public RichiestaRegistratoreCassa()
        {
            Righe = new List<RigaRegistratoreCassa>();
        }
    }

    public static class RegistratoreCassaFactory
    {
        /// <summary>
        /// Reads the setting on every call, so a choice saved through ImpostazioniProgramma.Salva
        /// applies to the next register created. Any value other than XON/XOFF, in any letter case,
        /// gets the no-op register.
        /// </summary>
        public static IRegistratoreCassa Crea()
        {
            if (string.Equals(ImpostazioniProgramma.ProduttoreRegistratore, "XON/XOFF", StringComparison.OrdinalIgnoreCase))
                return new RegistratoreXonXoff();
            return new RegistratoreNonConfigurato();
        }
    }

    internal class RegistratoreNonConfigurato : IRegistratoreCassa
    {
        public void EmettiDocumentoCommerciale(RichiestaRegistratoreCassa richiesta)
        {
            // Funzionalità facoltativa: se non è stato scelto un produttore, non si
            // invia alcun comando al registratore e il flusso dell'applicazione prosegue.
        }

        public void ChiusuraSerale()
        {
            throw new InvalidOperationException("Configura il registratore XON/XOFF nelle Impostazioni programma.");
        }

        public void ApriCassetto()
        {
            throw new InvalidOperationException("Configura il registratore XON/XOFF nelle Impostazioni programma.");
        }
    }

    internal class RegistratoreXonXoff : IRegistratoreCassa
    {
        public void ChiusuraSerale()
        {
            VerificaCartella();
            // Writes a fixed command string, replacing whatever the file held.
            File.WriteAllText(Path.Combine(ImpostazioniProgramma.PercorsoXonXoff, "FileXONXOFF.log"), "1F", Encoding.Default);
        }

        public void ApriCassetto()
        {
            VerificaCartella();
            File.WriteAllText(Path.Combine(ImpostazioniProgramma.PercorsoXonXoff, "FileXONXOFF.log"), "a", Encoding.Default);
        }

        public void EmettiDocumentoCommerciale(RichiestaRegistratoreCassa richiesta)
        {
            // The folder is checked and the whole command built in memory before the single write
            // at the end. Any exception on the way, such as a missing discount PLU or an
            // unsupported payment, therefore leaves the file untouched.
            VerificaCartella();
            var comando = new StringBuilder();
            foreach (var riga in richiesta.Righe)
            {
                // Double quotes delimit the description, so inner ones become single quotes, and
                // line breaks become spaces to keep one command per line.
                string descrizione = (riga.Descrizione ?? string.Empty).Replace('"', '\'').Replace('\r', ' ').Replace('\n', ' ').Trim();
                // Invariant culture keeps the dot whatever the locale. Quantity keeps its dot
                // while amounts drop it: quantity 1, price 12.5 and PLU 3 give "X"1.00*1250H3R for
                // description X.
                string quantita = riga.Quantita.ToString("0.00", CultureInfo.InvariantCulture);
                string prezzo = riga.PrezzoUnitarioIvato.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                comando.Append('"').Append(descrizione).Append('"')
                       .Append(quantita).Append('*').Append(prezzo)
                       .Append('H').Append(riga.Plu).Append('R').Append(Environment.NewLine);
                if (riga.ScontoRigaLordo > 0)
                {
                    string scontoRiga = riga.ScontoRigaLordo.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                    comando.Append('"').Append("Sconto riga").Append('"')
                           .Append(scontoRiga).Append('H').Append(riga.Plu).Append('M')
                           .Append(Environment.NewLine);
                }
            }
            if (richiesta.ScontoLordo > 0)
            {
                if (richiesta.PluSconto <= 0)
                    throw new InvalidOperationException("Manca il PLU per lo sconto XON/XOFF.");
                string sconto = richiesta.ScontoLordo.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                comando.Append('"').Append("Sconto").Append('"')
                       .Append(sconto).Append('H').Append(richiesta.PluSconto).Append('M')
                       .Append(Environment.NewLine);
            }
            // The change is written in cents with no separator, like the other amounts.
            comando.Append((richiesta.Resto * 100).ToString("0", CultureInfo.InvariantCulture)).Append('H').Append(CodicePagamentoXonXoff(richiesta.Pagamento)).Append('T');
            // Example tail: change 2.5 with payment id 5 ends the text with 250H2T.
            File.WriteAllText(Path.Combine(ImpostazioniProgramma.PercorsoXonXoff, "FileXONXOFF.log"), comando.ToString(), Encoding.Default);
        }

        private static void VerificaCartella()
        {
            // Checked on every operation, not only in Salva, because the setting or the folder can
            // change after it was saved.
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.PercorsoXonXoff))
                throw new InvalidOperationException("Indica la cartella del file XON/XOFF nelle Impostazioni programma.");
            if (!Directory.Exists(ImpostazioniProgramma.PercorsoXonXoff))
                throw new InvalidOperationException("La cartella configurata per XON/XOFF non esiste.");
        }


        private static int CodicePagamentoXonXoff(int idPagamento)
        {
            // Ids outside 1..5 throw, which in EmettiDocumentoCommerciale happens before the file
            // is written.
            if (idPagamento == 1) return 1;
            if (idPagamento == 2) return 3;
            if (idPagamento == 3) return 4;
            if (idPagamento == 4) return 5;
            if (idPagamento == 5) return 2;
            throw new InvalidOperationException("Pagamento non supportato dal tracciato XON/XOFF.");
        }
    }
}
